using Xamarin.Forms.Xaml;

namespace PelbeNia.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Page_7_1_3 : BasePage
    {
        /// <summary>
        /// The conditions, the picked stocks and the name field bind to the view model, so no
        /// handlers live here.
        /// </summary>
        public Page_7_1_3()
        {
            InitializeComponent();
        }
    }
}
