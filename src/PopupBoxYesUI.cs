/*
 * A confirm box with one Yes button that shows queued requests one at a time. Open enqueues the
 * data and displays it at once only when nothing is showing. Show dequeues one request and fills
 * the labels, icon and button. Close clears the showing flag and hands the next queued request to
 * PopupBoxManager.Show.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


public class PopupBoxYesUI : PopupBoxUIBase
{
    protected Image picIcon;
    protected Button btnYes;
    protected Text lblTitle;
    protected Text lblNum;
    protected Text lblInfo;
    protected Text lblBtnYesText;

    protected RawImage picRawIcon;

    /// <summary>
    /// Pending requests only; the request on screen has already been dequeued.
    /// </summary>
    protected Queue<PopupBoxData> listQueue = new Queue<PopupBoxData>();
    bool isShowing = false;

    protected override void InitView()
    {
        base.InitView();
        picIcon = GetChildElement<Image>("picIcon");
        btnYes = GetChildElement<Button>("btnYes");
        lblInfo = GetChildElement<Text>("lblInfo");
        lblNum = GetChildElement<Text>("lblNum");
        lblTitle = GetChildElement<Text>("lblTitle");
        lblBtnYesText = GetChildElement<Text>("lblBtnYesText");
        picRawIcon = GetChildElement<RawImage>("picRawIcon");
    }

    public override void Open(PopupBoxData data)
    {
        base.Open(data);
        listQueue.Enqueue(data);
        if (!isShowing)
        {
            Show();
        }
    }

    void Show()
    {
        Show(true);
        isShowing = true;
        PopupBoxData data = listQueue.Dequeue();
        _popupBoxType = PopupBoxType.Yes;
        lblInfo.text = data.info;
        // The count label appears only for a positive num, for example "X3" for 3.
        lblNum.gameObject.SetActive(data.num > 0);
        if (data.num > 0)
        {
            lblNum.text = "X" + data.num;
        }
        lblTitle.text = data.title;
        lblBtnYesText.text = data.btnYesText;
        // The icon comes from the raw texture when isRawIcon is set, otherwise from the given
        // sprite, otherwise from a sprite loaded by iconName.
        picIcon.gameObject.SetActive(!data.isRawIcon);
        picRawIcon.gameObject.SetActive(data.isRawIcon);
        if (data.isRawIcon)
        {
            picRawIcon.texture = data.rawIcon;
        }
        else if (data.icon == null)
        {
            picIcon.sprite = ResourcesManager.GetSprite(data.iconName, true);
        }
        else
        {
            picIcon.sprite = data.icon;
        }

        // The handler captures this request's data, so each box runs its own event before closing.
        // _popupBoxType is read at click time.
        GameTool.SetBtnFunc(btnYes, () =>
        {
            if (data.btnYesEvent != null)
                data.btnYesEvent();
            PopupBoxManager.Close(_popupBoxType);
        });
    }

    protected override void Close()
    {
        base.Close();
        isShowing = false;
        if (listQueue.Count > 0)
        {
            PopupBoxManager.Show(listQueue.Dequeue());
        }
    }
}
