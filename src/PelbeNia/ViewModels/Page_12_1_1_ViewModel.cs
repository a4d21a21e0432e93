/*
 * Backs a message list page. It loads messages for a category through ApiCentre Request52, builds
 * a row of colored tabs from the first response, and opens a detail page chosen by each message's
 * itemId. Loading starts in OnNavigatingTo from the CategoryID and ItemID parameters, and
 * AppearingCommand repeats it while no tabs exist. Changing Position, directly or through
 * TapCommand, recolors the tabs via SetActiveTab and reloads Items for the chosen tab. Read
 * message IDs are kept in Settings.MessageReadRecord, which both tapping and loading use to set
 * each item's eye icon.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows.Input;
using PelbeNia.Models;
using Utility.Toolbox.Extensions;
using PRISALIN.Support;
using Prism.Commands;
using Prism.Navigation;
using Prism.Services;
using Xamarin.Forms;

namespace PelbeNia.ViewModels
{
    public class Page_12_1_1_ViewModel : Page_Base_ViewModel, INavigatingAware
    {
        /// <summary>
        /// Item filter of the most recent request. RefreshItemList overwrites it on every call, and
        /// the first tab build selects the tab whose itemId equals it.
        /// </summary>
        public string ItemID { get; set; } = string.Empty;

        string _ListEmptyMessage = string.Empty;
        public string ListEmptyMessage
        {
            get => _ListEmptyMessage;
            set => SetProperty(ref _ListEmptyMessage, value);
        }

        private string _CategoryID = string.Empty;
        public string CategoryID
        {
            get => _CategoryID;
            set => SetProperty(ref _CategoryID, value);
        }

        /// <summary>
        /// Index of the selected tab. A change is handled in OnPropertyChanged, not in this setter.
        /// </summary>
        private int _position;
        public int Position
        {
            get => _position;
            set => SetProperty(ref _position, value);
        }


        private ObservableCollection<TabObject> _tabs = new ObservableCollection<TabObject>();
        public ObservableCollection<TabObject> Tabs
        {
            get
            {
                return _tabs;
            }
            set
            {
                SetProperty(ref _tabs, value);
            }
        }

        private ObservableCollection<IC_O_52R_Msg> _Items = new ObservableCollection<IC_O_52R_Msg>();
        public ObservableCollection<IC_O_52R_Msg> Items
        {
            get { return _Items; }
            set { SetProperty(ref _Items, value); }
        }


        public ICommand ItemTappedCommand { private set; get; }

        public ICommand OrderCommand { private set; get; }

        public ICommand TapCommand
        {
            get;
            set;
        }

        /// <summary>
        /// Set only around the Position assignment in RefreshItemList, so that assignment does not
        /// start a second load.
        /// </summary>
        private bool IgnorePropertyChange { get; set; }

        /// <summary>
        /// Starts true only on iOS, while BackCommand waits on this flag only on Android.
        /// </summary>
        private bool _IsScrollingAutomatically = Device.RuntimePlatform == "iOS";

        public bool IsScrollingAutomatically
        {
            get => _IsScrollingAutomatically;
            set => SetProperty(ref _IsScrollingAutomatically, value);
        }

        public Page_12_1_1_ViewModel(INavigationService navigationService,
            IPageDialogService pageDialogService,
            IDependencyService dependencyService)
        {
            NavigationService = navigationService;
            PageDialogService = pageDialogService;
            DependencyService = dependencyService;

            Title = "訊息中心";

            // Loads only when a category is known and no tabs exist yet, for example after
            // BackCommand cleared them or when an earlier response had an empty itemList.
            AppearingCommand = new DelegateCommand(async () =>
            {
                if (!string.IsNullOrEmpty(CategoryID))
                {
                    if (Tabs == null || !Tabs.Any())
                    {
                        await RefreshItemList(CategoryID, this.ItemID);
                    }
                }
            });

            BackCommand = new DelegateCommand(async () => //back as pop!
            {
                if (!this.IsBackAble)
                {
                    return;
                }

                // IsBackAble stays false for the whole wait, so repeated back taps are ignored
                // until this one has cleared the lists.
                this.IsBackAble = false;

                // On Android, polls every 100 ms until IsScrollingAutomatically turns false before
                // the collections are cleared.
                while (Device.RuntimePlatform == "Android" && IsScrollingAutomatically)
                {
                    await Task.Delay(100);
                }

                // Emptied so that AppearingCommand finds no tabs and reloads if this page is shown
                // again.
                Tabs = new ObservableCollection<TabObject>();
                Items = new ObservableCollection<IC_O_52R_Msg>();

                this.IsBackAble = true;

                await GoBack();
            });

            TapCommand = new DelegateCommand<object>((obj) =>
            {
                if (obj is TabObject tabData)
                {
                    // Setting Position reaches SetActiveTab through OnPropertyChanged, which
                    // recolors the tabs and reloads Items.
                    Position = tabData.Index;
                }
            });

            ItemTappedCommand = new DelegateCommand<IC_O_52R_Msg>(async (obj) =>
            {
                // Marks the message read before navigating. Its id is put first and only the
                // newest 1000 ids are kept, so a record "a,b" becomes "c,a,b" when "c" is tapped.
                if (!Settings.MessageReadRecord.Split(',').Contains(obj.id))
                {
                    List<string> current = new List<string>() { obj.id };
                    current.AddRange(Settings.MessageReadRecord.Split(','));
                    Settings.MessageReadRecord = string.Join(",", current.Take(1000));
                }

                // Set on the tapped object so the list row shows the read icon without a reload.
                obj.ReadedImage = "icon_eye";

                NavigationParameters Data_param = new NavigationParameters();

                Data_param.Add("Data", obj);

                // Codes without a case, and L05, only mark the message read.
                switch (obj.itemId)
                {
                    case "G01": //general 一般
                        await NavigationService.NavigateAsync("Page_12_2_1", Data_param);
                        break;

                    case "G02": //stock 股務
                        await NavigationService.NavigateAsync("Page_12_2_2", Data_param);
                        break;

                    case "G03": //infomercial 資訊
                        await NavigationService.NavigateAsync("Page_12_2_4", Data_param);
                        break;

                    case "G04": // special  特別
                        await NavigationService.NavigateAsync("Page_12_2_3", Data_param);
                        break;

                    case "M01": //Manager general 管理者一般
                        await NavigationService.NavigateAsync("Page_12_2_6", Data_param);
                        break;

                    case "M02": //managerstock 管理者股務
                        await NavigationService.NavigateAsync("Page_12_2_7", Data_param);
                        break;

                    case "M03":
                    case "M04":
                    case "M05":
                    case "M06":
                    case "M07":
                    case "M08":
                    case "M09":
                    case "M10":
                    case "M11":
                    case "C01": //Pocket notify select stock 口袋通知
                        // These codes open Page_3_3_1 for the first entry of dataList only; with
                        // an empty dataList nothing opens.
                        if (obj.dataList.Count > 0)
                        {
                            NavigationParameters sparam = new NavigationParameters();
                            var title = obj.dataList[0].id + " " + obj.dataList[0].name;
                            sparam.Add("title", title);
                            sparam.Add("stockId", obj.dataList[0].id);
                            await NavigationService.NavigateAsync("Page_3_3_1", sparam);
                        }
                        break;

                    case "L01": //Limit products 限額商品
                    case "L02": //Limit service 限額服務
                    case "L03": //Limit alert average price 限價警報
                    case "L04": // Limit cash 現金紅利不足

                        await NavigationService.NavigateAsync("Page_12_2_5", Data_param);

                        break;

                    case "L05": // Limit fixtime 定時定額不足
                        break;
                }
            });

            OrderCommand = new DelegateCommand(() =>
            {
            });
        }

        protected override void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);

            // The base call comes first so bindings always get the change; only the tab handling
            // is skipped.
            if (IgnorePropertyChange) return;

            if (propertyName == nameof(Position))
            {
                // Not awaited, so the setter returns while the reload continues.
                SetActiveTab(Position);
            }
        }

        /// <summary>
        /// Gives the tab at position white title text and its own hex color for SetChooseTitleColor
        /// and border. Every other tab gets its hex color as title color and black as
        /// SetChooseTitleColor. Returns false if anything throws, otherwise true.
        /// </summary>
        public async Task<bool> SetActiveTab(int position, bool IsRefreshData = true)
        {
            try
            {
                foreach (var tab in Tabs)
                {
                    if (tab.Tag is IC_O_52R_Item tabData)
                    {
                        // A tab's index is taken from the first tab whose Tag is this same object.
                        // A position of -1, which RefreshItemList sets when no itemId matches,
                        // leaves every tab unselected and loads nothing.
                        if (Tabs.IndexOf(Tabs.FirstOrDefault(f => f.Tag == tabData)) == position)
                        {
                            tab.TitleColor = Color.White;
                            tab.SetChooseTitleColor = Color.FromHex(tabData.color);
                            tab.BorderColor = Color.FromHex(tabData.color);

                            if (IsRefreshData)
                            {
                                await RefreshItemList(CategoryID, tabData.itemId);
                            }
                        }
                        else
                        {
                            tab.TitleColor = Color.FromHex(tabData.color);
                            tab.SetChooseTitleColor = Color.Black;
                            tab.BorderColor = Color.FromHex(tabData.color);
                        }
                    }
                }

                return true;

            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Always returns true; a failure shows only through the unchanged collections.
        /// </summary>
        private async Task<bool> RefreshItemList(string categoryId, string itemID)
        {
            await ShowLoading();

            try
            {
                ListEmptyMessage = string.Empty;

                this.ItemID = itemID;

                IC_O_52R result = await ApiCentre.GetInstance().Request52(categoryId, itemID);

                // Only a result code of "0" is applied. Any other code, a null result or an
                // exception leaves Tabs and Items as they were; a failed or refused request shows
                // its message.
                if (result != null && await VerifyResponse(result))
                {

                    // Tabs are built once, from the first successful response that has items;
                    // later responses replace Items only.
                    if (!Tabs.Any() && result.itemList.Any())
                    {
                        // A leading tab with an empty itemId is added, so index 0 requests the
                        // category with an empty item ID. Each API item then sits one index later,
                        // so the second API item is at index 2.
                        var list = new List<IC_O_52R_Item>() { new IC_O_52R_Item() {
                                itemName = "總覽",
                                itemId="",
                                color="#6984A1"
                            } };
                        list.AddRange(result.itemList);

                        Tabs = list.Select((s, i) => new TabObject()
                        {
                            Title = s.itemName,
                            ImageBase64 = s.itemImage,
                            Tag = s,
                            Index = i
                        }).ToList().ToObservableCollection();

                        // Position is set while changes are ignored. SetActiveTab then runs with
                        // IsRefreshData false, because this response already holds the messages.
                        IgnorePropertyChange = true;
                        Position = Tabs.IndexOf(Tabs.FirstOrDefault(f => (f.Tag as IC_O_52R_Item).itemId == this.ItemID));
                        IgnorePropertyChange = false;
                        await this.SetActiveTab(Position, false);
                    }

                    Items = result.msgList.ToObservableCollection();

                    // The stored comma list is split, and each item whose id matches an entry
                    // exactly gets the eye icon.
                    var readedList = Settings.MessageReadRecord.Split(',').ToList();
                    foreach (var item in Items)
                    {
                        if (readedList.Any(a => a == item.id))
                        {
                            item.ReadedImage = "icon_eye";
                        }
                    }

                }
            }
            catch (Exception)
            {

            }
            // Set after every refresh, whether or not the request succeeded.
            ListEmptyMessage = "此項目沒有任何訊息";

            await HideLoading();

            return true;
        }

        /// <summary>
        /// Loads only when CategoryID and ItemID are both present and are strings. Title is applied
        /// afterwards either way, and any exception is swallowed.
        /// </summary>
        public async void OnNavigatingTo(NavigationParameters parameters)
        {
            try
            {
                if (parameters.ContainsKey("CategoryID") && parameters.ContainsKey("ItemID"))
                {
                    if (parameters["CategoryID"] is string categoryId)
                    {
                        if (parameters["ItemID"] is string itemId)
                        {
                            CategoryID = categoryId;
                            ItemID = itemId;
                            await RefreshItemList(categoryId, itemId);
                        }
                    }
                }


                if (parameters.ContainsKey("Title"))
                {
                    if (parameters["Title"] is string title)
                    {
                        Title = title;
                    }
                }
            }
            catch (Exception)
            {
                
            }
        }
    }
}
