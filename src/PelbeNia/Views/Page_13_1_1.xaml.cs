/*
 * Code-behind for a XAML-compiled page that only loads its markup when constructed.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PelbeNia.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Page_13_1_1 : BasePage
    {
        public Page_13_1_1()
        {
            InitializeComponent();
        }
    }
}
