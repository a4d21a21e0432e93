/*
 * Handles taps and clicks in a Xamarin.Forms view by reading the tapped element's bound item and
 * passing it to the Page_12_1_0_ViewModel held in this view's own BindingContext. Item buttons and
 * category grids run that view model's commands, and the status image toggles an item's
 * notification flag. Each handler does nothing when the sender, its bound data or the view model
 * has an unexpected type.
 */
using PelbeNia.Models;
using PelbeNia.ViewModels;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PelbeNia.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class View_12_1_0_0 : ContentView
	{
		public View_12_1_0_0 ()
		{
			InitializeComponent ();
		}
        private void Notify_Tapped(object sender, EventArgs e)
        {
            var obj = sender as Grid;
            if (obj != null)
            {
                var dataContext = obj.BindingContext as IC_O_50R_Item;
            }
        }

        private async void NotifyStatus_Tapped(object sender, EventArgs e)
        {
            var img = sender as FFImageLoading.Forms.CachedImage;
            if(img!=null)
            {
                var item = img.BindingContext as IC_O_50R_Item;
                if (item != null)
                {
                    
                        
               // The item comes from the image's BindingContext, but the view model comes from
               // this view's BindingContext.
               var viewModel =     this.BindingContext as  Page_12_1_0_ViewModel;
                    if (viewModel != null)
                    {

                        // The value sent is the inverse of the current flag: "0" sends "1", and
                        // any other value, including null, sends "0".
                        viewModel.UpdateNotificationStatus(item.id, item.flag == "0"? "1" : "0");
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            // The flag is flipped on the UI thread after the view model call. A
                            // flag of "0" becomes "1", and the image then shows "toggle_on".
                            item.flag = item.flag == "0" ? "1" : "0";
                            img.Source= item.flag=="1" ? "toggle_on" : "toggle_off" ;
                        });
                    }

                }
            }
        }

        private void Button_Clicked(object sender, EventArgs e)
        {
            var obj = sender as Button;
            if (obj != null)
            {
                var dataContext = obj.BindingContext as IC_O_50R_Item;
                if (dataContext != null)
                {
                    var viewModel = this.BindingContext  as Page_12_1_0_ViewModel;
                    // CanExecute is checked first, so a command that is disabled for this item is
                    // skipped without an error.
                    if (viewModel != null && viewModel.ItemTappedCommand.CanExecute(dataContext))
                    {
                        viewModel.ItemTappedCommand.Execute(dataContext);
                    }
                }
            }
        }

        private void Category_Tapped(object sender, EventArgs e)
        {
            var obj = sender as Grid;
            if (obj != null)
            {
                var dataContext = obj.BindingContext as IC_O_50R_Category;
                if (dataContext != null)
                {
                    var viewModel = this.BindingContext as Page_12_1_0_ViewModel;
                    // The tapped category goes through the same CanExecute check before its
                    // command runs.
                    if (viewModel != null && viewModel.CategoryTappedCommand.CanExecute(dataContext))
                    {
                        viewModel.CategoryTappedCommand.Execute(dataContext);
                    }
                }
            }
        }
    }
}
