/// <summary>
/// Which popup box a PopupBoxData opens: a yes box or a yes-or-no box.
/// </summary>
public enum PopupBoxType
{
    Yes,
    YesOrNo
}
