using System;
using UnityEngine;

/// <summary>
/// What a popup box shows and what its buttons do.
/// </summary>
public class PopupBoxData
{
    public Sprite icon;
    /// <summary>
    /// Loaded as a sprite when icon is null.
    /// </summary>
    public string iconName;
    public bool isRawIcon;
    public Texture rawIcon;
    public string info;
    public string title;
    public int num;
    public string btnYesText;
    public string btnNoText;
    public Action btnYesEvent;
    public Action btnNoEvent;
    public PopupBoxType PopupBoxType;
}
