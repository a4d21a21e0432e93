/*
 * Code-behind for a page that hands a tapped IC_O_04R_Setup list item to the view model's
 * StockInfoCommand.
 */
using PelbeNia.Models;
using PelbeNia.ViewModels;
using Syncfusion.ListView.XForms;
using Xamarin.Forms.Xaml;

namespace PelbeNia.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Page_12_2_3 : BasePage
    {
        public Page_12_2_3()
        {
            InitializeComponent();
        }

        private void Stock_Tapped(object sender, ItemTappedEventArgs e)
        {
            // The tap is ignored if the item is another type, the BindingContext is not a
            // Page_12_2_3_ViewModel, or the command refuses the item.
            if (e.ItemData is IC_O_04R_Setup stock && BindingContext is Page_12_2_3_ViewModel viewModel && viewModel.StockInfoCommand.CanExecute(stock))
            {
                viewModel.StockInfoCommand.Execute(stock);
            }
        }
    }
}
