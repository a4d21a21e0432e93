using Xamarin.Forms.Xaml;

namespace PelbeNia.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Page_3_1_4 : BasePage
    {
        /// <summary>
        /// The search field and the list bind to the view model, so no handlers live here.
        /// </summary>
        public Page_3_1_4()
        {
            InitializeComponent();
        }
    }
}
