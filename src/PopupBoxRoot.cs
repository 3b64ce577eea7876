/// <summary>
/// The pop-up layer opened under every popup box and tip.
/// </summary>
public class PopupBoxRoot : UIBase
{
}
