/*
 * Code-behind for a XAML-compiled page that only builds its declared view.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Newtonsoft.Json;

namespace PelbeNia.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Page_11_2_3 : BasePage
    {
        /// <summary>
        /// InitializeComponent loads the compiled XAML and creates its elements.
        /// </summary>
        public Page_11_2_3() => InitializeComponent();
    }
}
