// The site's base class of its pages.
public class BasePage : System.Web.UI.Page
{
}
