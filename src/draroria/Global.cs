// The site's application class, the type that its pages' ApplicationInstance names.
namespace ASP
{
    /// <summary>
    /// Declares no handlers, so the application runs on HttpApplication's own behaviour.
    /// </summary>
    public class global_asax : System.Web.HttpApplication
    {
    }
}
