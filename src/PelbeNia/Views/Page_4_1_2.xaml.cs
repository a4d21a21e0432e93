using System;
using PelbeNia.ViewModels;
using Xamarin.Forms.Xaml;

namespace PelbeNia.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Page_4_1_2 : BasePage
    {
        public Page_4_1_2()
        {
            InitializeComponent();
        }

        /// <summary>
        /// A tap on the description switches between the shortened text and the full one.
        /// </summary>
        private void Description_Tapped(object sender, EventArgs e)
        {
            if (BindingContext is Page_4_1_2_ViewModel viewModel)
            {
                viewModel.IsShortInfo = !viewModel.IsShortInfo;
                fullDescription.Text = viewModel.ModuleFullDescription;
                fullDescription.IsVisible = !viewModel.IsShortInfo;
                shortDescription.IsVisible = viewModel.IsShortInfo;
            }
        }
    }
}
