using Xamarin.Forms.Xaml;

namespace PelbeNia.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Page_4_2_1 : BasePage
    {
        /// <summary>
        /// The tabs and both favourite lists bind to the view model, so no handlers live here.
        /// </summary>
        public Page_4_2_1()
        {
            InitializeComponent();
        }
    }
}
