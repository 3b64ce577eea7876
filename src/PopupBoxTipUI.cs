/*
 * A short tip popup. Open shows the text, and two seconds later both this view and PopupBoxRoot
 * are closed through UIManager.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PopupBoxTipUI : PopupBoxUIBase
{
    private Text lblText;
    protected override void InitView()
    {
        base.InitView();

        lblText = GetChildElement<Text>("lblText");

    }

    public void Open(string text)
    {
        Show(true);
        base.Open();
        lblText.text = text;

        // Reopening during the wait cancels the earlier timer, so the new text stays for a full
        // two seconds.
        StopAllCoroutines();
        StartCoroutine(YieldClose());
    }

    IEnumerator YieldClose()
    {
        yield return new WaitForSeconds(2);
        UIManager.getInstance.Close<PopupBoxTipUI>();
        UIManager.getInstance.Close<PopupBoxRoot>();
    }
}
