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


            // Builds the controls declared in this page's XAML, compiled at build time.
            InitializeComponent();


        }




    }
}
