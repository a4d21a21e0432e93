/*
 * Code-behind for a group reordering page: besides building the XAML content, it moves a tapped
 * group one place up in the view model's GroupList.
 */
using System;
using PelbeNia.Models;
using PelbeNia.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PelbeNia.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Page_3_1_3 : BasePage
    {
        public Page_3_1_3()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Moves the tapped group one place up; the first group stays where it is.
        /// </summary>
        private void MoveUp_Clicked(object sender, EventArgs e)
        {
            // The group comes from the tapped view's BindingContext; if there is no such group or
            // no matching view model, the tap does nothing.
            if (BindingContext is Page_3_1_3_ViewModel viewModel && (sender as View)?.BindingContext is IC_O_06Group group)
            {
                var index = viewModel.GroupList.IndexOf(group);
                // IndexOf gives -1 for a group not in the list, which this check also skips; for
                // example, index 2 moves to 1.
                if (index > 0)
                {
                    viewModel.GroupList.Move(index, index - 1);
                }
            }
        }
    }
}
