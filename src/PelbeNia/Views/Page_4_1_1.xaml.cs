using Xamarin.Forms.Xaml;

namespace PelbeNia.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Page_4_1_1 : BasePage
    {
        /// <summary>
        /// The modules and their favourite buttons bind to the view model, so no handlers live
        /// here.
        /// </summary>
        public Page_4_1_1()
        {
            InitializeComponent();
        }
    }
}
