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
        private bool _loaded;

        public Page_3_1_2()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Loads the watch list on the first appearance only, so the renames and deletions made
        /// here survive a visit to the sort or add page.
        /// </summary>
        protected override async void OnAppearing()
        {
            base.OnAppearing();
            try
            {
                if (!_loaded && BindingContext is Page_3_1_2_ViewModel viewModel)
                {
                    _loaded = true;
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
