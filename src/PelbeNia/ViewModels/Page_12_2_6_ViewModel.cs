/*
 * Lists news linked to one message and lets the user open an item or start an order for its
 * stocks. OnNavigatingTo reads an IC_O_52R_Msg under "Data", awaits Request57 with its itemId and
 * id, and fills Items from newsList. NewsCommand and StockOrderCommand act on the tapped
 * IC_O_57R_News. BackCommand clears Items before leaving.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using PelbeNia.Models;
using PRISALIN.Support;
using Prism.Commands;
using Prism.Navigation;
using Prism.Services;
using Utility.Toolbox.Extensions;
using Xamarin.Forms;

namespace PelbeNia.ViewModels
{
    public class Page_12_2_6_ViewModel : Page_Base_ViewModel , INavigatingAware
    {
        string _ListEmptyMessage = string.Empty;
        public string ListEmptyMessage
        {
            get { return _ListEmptyMessage; }
            set { SetProperty(ref _ListEmptyMessage, value); }
        }

        bool IgnorePropertyChange { get; set; } = false;

        string _CategoryID = string.Empty;
        public string CategoryID
        {
            get { return _CategoryID; }
            set { SetProperty(ref _CategoryID, value); }
        }

        ObservableCollection<IC_O_57R_News> _items;
        public ObservableCollection<IC_O_57R_News> Items
        {
            get { return _items; }
            set { SetProperty(ref _items, value); }
        }       
        public ICommand NewsCommand { get; set; }
        public ICommand StockOrderCommand { get; set; }
        public Page_12_2_6_ViewModel(INavigationService navigationService, IPageDialogService pageDialogService, IDependencyService dependencyService)
        {
            NavigationService = navigationService;
            PageDialogService = pageDialogService;
            DependencyService = dependencyService;
            Title = "相關新聞";
            AppearingCommand = new DelegateCommand(() =>
            {
            });
            BackCommand = new DelegateCommand(async () =>
            {
                // A new empty collection replaces the old one, so the list is blank before GoBack
                // runs.
                Items = new ObservableCollection<IC_O_57R_News>();
                await GoBack();
            });
            StockOrderCommand = new DelegateCommand<IC_O_57R_News>(async (data) =>
            {
                try
                {
                    // Three cases follow from the size of the item's dataList: none shows a toast,
                    // one orders that stock directly, and more asks the user to pick one.
                    if (!data.dataList.Any())
                    {
                        DataCentre.GetInstance().ToastMessage("這則訊息沒有相關股票資訊可供下單");
                        return;
                    }
                    if (data.dataList.Count() == 1)
                    {
                        ProcessStockOrder(data.dataList.FirstOrDefault()?.id);
                    }
                    else
                    {
                        // Each button reads "id-name". The second argument is the cancel button
                        // text, which DisplayActionSheetAsync returns when the user cancels.
                        string Result = await PageDialogService.DisplayActionSheetAsync("請選擇要操作下單的股票代號", "取消",null, data.dataList.Select(s => s.id + "-" + s.name).ToArray());
                        // The id is the part before the first '-', so a pick of "A1-Name" orders
                        // "A1". A cancel, or a reply without '-', ends in the "取消下單" toast.
                        if (Result != "取消" && Result.Split('-').Length >= 2)
                        {
                            ProcessStockOrder(Result.Split('-')[0]);
                        }
                        else
                        {
                            DataCentre.GetInstance().ToastMessage("取消下單");
                        }
                    }
                }
                catch (Exception)
                {
                }
            });
            NewsCommand = new DelegateCommand<IC_O_57R_News>(async (obj) =>
            {
                try
                {
                    NavigationParameters parameters = new NavigationParameters();
                    // The target page gets the tapped news under the lower-case key "data", with a
                    // fixed title under "Title".
                    parameters.Add("data", obj);
                    parameters.Add("Title", "即時新聞");
                    await NavigationService.NavigateAsync("Page_5_1_2",parameters);
                }
                catch (Exception)
                {
                }
            });
        }

        /// <summary>
        /// NavigatingAware
        /// </summary>
        public async void OnNavigatingTo(NavigationParameters parameters)
        {
            if (parameters.ContainsKey("Data"))
            {
                // The as-cast skips values of any other type instead of throwing.
                var _msg = parameters["Data"] as IC_O_52R_Msg;
                if (_msg != null)
                {
                    ListEmptyMessage = string.Empty;
                    var _apiResult = await ApiCentre.GetInstance().Request57(_msg.itemId, _msg.id);
                    // Items is set only when newsList has entries. Otherwise it keeps its earlier
                    // value, which is null on a new instance.
                    if (_apiResult.newsList.Any())
                    {
                        Items = _apiResult.newsList.ToObservableCollection();
                    }
                    // This is set after the request returns, whether or not news came back. The
                    // cleared value above holds only while the request runs.
                    ListEmptyMessage = "此項目沒有任何訊息";
                }
            }
        }
    }
}
