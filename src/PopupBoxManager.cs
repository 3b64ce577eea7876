using System.Collections.Generic;

/// <summary>
/// Shows popup boxes one at a time, in the order asked for, over the PopupBoxRoot layer.
/// </summary>
public static class PopupBoxManager
{
    private static Queue<PopupBoxData> queue = new Queue<PopupBoxData>();

    public static void Show(PopupBoxData data)
    {
        queue.Enqueue(data);
        UIManager.getInstance.Open<PopupBoxRoot>();
        ShowNext();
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
        ShowNext();
        // The layer stays while a box or a tip is still up; the tip closes it itself.
        if (!IsShowing() && !IsActive<PopupBoxTipUI>())
            UIManager.getInstance.Close<PopupBoxRoot>();
    }

    private static void ShowNext()
    {
        if (queue.Count == 0 || IsShowing())
            return;
        PopupBoxData data = queue.Dequeue();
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

    private static bool IsShowing()
    {
        return IsActive<PopupBoxYesUI>() || IsActive<PopupBoxYesOrNoUI>();
    }

    private static bool IsActive<T>() where T : UIBase
    {
        T view = UIManager.getInstance.GetView<T>();
        return view != null && view.gameObject.activeSelf;
    }
}
