/*
 * Watches the embedded web view's navigations and hands any URL beginning with the view model's
 * redirect URI to the view model's OnRedirected.
 */
using PelbeNia.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PelbeNia.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Page_OAuth : BasePage
    {
        public Page_OAuth()
        {
            InitializeComponent();
        }

        private void WebView_Navigated(object sender, WebNavigatedEventArgs e)
        {
            Page_OAuth_ViewModel viewModel = BindingContext as Page_OAuth_ViewModel;
            // Prefix match lets a redirect carrying query parameters through; an empty redirect
            // URI is excluded because every URL starts with it.
            if (viewModel != null
                && !string.IsNullOrEmpty(e.Url)
                && !string.IsNullOrEmpty(viewModel.RedirectUri)
                && e.Url.StartsWith(viewModel.RedirectUri))
            {
                viewModel.OnRedirected(e.Url);
            }
        }
    }
}
