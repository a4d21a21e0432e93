/*
 * Builds the page's XAML-defined content and adds no code-behind handlers of its own.
 */
using Xamarin.Forms.Xaml;

namespace PelbeNia.Views
{
    /// <summary>
    /// 訊息中心：兩欄分類，各欄的 View 沿用本頁的 BindingContext。
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Page_12_1_0 : BasePage
    {
        public Page_12_1_0()
        {
            InitializeComponent();
        }
    }
}
