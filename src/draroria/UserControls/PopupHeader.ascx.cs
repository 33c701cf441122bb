// The header of the pages that the trading terminal opens as a pop-up.
public class UserControls_PopupHeader : System.Web.UI.UserControl
{
}
