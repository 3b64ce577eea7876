public enum PopupBoxType
{
    Yes,
    YesOrNo
}
