/*
 * Code-behind for a XAML content view that passes taps on templated rows to a
 * Page_12_1_0_ViewModel, which must be the view's own BindingContext. Each handler reads the
 * tapped element's BindingContext to get its item or category. It then either runs the matching
 * view-model command or, for the status image, asks the view model to store the new notification
 * flag and flips the flag and icon locally.
 */
using System;
using PelbeNia.Models;
using PelbeNia.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PelbeNia.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class View_12_1_0_1 : ContentView
    {
        public View_12_1_0_1()
        {
            InitializeComponent();
        }

        private void Notify_Tapped(object sender, EventArgs e)
        {
            if (sender is Grid grid)
            {
                var item = grid.BindingContext as IC_O_50R_Item;
            }
        }

        private void NotifyStatus_Tapped(object sender, EventArgs e)
        {
            if (sender is FFImageLoading.Forms.CachedImage img)
            {
                // 獲取綁定上下文中的項目
                if (img.BindingContext is IC_O_50R_Item item)
                {
                    // 調用 ViewModel 的方法更新通知狀態
                    if (BindingContext is Page_12_1_0_ViewModel viewModel)
                    {
                        // The new value comes from the flag before it is flipped: "0" sends "1",
                        // and any other value sends "0". With flag "0", the view model gets "1",
                        // then the main-thread update sets the flag to "1" and shows toggle_on.
                        viewModel.UpdateNotificationStatus(item.id, item.flag == "0" ? "1" : "0");

                        // 在主線程中更新 UI
                        Device.BeginInvokeOnMainThread(() => {
                            // 更新項目的標誌屬性
                            item.flag = item.flag == "0" ? "1" : "0";
                            
                            // 根據新的標誌值選擇適當的圖標
                            string iconName = item.flag == "1" ? "toggle_on" : "toggle_off";
                            
                            // 更新圖像的來源
                            img.Source = iconName;
                        });
                    }
                }
            }
        }

        private void Button_Clicked(object sender, EventArgs e)
        {
            if (sender is Button button)
            {
                var item = button.BindingContext as IC_O_50R_Item;
                if (item != null)
                {
                    var viewModel = this.BindingContext as Page_12_1_0_ViewModel;
                    // CanExecute is checked first, so a command that refuses the item is skipped;
                    // nothing happens if the view's context is not this view model.
                    if (viewModel != null && viewModel.ItemTappedCommand.CanExecute(item))
                    {
                        viewModel.ItemTappedCommand.Execute(item);
                    }
                }
            }
        }

        private void Category_Tapped(object sender, EventArgs e)
        {
            if (sender is Grid grid)
            {
                var item = grid.BindingContext as IC_O_50R_Category;
                if (item != null)
                {
                    var viewModel = this.BindingContext as Page_12_1_0_ViewModel;
                    // Same routing as Button_Clicked, but for category rows and
                    // CategoryTappedCommand.
                    if (viewModel != null && viewModel.CategoryTappedCommand.CanExecute(item))
                    {
                        viewModel.CategoryTappedCommand.Execute(item);
                    }
                }
            }
        }
    }
}
