/*
 * Code-behind for a XAML page, compiled at build time, that extends BasePage.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PelbeNia.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Page_12_2_8_1 : BasePage
    {
        public Page_12_2_8_1()
        {
            // Builds the controls declared in the paired XAML markup.
            InitializeComponent();
        }
    }
}
