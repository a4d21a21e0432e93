/*
 * Forwards a tap on a child view to the page view model's ItemTappedCommand, passing the tapped
 * view's IC_O_27RData binding context and remembering it.
 */
using PelbeNia.Models;
using PelbeNia.ViewModels;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PelbeNia.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class View_5_1_1 : ContentView
    {
        private IC_O_27RData currentItem { get; set; }

        public View_5_1_1 ()
		{
			try
			{
                InitializeComponent();
			}
			catch (Exception ex)
			{
			}
		}

        public void OnItemTapped(object sender, EventArgs e)
        {
            // A sender that is not a View, or that lacks an IC_O_27RData binding context, makes
            // the tap do nothing.
            var view = sender as View;
            if (view != null)
            {
                var clickedItem = view.BindingContext as IC_O_27RData;
                if (clickedItem != null)
                {
                    var viewModel = BindingContext as Page_5_1_1_ViewModel;
                    if (viewModel != null && viewModel.ItemTappedCommand.CanExecute(clickedItem))
                    {
                        // Set before Execute and only when CanExecute accepts the item, so the
                        // field holds it while the command runs.
                        currentItem = clickedItem;
                        viewModel.ItemTappedCommand.Execute(clickedItem);
                    }
                }
            }

        }
    }
}
