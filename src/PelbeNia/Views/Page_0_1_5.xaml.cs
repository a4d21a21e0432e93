/*
 * Page deriving from BasePage whose constructor only loads its XAML-declared layout.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Toolbox.Controls;

namespace PelbeNia.Views
{
    public partial class Page_0_1_5 : BasePage
    {
        public Page_0_1_5()
        {
            InitializeComponent();
        }
    }
}
