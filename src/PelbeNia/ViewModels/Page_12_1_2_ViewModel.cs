/*
 * Shows a tabbed list of messages for one category and opens a detail page for a tapped message.
 * Navigation supplies a category and item id, and RefreshItemList loads messages with Request52.
 * On the first successful response that has items, it also builds the tab strip, headed by a "總覽"
 * tab whose item id is empty. Picking a tab sets Position, which OnPropertyChanged turns into
 * SetActiveTab, which recolours the tabs and reloads the list for that tab's item id.
 * IgnorePropertyChange blocks that reaction while RefreshItemList sets Position itself, and
 * BackCommand empties Tabs so a later appearance rebuilds them.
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
    public class Page_12_1_2_ViewModel : Page_Base_ViewModel, INavigatedAware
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
        /// The item identifier
        /// </summary>
        public string ItemID { get; set; } = string.Empty;


        /// <summary>
        /// 標籤的目前位置
        /// </summary>
        private int _position;
        /// <summary>
        /// 標籤的目前位置
        /// </summary>
        public int Position
        {
            get => _position;
            set => SetProperty(ref _position, value);
        }

        /// <summary>
        /// 是否顯示 OpenID 過期遮罩
        /// </summary>
        private bool _OpedIDExpiredBlock;
        /// <summary>
        /// 是否顯示 OpenID 過期遮罩
        /// </summary>
        public bool OpedIDExpiredBlock
        {
            get => _OpedIDExpiredBlock;
            set
            {
                SetProperty(ref _OpedIDExpiredBlock, value);
            }
        }


        /// <summary>
        /// The tabs
        /// </summary>
        private System.Collections.ObjectModel.ObservableCollection<TabObject> _tabs = new System.Collections.ObjectModel.ObservableCollection<TabObject>();
        /// <summary>
        /// 目前標籤
        /// </summary>
        /// <value>The tabs.</value>
        public System.Collections.ObjectModel.ObservableCollection<TabObject> Tabs
        {
            get => _tabs;
            set
            {
                SetProperty(ref _tabs, value);
            }
        }


        /// <summary>
        /// The items
        /// </summary>
        private System.Collections.ObjectModel.ObservableCollection<IC_O_52R_Msg> _items;
        /// <summary>
        /// The items
        /// </summary>
        public System.Collections.ObjectModel.ObservableCollection<IC_O_52R_Msg> Items
        {
            get => _items;
            set
            {
                SetProperty(ref _items, value);
            }
        }

        /// <summary>
        /// 點選訊息
        /// </summary>
        public ICommand ItemTappedCommand { get; set; }

        /// <summary>
        /// 點選標籤
        /// </summary>
        public ICommand TapCommand { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="Page_12_1_2_ViewModel" /> class.
        /// </summary>
        /// <param name="navigationService">The navigation service.</param>
        /// <param name="pageDialogService">The pageDialogService service.</param>
        public Page_12_1_2_ViewModel(INavigationService navigationService, IPageDialogService pageDialogService, IDependencyService dependencyService)
        {
            this.NavigationService = navigationService;
            this.PageDialogService = pageDialogService;
            this.DependencyService = dependencyService;

            Title = "訊息中心";

            AppearingCommand = new DelegateCommand<object>(async (obj) =>
            {
                // Reloads only when a category is known and no tabs exist, as after BackCommand
                // has emptied them. While tabs exist, the current list is kept on reappearing.
                if (!string.IsNullOrEmpty(CategoryID))
                {
                    if (Tabs == null || !Tabs.Any())
                    {
                        await RefreshItemList(CategoryID, ItemID);
                    }
                }
            });

            BackCommand = new DelegateCommand(async () =>
            {
                // IsBackAble blocks a second back tap while this one is still waiting, until the
                // collections are cleared.
                if (!IsBackAble) return;
                IsBackAble = false;
                // On Android this waits in 100 ms steps while IsScrollingAutomatically is true.
                // Its field starts true only on iOS, so on Android the loop waits only after
                // something has set it.
                while (Device.RuntimePlatform == Device.Android && IsScrollingAutomatically)
                {
                    await System.Threading.Tasks.Task.Delay(100);
                }
                // Empty collections make the next AppearingCommand see no tabs and rebuild them
                // with a fresh request.
                Tabs = new System.Collections.ObjectModel.ObservableCollection<TabObject>();
                Items = new System.Collections.ObjectModel.ObservableCollection<IC_O_52R_Msg>();
                IsBackAble = true;
                await GoBack();
            });

            TapCommand = new DelegateCommand<object>((obj) =>
            {
                // Only Position changes here. The recolouring and reload follow from
                // OnPropertyChanged.
                if (obj is TabObject tabObj)
                {
                    Position = tabObj.Index;
                }
            });

            ItemTappedCommand = new DelegateCommand<IC_O_52R_Msg>(async obj =>
            {
                // The read record is one comma-separated string. A new id goes to the front and
                // only the first 1000 entries are kept, so the oldest drop off. For example, "b,a"
                // plus a tap on "c" becomes "c,b,a".
                if (!PRISALIN.Support.Settings.MessageReadRecord.Split(',').Contains(obj.id))
                {
                    var temp = new List<string>() { obj.id };
                    temp.AddRange(PRISALIN.Support.Settings.MessageReadRecord.Split(','));
                    PRISALIN.Support.Settings.MessageReadRecord = string.Join(",", temp.Take(1000));
                }
                // The eye icon is set even when the id was already recorded, so the tapped row
                // shows as read at once.
                obj.ReadedImage = "icon_eye";
                var parameters = new NavigationParameters();
                parameters.Add("Data", obj);
                // The message's itemId picks the page. G01 to G04 pass the whole message as
                // "Data", with G03 going to Page_12_2_4 and G04 to Page_12_2_3. L05 and unlisted
                // codes navigate nowhere, but the message is still marked read.
                switch (obj.itemId)
                {
                    case "G01":
                        await NavigationService.NavigateAsync(nameof(Page_12_2_1), parameters);
                        break;

                    case "G02":
                        await NavigationService.NavigateAsync(nameof(Page_12_2_2), parameters);
                        break;

                    case "G03":
                        await NavigationService.NavigateAsync(nameof(Page_12_2_4), parameters);
                        break;

                    case "G04":
                        await NavigationService.NavigateAsync(nameof(Page_12_2_3), parameters);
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
                        // M codes open the stock page for only the first related stock, with a
                        // "title" of "id name" and a "stockId". With no related stocks the tap
                        // navigates nowhere.
                        if (obj.dataList.Count > 0)
                        {
                            var param = new NavigationParameters();
                            param.Add("title", obj.dataList[0].id + " " + obj.dataList[0].name);
                            param.Add("stockId", obj.dataList[0].id);
                            await NavigationService.NavigateAsync(nameof(Page_3_3_1), param);
                        }
                        break;

                    case "L01":
                    case "L02":
                    case "L03":
                    case "L04":
                        await NavigationService.NavigateAsync(nameof(Page_12_2_5), parameters);
                        break;

                    case "L05":
                    default:
                        break;
                }
            });
        }


        /// <summary>
        /// 是否在頁面滑動過程中自動滑動畫面標籤
        /// </summary>
        private bool _IsScrollingAutomatically = Device.RuntimePlatform == Device.iOS;

        /// <summary>
        /// 是否在頁面滑動過程中自動滑動畫面標籤
        /// </summary>
        public bool IsScrollingAutomatically
        {
            get => _IsScrollingAutomatically;
            set
            {
                SetProperty(ref _IsScrollingAutomatically, value);
            }
        }


        /// <summary>
        /// CallerMemberName
        /// </summary>
        /// <param name="propertyName">PropertyName</param>
        protected override void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = null)
        {
            // The base notification is raised first, so bindings see every change even when the
            // reaction below is suppressed.
            base.OnPropertyChanged(propertyName);

            if (IgnorePropertyChange)
            {
                return;
            }

            switch (propertyName)
            {
                case nameof(Position):
                    // The returned task is not awaited, so the notification returns before the
                    // reload ends. Exceptions stay inside SetActiveTab, which turns them into
                    // false.
                    SetActiveTab(Position);
                    break;

                default:
                    break;
            }
        }

        /// <summary>
        /// 設定目前選取的標籤
        /// </summary>
        /// <param name="position">標籤位置</param>
        /// <param name="IsRefreshData">是否重新載入資料</param>
        public async System.Threading.Tasks.Task<bool> SetActiveTab(int position, bool IsRefreshData = true)
        {
            try
            {
                // Each tab's index comes from the first tab holding the same Tag reference, which
                // is the tab's own place when tags are distinct. The tab at position gets white
                // text on its tag colour, and every other tab gets tag-coloured text with black as
                // the chosen colour.
                foreach (var tab in Tabs)
                {
                    if (tab.Tag is IC_O_52R_Item tabData)
                    {
                        if (Tabs.IndexOf(Tabs.FirstOrDefault(f => f.Tag == tabData)) == position)
                        {
                            tab.TitleColor = Color.White;
                            tab.SetChooseTitleColor = Color.FromHex(tabData.color);
                            tab.BorderColor = Color.FromHex(tabData.color);
                            if (IsRefreshData)
                            {
                                // Tabs is not empty here, so RefreshItemList replaces only Items
                                // and does not rebuild the tab strip being looped over.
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
            }
            catch (System.Exception)
            {
                // An exception, for example from Color.FromHex or the awaited reload, ends the
                // loop early. Later tabs keep their old colours.
                return false;
            }
            return true;
        }

        /// <summary>
        /// 重新載入訊息列表
        /// </summary>
        private async System.Threading.Tasks.Task<bool> RefreshItemList(string categoryID, string itemID)
        {
            // Clearing the empty-list text before the request keeps it hidden while loading.
            await ShowLoading();
            ListEmptyMessage = string.Empty;
            try
            {
                // ItemID is set before the request, so it names the last requested item even if
                // the request fails.
                this.ItemID = itemID;
                var result = await PRISALIN.Support.ApiCentre.GetInstance().Request52(categoryID, itemID);

                // Only a result code of "0" updates tabs and items. Anything else keeps the
                // current list, and a failed or refused request shows its message.
                if (result != null && await VerifyResponse(result))
                {
                    // Tabs are built only once, when none exist and the response lists items. For
                    // example, items A and B give tabs 總覽 at 0, A at 1 and B at 2.
                    if (!Tabs.Any() && result.itemList.Any())
                    {
                        var temp = new List<IC_O_52R_Item>() { new IC_O_52R_Item() {
                        itemName = "總覽",
                        itemId = "",
                        color = "#6984A1"
                        } };
                        temp.AddRange(result.itemList);

                        Tabs = temp.Select((s, i) =>
                        {
                            return new TabObject
                            {
                                Title = s.itemName,
                                ImageBase64 = s.itemImage,
                                Tag = s,
                                Index = i,
                            };
                        }).ToList().ToObservableCollection();

                        IgnorePropertyChange = true;
                        // The tab whose itemId equals itemID is selected, so an empty itemID
                        // selects 總覽 at 0. If none matches, IndexOf(null) gives -1. Suppressing
                        // the change stops OnPropertyChanged from starting a second reload through
                        // SetActiveTab.
                        Position = Tabs.IndexOf(Tabs.FirstOrDefault(f => (f.Tag as IC_O_52R_Item).itemId == itemID));
                        IgnorePropertyChange = false;
                        // This only recolours (IsRefreshData false), since the messages come from
                        // this same response.
                        await SetActiveTab(Position, false);
                    }
                    // Items is replaced wholesale from the response, so read icons set earlier are
                    // lost.
                    Items = result.msgList.ToObservableCollection();
                    
                    // The read icon is applied again from the saved record to the new objects. An
                    // item is matched by exact id.
                    var readRecord = PRISALIN.Support.Settings.MessageReadRecord.Split(',').ToList();
                    foreach(var item in Items)
                    {
                        if (readRecord.Any(a => a == item.id))
                        {
                            item.ReadedImage = "icon_eye";
                        }
                    }


                }
                // This runs after verification whether or not it passed. The block shows only for
                // item G02 or G04 while IsOpenIDExpire is true. An exception skips it and keeps
                // the old value.
                OpedIDExpiredBlock = ((itemID == "G02") || (itemID == "G04")) && IsOpenIDExpire;
            }
            catch (Exception)
            {
            }
            // The empty-list text is restored after every attempt, including failed or swallowed
            // ones, and the method returns true in all cases.
            ListEmptyMessage = "此項目沒有任何訊息";
            await HideLoading();
            return true;
        }

        /// <summary>
        /// Called when [navigated from] .
        /// </summary>
        /// <param name="parameters">Parameters.</param>
        public void OnNavigatedFrom(NavigationParameters parameters)
        {
        }

        /// <summary>
        /// Called when [navigated to] .
        /// </summary>
        /// <param name="parameters">Parameters.</param>
        public async void OnNavigatedTo(NavigationParameters parameters)
        {
            try
            {
                // Both keys must be present and both values must be strings. Otherwise nothing
                // loads and only Title is applied.
                if (parameters.ContainsKey("CategoryID") && parameters.ContainsKey("ItemID"))
                {
                    if (parameters["CategoryID"] is string categoryId && parameters["ItemID"] is string itemId)
                    {
                        this.CategoryID = categoryId;
                        this.ItemID = itemId;
                        await RefreshItemList(categoryId, itemId);
                    }
                }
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
