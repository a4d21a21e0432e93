using PelbeNia.Views;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PelbeNia.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Page_12_2_8 : BasePage
    {
        public Page_12_2_8()
        {


            // Builds the page's controls in code (Page_12_2_8.Layout.cs); the page has no XAML.
            InitializeComponent();


        }




    }
}
