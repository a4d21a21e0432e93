/*
 * Code-behind for a page whose order button passes the view model's StockId to ProcessStockOrder.
 */
using System;
using PelbeNia.ViewModels;
using Xamarin.Forms.Xaml;

namespace PelbeNia.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Page_3_3_1 : BasePage
    {
        public Page_3_3_1()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Orders the shown stock through the H5 order page.
        /// </summary>
        private void Order_Clicked(object sender, EventArgs e)
        {
            // Nothing happens if the BindingContext is not a Page_3_3_1_ViewModel.
            if (BindingContext is Page_3_3_1_ViewModel viewModel)
            {
                viewModel.ProcessStockOrder(viewModel.StockId);
            }
        }
    }
}
