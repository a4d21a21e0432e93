/*
 * Handles the per-row buttons of a stock list: each handler reads the stock row from the tapped
 * control's BindingContext and acts on it. The info button hands the row to the page view model's
 * StockInfoCommand, the select button opens a popup seeded with that one stock, and the order
 * button passes the stock code to the base view model's order routine. Every handler swallows
 * exceptions, so a failure leaves the page unchanged with no message.
 */
using PelbeNia.Models;
using PelbeNia.ViewModels;
using PRISALIN.Support.Extensions;
using Rg.Plugins.Popup.Extensions;
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PelbeNia.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Page_12_2_1 : BasePage
    {
        public Page_12_2_1()
        {
            InitializeComponent();
        }

        private void btnInfo_Clicked(object sender, EventArgs e)
        {
            try
            {
                //Button -> listView Template
                if (sender is Button button)
                {
                    //取得目前個股商品
                    if (button.BindingContext is IC_O_04R_Setup stock)
                    {
                        // Only this page's own view model type exposes StockInfoCommand, so if the
                        // page is bound to any other type the tap does nothing.
                        if (this.BindingContext is Page_12_2_1_ViewModel viewModel)
                        {
                            //執行指令
                            if (viewModel.StockInfoCommand.CanExecute(stock))
                            {
                                // CanExecute is checked first so a disabled command is skipped
                                // quietly instead of being run.
                                viewModel.StockInfoCommand.Execute(stock);
                            }
                        }
                    }
                }
            }
            catch (Exception ex) { }
            finally { }
        }

        /// <summary>
        /// This is async void because it is an event handler, and the outer try also catches
        /// failures raised after the popup push is awaited.
        /// </summary>
        private async void btnSelect_Clicked(object sender, EventArgs evt)
        {
            try
            {
                //[HTC One Max][省電模式][彈窗][黑畫面] 此狀況需要強制對話窗彈跳通知
                if (Device.RuntimePlatform == Device.Android && DeviceInfo.Name.ToUpper().Contains("HTC") && Battery.EnergySaverStatus == EnergySaverStatus.On)
                {
                    // The alert is only shown on Android devices whose upper-cased name contains
                    // the maker string and that have energy saver on; it is not awaited, and the
                    // return then skips the popup.
                    DisplayAlert("", "親愛的用戶您好，目前您的手機正開啟【省電模式】，因此有部分功能無法正常運作，建議請您關閉【省電模式】並重新登入以獲得最佳體驗！", "確認");
                    return;
                }

                //Button -> listView Template
                if (sender is Button button)
                {
                    //取得目前個股商品
                    if (button.BindingContext is IC_O_04R_Setup stock)
                    {
                        //初始化加入自選彈窗
                        var aStockSelectPopup = new Popup_3_1_4_2()
                        {
                            //實例化並指定選彈窗個股清單
                            SelectList = new List<IC_O_26_Stock>()
                            {
                                new IC_O_26_Stock()
                                {
                                    // The popup's list always holds exactly this one stock, with
                                    // its code and name copied from the row and its full code
                                    // derived from the code.
                                    code = stock.stock,
                                    name = stock.name,
                                    FullCode = stock.stock.GetStockFullCodeByCode()
                                }
                            }
                        };

                        //取消
                        aStockSelectPopup.Cancled += async (s, e) =>
                        {
                            // The check on the sender type and a non-empty popup stack keeps
                            // PopAllPopupAsync from running when nothing is open; note it closes
                            // every popup, not just this one.
                            try
                            {
                                //判斷彈窗是否被真確開啟
                                if (s is Popup_3_1_4_2 && Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopupStack.Any())
                                {
                                    //關閉所有彈窗
                                    await this.Navigation.PopAllPopupAsync();
                                }
                            }
                            catch (Exception ex) { }
                            finally { }
                        };

                        //確認時
                        aStockSelectPopup.Confirmed += async (s, e) =>
                        {
                            // Confirming closes popups the same way as cancelling, and this
                            // handler adds no action of its own.
                            try
                            {
                                //判斷彈窗是否被真確開啟
                                if (s is Popup_3_1_4_2 && Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopupStack.Any())
                                {
                                    //關閉所有彈窗
                                    await this.Navigation.PopAllPopupAsync();
                                }
                            }
                            catch (Exception ex) { }
                            finally { }
                        };

                        //開起彈窗
                        await this.Navigation.PushPopupAsync(aStockSelectPopup);
                    }
                }
            }
            catch (Exception ex) { }
            finally { }
        }

        /// <summary>
        /// The sender is tested as any View rather than only a Button, and this handler only needs
        /// the base view model type, so it works on any page bound to a Page_Base_ViewModel.
        /// </summary>
        private async void btnOrder_Clicked(object sender, EventArgs e)
        {
            // Only the stock code string reaches ProcessStockOrder; the row's name and other
            // fields are not passed.
            try
            {
                //Button -> listView Template
                if (sender is View view)
                {
                    //取得目前個股商品
                    if (view.BindingContext is IC_O_04R_Setup stock)
                    {
                        //透過頁面BindingContext取得ViewModel
                        if (this.BindingContext is Page_Base_ViewModel viewModel)
                        {
                            //執行個股下單
                            viewModel.ProcessStockOrder(stock.stock);
                        }
                    }
                }
            }
            catch (Exception ex) { }
            finally { }
        }
    }
}
