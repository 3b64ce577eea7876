/// <summary>
/// Opens popup boxes over the PopupBoxRoot layer; a box view queues what comes while it is showing.
/// </summary>
public static class PopupBoxManager
{
    public static void Show(PopupBoxData data)
    {
        UIManager.getInstance.Open<PopupBoxRoot>();
        switch (data.PopupBoxType)
        {
            case PopupBoxType.Yes:
                UIManager.getInstance.Open<PopupBoxYesUI>().Open(data);
                break;
            case PopupBoxType.YesOrNo:
                UIManager.getInstance.Open<PopupBoxYesOrNoUI>().Open(data);
                break;
        }
    }

    public static void ShowTip(string text)
    {
        UIManager.getInstance.Open<PopupBoxRoot>();
        UIManager.getInstance.Open<PopupBoxTipUI>().Open(text);
    }

    public static void Close(PopupBoxType type)
    {
        switch (type)
        {
            case PopupBoxType.Yes:
                UIManager.getInstance.Close<PopupBoxYesUI>();
                break;
            case PopupBoxType.YesOrNo:
                UIManager.getInstance.Close<PopupBoxYesOrNoUI>();
                break;
        }
        // The layer stays while a box or a tip is still up; the tip closes it itself.
        if (!IsActive<PopupBoxYesUI>() && !IsActive<PopupBoxYesOrNoUI>() && !IsActive<PopupBoxTipUI>())
            UIManager.getInstance.Close<PopupBoxRoot>();
    }

    private static bool IsActive<T>() where T : UIBase
    {
        T view = UIManager.getInstance.GetView<T>();
        return view != null && view.gameObject.activeSelf;
    }
}
