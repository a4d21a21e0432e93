/*
 * Loads more videos as the list scrolls to its end. The handler, attached in the constructor,
 * reads the bound view model. When the last video appears and Running is false, it asks the model
 * for the next page and then scrolls to the item that was last before the load.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using PelbeNia.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PelbeNia.Views
{
    public partial class View_9_1_1_Video : ContentView
    {
        public View_9_1_1_Video()
        {
            try
            {
                InitializeComponent();
                listView.ItemAppearing += ListView_ItemAppearing;
            }
            catch (Exception ex)
            {

            }
        }

        private async void ListView_ItemAppearing(object sender, ItemVisibilityEventArgs e)
        {
            try
            {
                var viewModel = BindingContext as View_9_1_1_Video_ViewModel;
                if (viewModel != null)
                {
                    if (viewModel.Running == false)
                    {
                        var lastItem = e.Item as IC_O_VideoViewData;
                        if (lastItem != null)
                        {
                            // Only the current last entry of VideoList starts a page load, so
                            // earlier items appearing do nothing.
                            if (viewModel.VideoList.LastOrDefault() == lastItem)
                            {
                                // Count is read before UpdatePage, so currentindex - 1 still
                                // indexes the old last video; with 20 videos it scrolls to index
                                // 19.
                                var currentindex = viewModel.VideoList.Count;
                                await viewModel.UpdatePage();
                                await Task.Delay(300);
                                listView.ScrollTo(viewModel.VideoList[currentindex - 1], ScrollToPosition.End, true);
                            }
                        }
                    }
                }

            }
            catch (Exception)
            {


            }
        }

        public View_9_1_1_Video_ViewModel GetViewModel()
        {
            // Returns null when BindingContext is unset or of another type.
            if (BindingContext is View_9_1_1_Video_ViewModel viewModel)
            {
                return viewModel;
            }
            return null;
        }
    }
}
