/*
 * Base for popup boxes. Open(data) shows the view, and subclasses fill it from the data.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class PopupBoxUIBase : UIBase
{
    protected PopupBoxType _popupBoxType;

    public virtual void Open(PopupBoxData data)
    {
        Show(true);
        base.Open();
    }
}
