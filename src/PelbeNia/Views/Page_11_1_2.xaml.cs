/*
 * Forwards each date chosen in the page's date picker to the bound view model's command.
 */
using PelbeNia.ViewModels;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PelbeNia.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Page_11_1_2 : BasePage
    {
        public Page_11_1_2()
        {
            // A failure here is swallowed, so the page may open without its XAML controls.
            try
            {
                InitializeComponent();
            }
            catch (Exception)
            {
            }
        }

        void DatePicker_DateSelected(object sender, DateChangedEventArgs e)
        {
            try
            {
                Page_11_1_2_ViewModel viewModel = BindingContext as Page_11_1_2_ViewModel;
                // This handler does nothing until BindingContext holds this view model type.
                if (viewModel == null)
                {
                    return;
                }

                // The command is asked with the same date, so its own rule decides whether the
                // date is taken.
                if (viewModel.DatePickerOKCommand.CanExecute(e.NewDate))
                {
                    viewModel.DatePickerOKCommand.Execute(e.NewDate);
                }
            }
            catch (Exception)
            {
            }
        }
    }
}
