/*
 * Shows one message's details and quotes for its related stocks. OnNavigatedTo takes the tapped
 * message from "Data" and copies its title, date and content. It then asks Request53 for the
 * related stocks and passes them as code and name pairs to SetListViewSource. SetListViewSource
 * fetches quotes with Request33, fills price fields and publishes StockList. Tapping a stock opens
 * Page_3_3_1 with a "title" of "code name" and a "stockId".
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using PelbeNia.Models;
using PelbeNia.Views;
using PRISALIN.Support;
using PRISALIN.Support.Extensions;
using Prism.Commands;
using Prism.Navigation;
using Prism.Services;
using Utility.Toolbox.Extensions;
using Xamarin.Forms;

namespace PelbeNia.ViewModels
{
    /// <summary>
    /// 訊息中心
    /// </summary>
    public class Page_12_2_1_ViewModel : Page_Base_ViewModel, INavigatedAware
    {
        /// <summary>
        /// The List empty message
        /// </summary>
        private string _ListEmptyMessage = string.Empty;
        /// <summary>
        /// The List empty message
        /// </summary>
        public string ListEmptyMessage
        {
            get => _ListEmptyMessage;
            set
            {
                SetProperty(ref _ListEmptyMessage, value);
            }
        }


        /// <summary>
        /// Gets or sets a value indicating whether [ignore property change].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [ignore property change]; otherwise, <c>false</c>.
        /// </value>
        private bool IgnorePropertyChange { get; set; }


        /// <summary>
        /// 分類編號
        /// </summary>
        private string _CategoryID = string.Empty;
        /// <summary>
        /// 分類編號
        /// </summary>
        public string CategoryID
        {
            get => _CategoryID;
            set
            {
                SetProperty(ref _CategoryID, value);
            }
        }

        /// <summary>
        /// 訊息相關標的清單
        /// </summary>
        private System.Collections.ObjectModel.ObservableCollection<IC_O_53R_Data> _items;
        /// <summary>
        /// 訊息相關標的清單
        /// </summary>
        public System.Collections.ObjectModel.ObservableCollection<IC_O_53R_Data> Items
        {
            get => _items;
            set
            {
                SetProperty(ref _items, value);
            }
        }

        /// <summary>
        /// 相關股票報價清單
        /// </summary>
        private System.Collections.ObjectModel.ObservableCollection<IC_O_04R_Setup> _stockList = new System.Collections.ObjectModel.ObservableCollection<IC_O_04R_Setup>();
        /// <summary>
        /// 相關股票報價清單
        /// </summary>
        public System.Collections.ObjectModel.ObservableCollection<IC_O_04R_Setup> StockList
        {
            get => _stockList;
            set
            {
                SetProperty(ref _stockList, value);
            }
        }

        /// <summary>
        /// 訊息標題
        /// </summary>
        private string _MsgTitle = string.Empty;
        /// <summary>
        /// 訊息標題
        /// </summary>
        public string MsgTitle
        {
            get => _MsgTitle;
            set
            {
                SetProperty(ref _MsgTitle, value);
            }
        }

        /// <summary>
        /// 訊息日期
        /// </summary>
        private string _MsgDate = string.Empty;
        /// <summary>
        /// 訊息日期
        /// </summary>
        public string MsgDate
        {
            get => _MsgDate;
            set
            {
                SetProperty(ref _MsgDate, value);
            }
        }

        /// <summary>
        /// 訊息內容
        /// </summary>
        private string _MsgContent = string.Empty;
        /// <summary>
        /// 訊息內容
        /// </summary>
        public string MsgContent
        {
            get => _MsgContent;
            set
            {
                SetProperty(ref _MsgContent, value);
            }
        }

        /// <summary>
        /// 開啟個股資訊
        /// </summary>
        public ICommand StockInfoCommand { get; set; }


        /// <summary>
        /// Initializes a new instance of the <see cref="Page_12_2_1_ViewModel" /> class.
        /// </summary>
        /// <param name="navigationService">The navigation service.</param>
        /// <param name="pageDialogService">The pageDialogService service.</param>
        public Page_12_2_1_ViewModel(INavigationService navigationService, IPageDialogService pageDialogService, IDependencyService dependencyService)
        {
            this.NavigationService = navigationService;
            this.PageDialogService = pageDialogService;
            this.DependencyService = dependencyService;

            Title = "訊息中心";

            AppearingCommand = new DelegateCommand<object>(async (obj) =>
            {
            });

            BackCommand = new DelegateCommand(async () =>
            {
                // Items is reset to an empty collection before leaving.
                Items = new System.Collections.ObjectModel.ObservableCollection<IC_O_53R_Data>();
                await GoBack();
            });

            StockInfoCommand = new DelegateCommand<IC_O_04R_Setup>(async (stockObj) =>
            {
                // Any exception, such as a null stockObj, is swallowed, and the tap then navigates
                // nowhere.
                try
                {
                    var parameters = new NavigationParameters();
                    parameters.Add("title", stockObj.stock + " " + stockObj.name);
                    parameters.Add("stockId", stockObj.stock);
                    await NavigationService.NavigateAsync(nameof(Page_3_3_1), parameters);
                }
                catch (Exception)
                {
                }
            });
        }


        /// <summary>
        /// CallerMemberName
        /// </summary>
        /// <param name="propertyName">PropertyName</param>
        protected override void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);

            if (IgnorePropertyChange)
            {
                return;
            }

            switch (propertyName)
            {
                case "Position":
                    break;

                default:
                    break;
            }
        }

        /// <summary>
        /// Called when [navigated from] .
        /// </summary>
        /// <param name="parameters">Parameters.</param>
        public void OnNavigatedFrom(NavigationParameters parameters)
        {
        }

        /// <summary>
        /// 列表內容
        /// </summary>
        public async System.Threading.Tasks.Task<bool> SetListViewSource(List<IC_O_04R_Setup> source)
        {
            try
            {
                // One request covers all stocks. Each code is turned into its full code,
                // duplicates are removed, and the rest are joined with ";". For example, stocks A,
                // A and B give two codes, "fullA;fullB".
                var temp = await PRISALIN.Support.ApiCentre.GetInstance().Request33(string.Join(";", source.Select(s => s.stock.GetStockFullCodeByCode()).Distinct()));
                // Each quote is copied onto every source entry whose stock equals the quote's ID.
                // Entries with no matching quote keep only their code and name.
                foreach (var stockPrice in temp.dataList)
                {
                    // All serves as a loop here. The lambda always returns true, so every matching
                    // entry is visited.
                    source.Where(f => f.stock == stockPrice.ID).All(def =>
                    {
                        def.price = stockPrice.P;
                        def.quote = stockPrice.PriceDiffFormate;
                        // O, H, L and P are divided by 100, so a raw value that parses to 5850
                        // becomes 58.5. price keeps P as the raw string.
                        def.Open = stockPrice.O.GetDouble() / 100;
                        def.High = stockPrice.H.GetDouble() / 100;
                        def.Low = stockPrice.L.GetDouble() / 100;
                        def.Close = stockPrice.P.GetDouble() / 100;
                        // A rise shows the red resource colour, a fall the green one, and no
                        // change white.
                        def.priceColor = stockPrice.PriceDiff > 0 ? GetStaticResourceColor("colorStockRed") : stockPrice.PriceDiff < 0 ? GetStaticResourceColor("colorStockGreen") : Color.White;
                        return true;
                    });
                }

                // StockList is published only after all quotes are applied. On an exception the
                // old list stays and the method returns false.
                StockList = source.ToObservableCollection();
            }
            catch (Exception)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Called when [navigated to] .
        /// </summary>
        /// <param name="parameters">Parameters.</param>
        public async void OnNavigatedTo(NavigationParameters parameters)
        {
            try
            {
                if (parameters.ContainsKey("Data"))
                {
                    // A "Data" value that is not an IC_O_52R_Msg loads nothing.
                    var data = parameters["Data"] as IC_O_52R_Msg;
                    if (data != null)
                    {
                        ListEmptyMessage = string.Empty;
                        // The request uses the message's item id and message id. If it throws, the
                        // outer catch skips the lines below, and title, date and content stay
                        // unset.
                        var result = await PRISALIN.Support.ApiCentre.GetInstance().Request53(data.itemId, data.id);
                        this.MsgContent = data.content;
                        this.MsgDate = data.date;
                        this.MsgTitle = data.title;
                        // Related stocks start with only code and name. SetListViewSource adds the
                        // quotes.
                        // The empty-list text appears only after loading, and stays cleared if any
                        // step failed.
                        if (await SetListViewSource(result.dataList.Select(s => new IC_O_04R_Setup()
                        {
                            stock = s.id,
                            name = s.name,
                        }).ToList()))
                            ListEmptyMessage = "此項目沒有任何訊息";
                    }
                }
                // Title is applied only after the loading above has finished or failed.
                if (parameters.ContainsKey("Title"))
                {
                    if (parameters["Title"] is string name)
                    {
                        this.Title = name;
                    }
                }
            }
            catch (Exception)
            {
            }
        }
    }
}
