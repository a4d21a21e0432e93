/*
 * Code-behind for a page whose XAML is compiled at build time; its constructor only loads that
 * markup.
 */
using Prism.Navigation;
using Toolbox.Controls;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PelbeNia.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]

    public partial class Page_0_1_2
    {
        public Page_0_1_2()
        {
            // Any exception raised while loading the markup is discarded, so constructing the page
            // does not throw from here.
            try
            {
                this.InitializeComponent();
            }
            catch
            {

            }
        }
    }
}
