using System;
using PelbeNia.Models;
using PelbeNia.ViewModels;
using Utility.Toolbox.Extensions;
using Xamarin.Forms.Xaml;

namespace PelbeNia.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Page_3_1_2 : BasePage
    {
        public Page_3_1_2()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Loads the watch list as the server keeps it whenever the page appears, so the order set
        /// on the sort page and the stocks added on the add page show on coming back.
        /// </summary>
        protected override async void OnAppearing()
        {
            base.OnAppearing();
            try
            {
                if (BindingContext is Page_3_1_2_ViewModel viewModel)
                {
                    viewModel.SetListViewSource((await viewModel.Request04()).ToObservableCollection());
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Hands the groups, in their order in the list, to the sort page.
        /// </summary>
        private void GroupSort_Clicked(object sender, EventArgs e)
        {
            if (BindingContext is Page_3_1_2_ViewModel viewModel)
            {
                viewModel.GroupSortCommand.Execute(IC_O_06Group.FromSetups(viewModel.StockList));
            }
        }
    }
}
