using Xamarin.Forms.Xaml;

namespace PelbeNia.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Page_8_1_1 : BasePage
    {
        /// <summary>
        /// The report list binds to the view model, which loads it on appearing.
        /// </summary>
        public Page_8_1_1()
        {
            InitializeComponent();
        }
    }
}
