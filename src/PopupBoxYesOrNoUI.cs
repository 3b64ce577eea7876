using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class PopupBoxYesOrNoUI : PopupBoxYesUI
{
    protected Text lblBtnNoText;
    protected Button btnNo;

    protected override void InitView()
    {
        base.InitView();
        lblBtnNoText = GetChildElement<Text>("lblBtnNoText");
        btnNo = GetChildElement<Button>("btnNo");
    }
    public override void Open(PopupBoxData data)
    {
        base.Open(data);
        // A queued box gets its No button when it is shown, not over the box showing now.
        if (listQueue.Contains(data))
            return;
        _popupBoxType = PopupBoxType.YesOrNo;
        lblBtnNoText.text = data.btnNoText;
        GameTool.SetBtnFunc(btnNo, () =>
        {
            // The box is closed before the handler runs, so a handler that opens another box is
            // not hidden by this close.
            PopupBoxManager.Close(PopupBoxType.YesOrNo);
            if (data.btnNoEvent != null)
                data.btnNoEvent();
        });
    }
}
