/*
 * Page built from compiled XAML, inheriting its behavior from BasePage.
 */
using Xamarin.Forms.Xaml;

namespace PelbeNia.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Page_WebView : BasePage
    {
        public Page_WebView()
        {
            InitializeComponent();
        }
    }
}
