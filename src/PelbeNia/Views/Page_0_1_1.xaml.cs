using Xamarin.Forms.Xaml;

namespace PelbeNia.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Page_0_1_1 : BasePage
    {
        /// <summary>
        /// The login landing; both buttons bind to the view model, so no handlers live here.
        /// </summary>
        public Page_0_1_1()
        {
            InitializeComponent();
        }
    }
}
