/*
 * Shows the user's watchlist as a list grouped by group name, with a live quote on each stock.
 * SetListViewSource takes a flat list of stocks, puts a header entry before each group, fetches
 * quotes for the real stocks with Request33, writes the prices into the entries on the main thread
 * and only then replaces StockList. Request04 fetches such a list from the server behind the
 * loading indicator. The commands open a stock's detail page, rename a group through a popup,
 * delete a stock, open the search page and open the group-sort page. Renames and deletes reach the
 * server through Request05 and change the list only once VerifyResponse accepts the reply.
 */
using PelbeNia.Models;
using PelbeNia.Toolbox.Interface;
using PelbeNia.Views;
using PRISALIN.Support.Extensions;
using Prism.Commands;
using Prism.Navigation;
using Prism.Services;
using Rg.Plugins.Popup.Extensions;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Utility.Toolbox.Extensions;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace PelbeNia.ViewModels
{
    public class Page_3_1_2_ViewModel : Page_Base_ViewModel
    {
        private ObservableCollection<IC_O_04R_Setup> _stockList = new ObservableCollection<IC_O_04R_Setup>();
        public ObservableCollection<IC_O_04R_Setup> StockList
        {
            get => _stockList;
            set => SetProperty(ref _stockList, value);
        }
        public ICommand ItemTappedCommand { get; private set; }
        public ICommand EditCommand { get; private set; }
        public ICommand EditGroupCommand { get; private set; }
        public ICommand AddCommand { get; private set; }
        public ICommand DeleteItemCommand { get; private set; }
        public ICommand GroupSortCommand { get; private set; }

        public Page_3_1_2_ViewModel(INavigationService navigationService, IPageDialogService pageDialogService, IDependencyService dependencyService)
        {
            this.NavigationService = navigationService;
            this.PageDialogService = pageDialogService;
            this.DependencyService = dependencyService;
            this.Title = "自選股";

            this.AppearingCommand = new DelegateCommand(async () =>
            {
                try
                {
                    // The guide is shown once, because the flag is set before the popup is pushed.
                    // On an HTC Android phone with energy saver on, the method returns before
                    // setting the flag, so the guide is tried again on the next appearance.
                    if (PRISALIN.Support.Settings.Guide_OptionStockModify_3_1 == false)
                    {
                        if (Application.Current.MainPage is NavigationPage navigationPage)
                        {
                            if (Device.RuntimePlatform == Device.Android && DeviceInfo.Name.ToUpper().Contains("HTC") && Battery.EnergySaverStatus == EnergySaverStatus.On) return;
                            PRISALIN.Support.Settings.Guide_OptionStockModify_3_1 = true;
                            var popupGuide = new Popup_Guide();
                            popupGuide.GuideDetail.Add("guide_3_1_0");
                            await navigationPage.Navigation.PushPopupAsync(popupGuide);
                        }
                    }
                }
                catch (Exception)
                {
                }
            });

            this.DisappearingCommand = new DelegateCommand(() =>
            {

            });

            this.BackCommand = new DelegateCommand(async () =>
            {
                this.StockList = new ObservableCollection<IC_O_04R_Setup>();
                await this.GoBack();
            });

            this.ItemTappedCommand = new DelegateCommand<object>(async (obj) =>
            {
                if (obj is IC_O_04R_Setup stock)
                {
                    // The title joins code and name with a space, so code "1101" and name "ABC"
                    // give "1101 ABC"; the code alone is passed as stockId.
                    NavigationParameters parameters = new NavigationParameters();
                    parameters.Add("title", stock.stock + " " + stock.name);
                    parameters.Add("stockId", stock.stock);
                    await this.NavigationService.NavigateAsync("Page_3_3_1", parameters);
                }
            });

            this.EditCommand = new DelegateCommand<object>((obj) =>
            {
            });

            this.EditGroupCommand = new DelegateCommand<string>(async (group) =>
            {
                if (Application.Current.MainPage is NavigationPage navigationPage)
                {
                    // This is the same HTC energy-saver check as on appearing. Here it shows an
                    // alert instead of the rename popup; the alert is not awaited.
                    if (Device.RuntimePlatform == Device.Android && DeviceInfo.Name.ToUpper().Contains("HTC") && Battery.EnergySaverStatus == EnergySaverStatus.On)
                    {
                        this.PageDialogService.DisplayAlertAsync("", "親愛的用戶您好，目前您的手機正開啟【省電模式】，因此有部分功能無法正常運作，建議請您關閉【省電模式】並重新登入以獲得最佳體驗！", "確認");
                        return;
                    }

                    // The popup opens with the tapped group's current name as its input.
                    var popup = new Popup_3_1_4_3()
                    {
                        Input = group
                    };
                    popup.Confirmed += async (spopup, epopup) =>
                    {
                        try
                        {
                            if (spopup is Popup_3_1_4_3 page)
                            {
                                // Both length checks show a toast and return, so the popup stays
                                // open for the name to be corrected.
                                if (String.IsNullOrEmpty(page.Input))
                                {
                                    this.DependencyService.Get<global::Toolbox.Interface.IDevice>().ToastMessage("群組名稱至少要有一個字");
                                    return;
                                }
                                if (page.Input.Length > 10)
                                {
                                    this.DependencyService.Get<global::Toolbox.Interface.IDevice>().ToastMessage("群組名稱不可以超過11個字");
                                    return;
                                }
                                // An unchanged name does nothing, and the popup stays open; so
                                // does a rename the server refuses (Request05).
                                if (page.OldInput != page.Input)
                                {
                                    if (!await VerifyResponse(await PRISALIN.Support.ApiCentre.GetInstance().Request05(IC_O_05Action.UPD, page.OldInput, "", page.Input)))
                                    {
                                        return;
                                    }
                                    // Header entries (empty index) are dropped because
                                    // SetListViewSource inserts a fresh header for each group.
                                    // Passing the old headers along would give each group two.
                                    var items = this.StockList.Where(f => f.index != "").ToList();
                                    // All is used only to visit every stock in the renamed group.
                                    // The lambda always returns true, so All never stops early.
                                    items.Where(f => f.group == page.OldInput).All(def =>
                                    {
                                        def.group = page.Input;
                                        return true;
                                    });
                                    // SetListViewSource is async void and is not awaited, so the
                                    // popup closes while the quotes are still loading.
                                    this.SetListViewSource(items.ToObservableCollection());
                                    this.DependencyService.Get<IDataFridgeCentre>().HttpDataFridge(Support.DataFridgeEnum.editSelfStockGroupName, "");
                                    await page.Navigation.PopPopupAsync();
                                }
                            }
                        }
                        catch (Exception)
                        {
                        }
                    };
                    popup.Cancled += (s, e) =>
                    {
                        try
                        {
                            if (s is Popup_3_1_4_3 page)
                            {
                                // The pop is not awaited, so the try only catches what is thrown
                                // before PopPopupAsync returns its task.
                                page.Navigation.PopPopupAsync();
                            }
                        }
                        catch (Exception)
                        {
                        }
                    };
                    await navigationPage.Navigation.PushPopupAsync(popup);
                }
            });

            this.AddCommand = new DelegateCommand(() =>
            {
                this.NavigationService.NavigateAsync("Page_3_1_4");
            });

            // The row goes once the server has taken the stock out of its group.
            this.DeleteItemCommand = new DelegateCommand<IC_O_04R_Setup>(async (obj) =>
            {
                if (await VerifyResponse(await PRISALIN.Support.ApiCentre.GetInstance().Request05(IC_O_05Action.DEL, obj.group, obj.stock)))
                {
                    this.StockList.Remove(obj);
                }
            });

            // The groups arrive as the command parameter and are passed on under the "groups" key,
            // the key that Page_3_1_3 reads when it is navigated to.
            this.GroupSortCommand = new DelegateCommand<List<IC_O_06Group>>((obj) =>
            {
                NavigationParameters parameters = new NavigationParameters();
                parameters.Add("groups", obj);
                this.NavigationService.NavigateAsync("Page_3_1_3", parameters);
            });
        }

        /// <summary>
        /// The collection passed in is changed in place: headers are inserted and prices written
        /// into it. It then becomes StockList itself rather than a copy. Errors are swallowed, and
        /// HideLoading runs either way because it sits after the catch.
        /// </summary>
        public async void SetListViewSource(ObservableCollection<IC_O_04R_Setup> source)
        {
            try
            {
                await this.ShowLoading();
                // One placeholder entry with an empty index, the group's header, is put before the
                // first stock of each distinct group name.
                var groups = source.GroupBy(g => g.group).ToList();
                // A header goes only before a group's first stock. Take [A1, B1, A2]: header A is
                // inserted at 0, giving [hA, A1, B1, A2], then header B at the index of B1, giving
                // [hA, A1, hB, B1, A2]. So A2 stays under B's header when a group's stocks are not
                // next to each other.
                foreach (var group in groups) source.Insert(source.IndexOf(group.First()), new IC_O_04R_Setup() { index = "", group = group.Key });

                // Only real stocks are queried; headers are left out. Each code is turned into its
                // full code, duplicates are removed and the codes are joined with ";", so two rows
                // of the same stock cost one lookup.
                var response = await PRISALIN.Support.ApiCentre.GetInstance().Request33(String.Join(";", source.Where(s => s.index != "").Select(s => s.stock.GetStockFullCodeByCode()).Distinct()));
                foreach (var stockPrice in response.dataList)
                {
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        // Rows are matched by comparing the stock code with the quote's ID. Every
                        // matching row is updated, including the same stock listed in more than
                        // one group.
                        source.Where(f => f.stock == stockPrice.ID).All(def =>
                        {
                            def.price = stockPrice.P;
                            def.quote = stockPrice.PriceDiffFormate;
                            // Open, High, Low and Close are the parsed values divided by 100,
                            // while price keeps the raw P text.
                            def.Open = stockPrice.O.GetDouble() / 100;
                            def.High = stockPrice.H.GetDouble() / 100;
                            def.Low = stockPrice.L.GetDouble() / 100;
                            def.Close = stockPrice.P.GetDouble() / 100;
                            // The colour is red when PriceDiff is above 0, green when it is below
                            // 0 and white when it is exactly 0.
                            def.priceColor = stockPrice.PriceDiff > 0 ? this.GetStaticResourceColor("colorStockRed") : stockPrice.PriceDiff < 0 ? this.GetStaticResourceColor("colorStockGreen") : Color.White;
                            return true;
                        });
                    });
                }
                // Setting StockList is queued after all the price updates, so the new collection
                // is bound with its prices written in.
                Device.BeginInvokeOnMainThread(() =>
                {
                    this.StockList = source;
                });
            }
            catch (Exception)
            {
            }
            await this.HideLoading();
        }

        /// <summary>
        /// The caller gets the response's IC_O_04R_SetupDatum list as it is, without header
        /// entries; those are added by SetListViewSource.
        /// </summary>
        public async Task<List<IC_O_04R_Setup>> Request04()
        {
            await this.ShowLoading();
            var response = await PRISALIN.Support.ApiCentre.GetInstance().Request04();
            await this.HideLoading();
            return response.IC_O_04R_SetupDatum;
        }
    }
}
