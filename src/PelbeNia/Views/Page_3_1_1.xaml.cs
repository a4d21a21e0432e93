using System;
using PelbeNia.ViewModels;
using Utility.Toolbox.Extensions;
using Xamarin.Forms.Xaml;

namespace PelbeNia.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Page_3_1_1 : BasePage
    {
        public Page_3_1_1()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The view model's appearing command shows only the guide, so the watch list and its
        /// quotes are loaded here, unless a row was opened (SuspendRefresh).
        /// </summary>
        protected override async void OnAppearing()
        {
            base.OnAppearing();
            try
            {
                if (BindingContext is Page_3_1_1_ViewModel viewModel && !viewModel.SuspendRefresh)
                {
                    await viewModel.SetListViewSource((await viewModel.Request04()).ToObservableCollection());
                }
            }
            catch (Exception)
            {
            }
        }
    }
}
