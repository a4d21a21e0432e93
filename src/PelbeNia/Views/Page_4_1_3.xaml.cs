using Xamarin.Forms.Xaml;

namespace PelbeNia.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Page_4_1_3 : BasePage
    {
        /// <summary>
        /// The picked stocks bind to the view model, which refreshes their prices itself.
        /// </summary>
        public Page_4_1_3()
        {
            InitializeComponent();
        }
    }
}
