using Xamarin.Forms;

namespace Toolbox.Controls
{
    /// <summary>
    /// The app's web view; the screens use only the members of WebView.
    /// </summary>
    public class EnhancedWebView : WebView
    {
    }
}
