using System.Web.UI.WebControls;

// The site's own label and button.
namespace FTWebControl
{
    /// <summary>
    /// Adds no members, so it behaves exactly as the Label it extends.
    /// </summary>
    public class FTWebLabel : Label
    {
    }

    /// <summary>
    /// Adds no members, so it behaves exactly as the Button it extends.
    /// </summary>
    public class FTWebButton : Button
    {
    }
}
