/*
 * Runs the home screen. It shows two market-index quotes and an unread-message count, and it
 * offers a fixed grid of function tiles that route to pages, popups, web views or app links. The
 * constructor wires up every command, builds the tiles, and starts a 5-second refresh timer that
 * calls UpdateData. It also subscribes to device push notifications and to the "BackPress"
 * message, which offers a logout. Each appearance refreshes quotes, reloads the profile through
 * Request38, may ask for missing personal data and then the one-time guide, and reads message
 * counts through Request50. Login and cache state live in the DataCentre and Settings singletons,
 * and Destroy has to run to stop the timer and detach the handlers.
 */
using PelbeNia.Models;
using PelbeNia.Support;
using PelbeNia.Toolbox;
using PelbeNia.Toolbox.Interface;
using PelbeNia.Views;
using Prism.Commands;
using Prism.Navigation;
using Prism.Services;
using Rg.Plugins.Popup.Services;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Utility.Toolbox.Extensions;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace PelbeNia.ViewModels
{
    /// <summary>
    /// Implementing IDestructible lets Prism call Destroy when the page is removed. Destroy is the
    /// only place where the timer, the push-notification handler and the "BackPress" subscription
    /// set up in the constructor are ended.
    /// </summary>
    public class Page_1_1_1_ViewModel : Page_Base_ViewModel, IDestructible
    {
        /// <summary>
        /// Gate shared by MessageCommand, UserCommand and IndexCommand. Each one clears it,
        /// navigates, waits 1500 ms and sets it again, so extra taps in that window do nothing.
        /// AppearingCommand also reopens it on every appearance.
        /// </summary>
        private bool IsNavigationAble { get; set; } = true;

        #region Properties
        /// <summary>
        /// Read by IndexCommand when it runs and passed to Page_2_1_1 as the "Position" navigation
        /// parameter.
        /// </summary>
        private int _indexPosition;
        public int IndexPosition
        {
            get => _indexPosition;
            set => SetProperty(ref _indexPosition, value);
        }

        /// <summary>
        /// Set on appearing to the sum of the tab counts from Request50. It keeps its previous
        /// value when the tab list is empty or the call throws.
        /// </summary>
        private int _msgCount;
        public int MsgCount
        {
            get => _msgCount;
            set => SetProperty(ref _msgCount, value);
        }

        /// <summary>
        /// True from the moment a logout prompt is being set up until 1000 ms after it is pushed.
        /// While it is true, further "BackPress" messages are ignored.
        /// </summary>
        private bool LogoutProcessing { get; set; }

        /// <summary>
        /// Set by Destroy once the page has left the navigation; the refresh timer then stops.
        /// </summary>
        private bool Destroyed { get; set; }

        private ObservableCollection<IndexObject> _indexObjs = new ObservableCollection<IndexObject>();
        public ObservableCollection<IndexObject> IndexObjs
        {
            get => _indexObjs;
            set => SetProperty(ref _indexObjs, value);
        }

        private ObservableCollection<MainFunctuinBlock> _mainFunctionBlocks;
        public ObservableCollection<MainFunctuinBlock> MainFunctionBlocks
        {
            get => _mainFunctionBlocks;
            set => SetProperty(ref _mainFunctionBlocks, value);
        }

        /// <summary>
        /// Entry whose ID is "TSE" in the last successful Request33 result. It is null when the
        /// result has no such entry, because it is taken with FirstOrDefault.
        /// </summary>
        private IC_O_33R.IC_O_33RData _TSEData;
        public IC_O_33R.IC_O_33RData TSEData
        {
            get => _TSEData;
            set => SetProperty(ref _TSEData, value);
        }

        /// <summary>
        /// Entry whose ID is "OTC" in the same Request33 result, chosen the same way as TSEData.
        /// </summary>
        private IC_O_33R.IC_O_33RData _OTCData;
        public IC_O_33R.IC_O_33RData OTCData
        {
            get => _OTCData;
            set => SetProperty(ref _OTCData, value);
        }
        #endregion

        #region Commands
        /// <summary>
        /// All five commands are created once in the constructor; the setters are private, so the
        /// view only reads them.
        /// </summary>
        public ICommand MessageCommand { get; private set; }
        public ICommand UserCommand { get; private set; }
        public ICommand FunctionCommand { get; private set; }
        public ICommand IndexCommand { get; private set; }
        public ICommand UrlCommand { get; private set; }
        #endregion

        /// <summary>
        /// The three services are stored first because every command, the timer and the "BackPress"
        /// handler built below read them. The start-up request, the tile grid and all subscriptions
        /// are set up once per instance.
        /// </summary>
        public Page_1_1_1_ViewModel(INavigationService navigationService, IPageDialogService pageDialogService, IDependencyService dependencyService)
        {
            NavigationService = navigationService;
            PageDialogService = pageDialogService;
            DependencyService = dependencyService;
            Title = "智選贏家";
            // Request04 runs on the thread pool and is not awaited. The constructor neither waits
            // for it nor uses its result, and any exception stays inside that task.
            Task.Run(async () => { await PRISALIN.Support.ApiCentre.GetInstance().Request04(); });
            // Steps on each appearance: hide loading, record the appIndexMainMenu event, refresh
            // quotes, and start the profile check (an async void, so it runs on without being
            // awaited). The navigation gate is then reopened and the message count fetched last.
            AppearingCommand = new DelegateCommand(async () =>
            {
                await HideLoading();
                DependencyService.Get<IDataFridgeCentre>().HttpDataFridge(DataFridgeEnum.appIndexMainMenu, "");
                UpdateData();
                CheckPersonalInfo();
                IsNavigationAble = true;
                try
                {
                    // Any exception here, including one from a null response or list, is
                    // swallowed, so MsgCount just keeps its old value.
                    var response = await PRISALIN.Support.ApiCentre.GetInstance().Request50();
                    if (response.tabList.Any())
                    {
                        // Adds up count.GetInt() over the tabs; for example, tabs whose counts
                        // give 3 and 2 set MsgCount to 5.
                        MsgCount = response.tabList.Sum(s => s.count.GetInt());
                    }
                }
                catch (Exception) { }
            });

            // Opens the message centre page behind the IsNavigationAble gate.
            MessageCommand = new DelegateCommand(async () =>
            {
                if (IsNavigationAble)
                {
                    IsNavigationAble = false;
                    await NavigationService.NavigateAsync("Page_12_1_0");
                    // The 1500 ms wait starts only after navigation returns, so the gate stays
                    // closed through the transition and for a moment after it.
                    await Task.Delay(1500);
                    IsNavigationAble = true;
                }
            });

            // Opens Page_11_1_1 behind the same gate and timing as MessageCommand.
            UserCommand = new DelegateCommand(async () =>
            {
                if (IsNavigationAble)
                {
                    IsNavigationAble = false;
                    await NavigationService.NavigateAsync("Page_11_1_1");
                    await Task.Delay(1500);
                    IsNavigationAble = true;
                }

            });

            // Same gate pattern, but it passes the current IndexPosition to Page_2_1_1. The grid
            // tile for that page navigates without this parameter.
            IndexCommand = new DelegateCommand(async () =>
            {
                if (IsNavigationAble)
                {
                    IsNavigationAble = false;
                    var p = new NavigationParameters { { "Position", IndexPosition } };
                    await NavigationService.NavigateAsync("Page_2_1_1", p);
                    await Task.Delay(1500);
                    IsNavigationAble = true;
                }

            });

            // Opens the given string in Page_5_1_2 with an empty Title, then records a
            // marqueeClick event carrying that same string once the navigation call returns.
            UrlCommand = new DelegateCommand<string>(async (string obj) =>
            {
                var p = new NavigationParameters() { { "data", obj }, { "Title", "" } };
                await NavigationService.NavigateAsync("Page_5_1_2", p);
                DependencyService.Get<IDataFridgeCentre>().HttpDataFridge(DataFridgeEnum.marqueeClick, obj);
            });

            // Routes a tile tap by testing its page string with Contains, in this order:
            // "Popup_Message", "Page_7_1_1", H5Url, "https", "http", then anything else as a Prism
            // page name. Order matters: every https address also contains "http", so the https
            // test must come first. The trading tile, whose page begins with H5Url, is caught by
            // the third test and goes to ProcessStockOrder(""). Arguments that are not a
            // MainFunctionObject are ignored.
            FunctionCommand = new DelegateCommand<object>(async (object obj) =>
            {
                var functionObj = obj as MainFunctionObject;
                if (functionObj != null)
                {
                    // In the Android special case (device-name check plus energy saver on), the
                    // app link opens directly with no popup. Otherwise a Popup_Message shows the
                    // tile content, and its Confirmed handler opens the app link only when
                    // AppLinkInfo is set.
                    if (functionObj.page.Contains("Popup_Message"))
                    {
                        //Android Special Version
                        if (Device.RuntimePlatform == Device.Android && DeviceInfo.Name.ToUpper().Contains("HTC")
                            && Battery.EnergySaverStatus == EnergySaverStatus.On)
                        {
                            DependencyService.Get<IAppLinker>().AppLinkByUrl(functionObj.AppLinkInfo.LinkSchema, functionObj.AppLinkInfo.PackageID);
                        }
                        //Normal Version
                        else
                        {
                            // The popup is pushed only when MainPage is a NavigationPage;
                            // otherwise the tap does nothing.
                            if (Application.Current.MainPage is NavigationPage currentPage)
                            {
                                var popup = new Popup_Message(functionObj.content);
                                if (functionObj.AppLinkInfo != null)
                                {
                                    popup.Confirmed += (object s, EventArgs e) =>
                                        {
                                            DependencyService.Get<IAppLinker>().AppLinkByUrl(functionObj.AppLinkInfo.LinkSchema, functionObj.AppLinkInfo.PackageID);
                                        };
                                }
                                await currentPage.Navigation.PushPopupAsync(popup);
                            }
                        }
                    }
                    else if (functionObj.page.Contains("Page_7_1_1"))
                    {
                        // The && evaluates Request22 first, so the strategy list is checked only
                        // after it has been refreshed. A successful response with at least one
                        // strategy goes to Page_7_2_1; a failed call or an empty list goes to
                        // Page_7_1_1.
                        if (await Request22() && PRISALIN.Support.DataCentre.GetInstance().OptionStrategyList.Count > 0)
                        {
                            await NavigationService.NavigateAsync("Page_7_2_1");
                        }
                        else
                        {
                            await NavigationService.NavigateAsync("Page_7_1_1");
                        }
                    }
                    else if (functionObj.page.Contains(PRISALIN.Support.ApiCentre.GetInstance().H5Url))
                    {
                        // Returns right after handing off, so none of the later URL branches run
                        // for this tile.
                        ProcessStockOrder("");
                        return;
                    }
                    else if (functionObj.page.Contains("https"))
                    {
                        // With content, the tile first shows a confirmation popup, and confirming
                        // opens Page_WebView only when AppLinkInfo is set; the Android special
                        // case instead opens the address in the system browser. Without content,
                        // the address opens in Page_WebView directly with the tile title.
                        if (!string.IsNullOrEmpty(functionObj.content))
                        {
                            //Android Special Version
                            if (Device.RuntimePlatform == Device.Android && DeviceInfo.Name.ToUpper().Contains("HTC")
                                && Battery.EnergySaverStatus == EnergySaverStatus.On)
                            {
                                Device.OpenUri(new Uri(functionObj.page));
                            }
                            //Normal Version
                            else
                            {
                                if (Application.Current.MainPage is NavigationPage currentPage)
                                {
                                    var popup = new Popup_Message(functionObj.content);
                                    if (functionObj.AppLinkInfo != null)
                                    {
                                        popup.Confirmed += async (object s, EventArgs e) =>
                                            {
                                                var p = new NavigationParameters
                                                    {
                                                        { "title", functionObj.title },
                                                        { "url", functionObj.page }
                                                    };
                                                // The web view receives the tile's title and the
                                                // full page address under the keys "title" and
                                                // "url".
                                                await NavigationService.NavigateAsync("Page_WebView", p);
                                            };
                                    }
                                    await currentPage.Navigation.PushPopupAsync(popup);
                                }
                            }
                        }
                        else
                        {
                            var p = new NavigationParameters
                                    {
                                        { "title", functionObj.title },
                                        { "url", functionObj.page }
                                    };
                            await NavigationService.NavigateAsync("Page_WebView", p);
                            return;
                        }
                    }
                    else if (functionObj.page.Contains("http"))
                    {
                        // Reached only for "http" addresses that are not "https". With empty
                        // content this branch does nothing.
                        if (!string.IsNullOrEmpty(functionObj.content))
                        {
                            if (PRISALIN.Support.DataCentre.GetInstance().LoginInfo.LoginType != LoginTypeEnum.Account
                                && functionObj.page.Contains(PRISALIN.Support.ApiCentre.GetInstance().H5Url))
                            {
                                await PageDialogService.DisplayAlertAsync("", "下單功能為恆達客戶專屬功能，請以恆達客戶帳號登入", "確認");
                                return;
                            }
                            //Android Special Version
                            if (Device.RuntimePlatform == Device.Android && DeviceInfo.Name.ToUpper().Contains("HTC")
                                && Battery.EnergySaverStatus == EnergySaverStatus.On)
                            {
                                Device.OpenUri(new Uri(functionObj.page));
                            }
                            //Normal Version
                            else
                            {
                                if (Application.Current.MainPage is NavigationPage currentPage)
                                {
                                    var popup = new Popup_Message(functionObj.content);
                                    if (functionObj.AppLinkInfo != null)
                                    {
                                        popup.Confirmed += async (object s, EventArgs e) =>
                                            {
                                                var p = new NavigationParameters
                                                    {
                                                        { "title", functionObj.title },
                                                        { "url", functionObj.page }
                                                    };
                                                await NavigationService.NavigateAsync("Page_WebView", p);
                                            };
                                    }
                                    await currentPage.Navigation.PushPopupAsync(popup);
                                }
                            }
                        }
                    }
                    else
                    {
                        // Plain page names fall through to here. Page_13_1_1 needs an Account
                        // login; other login types get an alert and stay put. Any other name, for
                        // example "Page_3_1_1", is passed straight to NavigateAsync.
                        if (functionObj.page.Contains("Page_13_1_1")
                            && PRISALIN.Support.DataCentre.GetInstance().LoginInfo.LoginType != LoginTypeEnum.Account)
                        {
                            await PageDialogService.DisplayAlertAsync("", "策略分類功能為恆達客戶專屬功能，請以恆達客戶帳號登入", "確認");
                            return;
                        }
                        await NavigationService.NavigateAsync(functionObj.page);
                    }
                }
            });

            // Two blocks of tiles whose page strings drive FunctionCommand: the first holds eleven
            // tiles and the second holds two.
            MainFunctionBlocks = new ObservableCollection<MainFunctuinBlock>
            {
                new MainFunctuinBlock
                {
                    // The fifth tile is chosen once, here: a null OpenIDExpiryDate gives the
                    // message-centre tile, scaled 0.9. Any other value gives the account-opening
                    // tile, which goes through the popup-and-app-link path. The trading tile's
                    // address is also built from H5Url at this moment, so later changes to either
                    // value do not alter the grid.
                    MainFunctionObjs = new ObservableCollection<MainFunctionObject>
                    {
                        new MainFunctionObject
                        {
                            title = "台股指數",
                            icon = "menu_0",
                            page = "Page_2_1_1"
                        },
                        new MainFunctionObject
                        {
                            title = "自選股",
                            icon = "menu_1",
                            page = "Page_3_1_1"
                        },
                        new MainFunctionObject
                        {
                            title = "模組選股",
                            icon = "menu_2",
                            page = "Page_4_1_1"
                        },
                        new MainFunctionObject
                        {
                            title = "即時新聞",
                            icon = "menu_3",
                            page = "Page_5_1_1"
                        },
                        PRISALIN.Support.DataCentre.GetInstance().OpenIDExpiryDate == null?new MainFunctionObject
                        {
                            title = "訊息中心",
                            icon = "menu_9",
                            scale = 0.9,
                            page = "Page_12_1_0"
                        }:
                        new MainFunctionObject
                        {
                            title = "我要開戶",
                            icon = "menu_4",
                            page = "Popup_Message",
                            content="您即將前往恆達GO+？",
                            AppLinkInfo = new AppLinkData { AppLinkType = AppLinkData.AppLinkEnum.Miberen }
                        },
                        new MainFunctionObject
                        {
                            title = "策略選股",
                            icon = "menu_5",
                            page = "Page_7_1_1"
                        },
                        new MainFunctionObject
                        {
                            title = "研究報告",
                            icon = "menu_6",
                            page = "Page_8_1_1"
                        },
                        new MainFunctionObject
                        {
                            title = "交易下單",
                            icon = "menu_10",
                            page = $"{PRISALIN.Support.ApiCentre.GetInstance().H5Url}/Login.aspx?source=z2"
                        },
                        new MainFunctionObject
                        {
                            title = "影音專區",
                            icon = "menu_7",
                            page = "Page_9_1_1"
                        },
                        new MainFunctionObject
                        {
                            title = "幸運的今日",
                            icon = "menu_8",
                            page = "Page_10_1_1"
                        },
                        new MainFunctionObject
                        {
                            title = "雲端策略",
                            icon = "menu_11",
                            page = "Page_13_1_1"
                        }
                    }
                },
                new MainFunctuinBlock
                {
                    MainFunctionObjs = new ObservableCollection<MainFunctionObject>
                    {
                        new MainFunctionObject
                        {
                            // Uses the same popup-then-app-link path as the account-opening tile.
                            // The tile after it has an address and no content, so unless that
                            // address contains H5Url, FunctionCommand opens it straight in
                            // Page_WebView.
                            title = "恆達ＧＯ＋",
                            icon = "app_icon_1",
                            page = "Popup_Message",
                            content ="您即將前往恆達ＧＯ＋?",
                            AppLinkInfo = new AppLinkData { AppLinkType = AppLinkData.AppLinkEnum.Miberen }
                        },
                        new MainFunctionObject
                        {
                            title = "開戶送好禮",
                            icon = "app_Temp",
                            page ="https://www.brokerage.example/event/group/2020_marketing/default.asp?utm_source=SMARTSTOCK&utm_medium=luckyday&utm_campaign=0706"
                        }
                    }
                }
            };

            // 初始IndexObjs
            IndexObjs = new ObservableCollection<IndexObject>
            {
                new IndexObject(),
                new IndexObject()
            };

            // Paired with the removal in Destroy. Without that removal the device service would
            // keep calling OnCloudMessage on this instance after the page is gone.
            DependencyService.Get<global::Toolbox.Interface.IDevice>().Notification += OnCloudMessage;

            // Runs every 5 seconds until this view model is destroyed, and the IsCurrentPage and
            // IsBusy checks stop it from refreshing off-screen or twice at once.
            Device.StartTimer(new TimeSpan(0, 0, 5), () =>
            {
                if (IsCurrentPage && !IsBusy) UpdateData();
                // Returning false ends the Device.StartTimer repeats, so after Destroy the timer
                // stops at its next tick, up to 5 seconds later.
                return !Destroyed;
            });

            //註冊回首頁事件
            MessagingCenter.Subscribe<object>(this, "BackPress", async (s) =>
            {
                // Ignored while a prompt is being set up or either service is missing. In the
                // Android special case it only shows the energy-saver alert. Otherwise it asks to
                // confirm logout: confirming clears MemberToken and H5Token, resets
                // OpenIDExpiryDate to DateTime.MinValue, closes popups and navigates to the
                // absolute URI "/NavigationPage/Page_0_1_1", which replaces the stack. Cancelling
                // only closes popups, and all exceptions are swallowed.
                try
                {
                    if (!LogoutProcessing && PageDialogService != null && NavigationService != null)
                    {
                        var naviPage = Application.Current.MainPage as NavigationPage;
                        if (naviPage != null)
                        {
                            //Android Special Version
                            if (Device.RuntimePlatform == Device.Android && DeviceInfo.Name.ToUpper().Contains("HTC")
                                && Battery.EnergySaverStatus == EnergySaverStatus.On)
                            {
                                PageDialogService.DisplayAlertAsync("",
                                    "親愛的用戶您好，目前您的手機正開啟【省電模式】，因此有部分功能無法正常運作，建議請您關閉【省電模式】並重新登入以獲得最佳體驗！", "確認");
                            }
                            else
                            {
                                LogoutProcessing = true;
                                Popup_Message popup = new Popup_Message("確認登出？");
                                popup.Confirmed += async (object sender, EventArgs e) =>
                                {
                                    try
                                    {
                                        // The stored tokens and the expiry date are reset before
                                        // navigating, so the page being opened does not find the
                                        // previous session values.
                                        PRISALIN.Support.Settings.MemberToken = string.Empty;
                                        PRISALIN.Support.Settings.H5Token = string.Empty;
                                        PRISALIN.Support.Settings.OpenIDExpiryDate = DateTime.MinValue;
                                        if (PopupNavigation.Instance.PopupStack.Any())
                                        {
                                            await naviPage.Navigation.PopAllPopupAsync();
                                        }
                                        await NavigationService.NavigateAsync("/NavigationPage/Page_0_1_1");
                                    }
                                    catch (Exception) { }
                                };

                                popup.Cancled += async (object sender, EventArgs e) =>
                                {
                                    try
                                    {
                                        if (PopupNavigation.Instance.PopupStack.Any())
                                        {
                                            await naviPage.Navigation.PopAllPopupAsync();
                                        }
                                    }
                                    catch (Exception) { }
                                };

                                // Any popup already open is closed first, so the logout prompt is
                                // not stacked on top of another popup.
                                if (PopupNavigation.Instance.PopupStack.Any())
                                {
                                    await naviPage.Navigation.PopAllPopupAsync();
                                }

                                await naviPage.Navigation.PushPopupAsync(popup);
                                // The flag stays set for 1000 ms after the push, so back presses
                                // in that second add no prompts. A later press closes the open
                                // prompt and pushes a new one.
                                await Task.Delay(1000);
                                LogoutProcessing = false;
                            }
                        }
                    }
                }
                catch (Exception)
                {

                }
            });
        }
        /// <summary>
        /// Started without await from AppearingCommand. After a successful Request38, if Birthday,
        /// Mobile or Email is empty and ShowInfoEntry is true, it asks for personal data;
        /// confirming or cancelling then runs MainPageGuide. A failed Request38, or complete data,
        /// runs the guide at once. With no NavigationPage, in the Android special case, or when an
        /// exception is swallowed, the guide is not started here.
        /// </summary>
        private async void CheckPersonalInfo()
        {
            try
            {
                if (await Request38())
                {
                    if ((string.IsNullOrEmpty(PRISALIN.Support.DataCentre.GetInstance().LoginInfo.Birthday)
                        || string.IsNullOrEmpty(PRISALIN.Support.DataCentre.GetInstance().LoginInfo.Mobile)
                        || string.IsNullOrEmpty(PRISALIN.Support.DataCentre.GetInstance().LoginInfo.Email))
                        && PRISALIN.Support.DataCentre.GetInstance().LoginInfo.ShowInfoEntry)
                    {
                        // Cleared before the popup is shown so that later appearances do not ask
                        // again. Request38 does not reset this flag, so the prompt appears at most
                        // once until something else sets it back to true.
                        PRISALIN.Support.DataCentre.GetInstance().LoginInfo.ShowInfoEntry = false;
                        var popup = new Popup_PersonalInfo();
                        popup.Confirmed += async (object sender, EventArgs e) =>
                            {
                                // Only non-empty popup fields overwrite LoginInfo; empty ones keep
                                // what Request38 loaded. For example, filling in Mobile alone
                                // sends the new mobile along with the old Birthday, Email and
                                // Gender through Request37.
                                var personalInfo = sender as Popup_PersonalInfo;
                                if (personalInfo != null)
                                {
                                    if (!string.IsNullOrEmpty(personalInfo.Mobile))
                                        PRISALIN.Support.DataCentre.GetInstance().LoginInfo.Mobile = personalInfo.Mobile;
                                    if (!string.IsNullOrEmpty(personalInfo.Birthdat))
                                        PRISALIN.Support.DataCentre.GetInstance().LoginInfo.Birthday = personalInfo.Birthdat;
                                    if (!string.IsNullOrEmpty(personalInfo.Email))
                                        PRISALIN.Support.DataCentre.GetInstance().LoginInfo.Email = personalInfo.Email;
                                    if (!string.IsNullOrEmpty(personalInfo.Gender))
                                        PRISALIN.Support.DataCentre.GetInstance().LoginInfo.Gender = personalInfo.Gender;

                                    await Request37(PRISALIN.Support.DataCentre.GetInstance().LoginInfo);
                                    // The thank-you toast appears whatever Request37 returns,
                                    // because its result is not checked.
                                    DependencyService.Get<global::Toolbox.Interface.IDevice>().ToastMessage("巳收到您的資料，謝謝您!" +
                                        " 有驚喜禮物會推播給您!");
                                }
                                // The guide follows the popup even when the sender is not a
                                // Popup_PersonalInfo.
                                MainPageGuide();
                            };
                        popup.Canceled += (object sender, EventArgs e) => { MainPageGuide(); };

                        //Get CurrentPage                            
                        var naviPage = Application.Current.MainPage as NavigationPage;
                        if (naviPage != null)
                        {
                            //Android Special Version
                            if (Device.RuntimePlatform == Device.Android && DeviceInfo.Name.ToUpper().Contains("HTC")
                                && Battery.EnergySaverStatus == EnergySaverStatus.On)
                            {
                                // Only the energy-saver alert is shown here; neither the popup nor
                                // the guide follows.
                                PageDialogService.DisplayAlertAsync("",
                                    "親愛的用戶您好，目前您的手機正開啟【省電模式】，因此有部分功能無法正常運作，建議請您關閉【省電模式】並重新登入以獲得最佳體驗！", "確認");
                            }
                            else
                            {
                                await naviPage.Navigation.PushPopupAsync(popup);
                            }
                        }
                    }
                    else
                    {
                        // With nothing to ask, the guide follows at once.
                        MainPageGuide();
                    }
                }
                else
                {
                    MainPageGuide();
                }
            }
            catch (Exception)
            {

            }
        }
        /// <summary>
        /// Waits 300 ms, then shows the two-step guide at most once: Guide_MainPage_1 is set before
        /// the push, so later calls skip it. In the Android special case it returns without setting
        /// the flag, so a later call tries again.
        /// </summary>
        public async void MainPageGuide()
        {
            try
            {
                await Task.Delay(300);
                if (!PRISALIN.Support.Settings.Guide_MainPage_1)
                {
                    var naviPage = Application.Current.MainPage as NavigationPage;
                    if (naviPage != null)
                    {
                        //Android Special Version
                        if (Device.RuntimePlatform == Device.Android && DeviceInfo.Name.ToUpper().Contains("HTC")
                            && Battery.EnergySaverStatus == EnergySaverStatus.On)
                        {
                            return;
                        }
                        else
                        {
                            PRISALIN.Support.Settings.Guide_MainPage_1 = true;
                            // The two entries are the guide steps, passed in the order in which
                            // they appear in the initializer.
                            var guide = new Popup_Guide { GuideDetail = { "guide_1_0", "guide_1_1" } };
                            await naviPage.Navigation.PushPopupAsync(guide);
                        }
                    }
                }
            }
            catch (Exception)
            {

            }
        }
        /// <summary>
        /// Called by both the timer and AppearingCommand. It does nothing unless the view model is
        /// current and the navigation page is showing Page_1_1_1. The index cache is refetched when
        /// it is empty or when CheckDelayTime(5) reports true. Result "0" replaces the cache and
        /// both quotes; result "912" shows the server message, clears the session and returns to
        /// Page_0_1_1. Any other result keeps the old data.
        /// </summary>
        public async void UpdateData()
        {
            try
            {
                if (!IsCurrentPage) return;
                var naviPage = Application.Current.MainPage as NavigationPage;
                if (naviPage == null || !(naviPage.CurrentPage is Page_1_1_1)) return;

                if (PRISALIN.Support.DataCentre.GetInstance().IndexData == null || PRISALIN.Support.DataCentre.GetInstance().IndexData.CheckDelayTime(5))
                {
                    //Update
                    this.IsBusy = true;
                    // Both quote entries are fetched in one call and then split by ID below.
                    var result = await PRISALIN.Support.ApiCentre.GetInstance().Request33("TSE,1;OTC,1");
                    this.IsBusy = false;
                    if (result.result == "0")
                    {
                        // The result is stored in the shared DataCentre cache before the quotes
                        // are read back from it.
                        PRISALIN.Support.DataCentre.GetInstance().IndexData = result;
                        TSEData = PRISALIN.Support.DataCentre.GetInstance().IndexData.dataList.FirstOrDefault(f => f.ID == "TSE");
                        OTCData = PRISALIN.Support.DataCentre.GetInstance().IndexData.dataList.FirstOrDefault(f => f.ID == "OTC");
                    }
                    else
                    {
                        if (result.result == "912")
                        {
                            try
                            {
                                DependencyService.Get<global::Toolbox.Interface.IDevice>().ToastMessage(result.message);
                                // Same session reset as a confirmed logout, but it runs without
                                // asking the user.
                                PRISALIN.Support.Settings.MemberToken = string.Empty;
                                PRISALIN.Support.Settings.H5Token = string.Empty;
                                PRISALIN.Support.Settings.OpenIDExpiryDate = DateTime.MinValue;
                                var naviPage2 = Application.Current.MainPage as NavigationPage;
                                if (naviPage2 != null && PopupNavigation.Instance.PopupStack.Any())
                                {
                                    await naviPage2.Navigation.PopAllPopupAsync();
                                }
                                await NavigationService.NavigateAsync("/NavigationPage/Page_0_1_1");
                            }
                            catch (Exception) { }
                        }
                    }
                }
            }
            catch (Exception)
            {
                // Clearing IsBusy here matters: if a failed request left it set, the timer's
                // !IsBusy check would block every later refresh.
                this.IsBusy = false;
            }
        }
        #region RestApi
        /// <summary>
        /// Only a response that passes VerifyResponse replaces OptionStrategyList and returns true;
        /// otherwise the old list stays.
        /// </summary>
        private async Task<bool> Request22()
        {
            var response = await PRISALIN.Support.ApiCentre.GetInstance().Request22();
            if (await VerifyResponse(response, true))
            {
                PRISALIN.Support.DataCentre.GetInstance().OptionStrategyList = response.dataList;
                return true;
            }
            return false;
        }
        /// <summary>
        /// Sends Image, Email, Mobile, Birthday and Gender from the given LoginInfo. On success it
        /// records a profileSetting event.
        /// </summary>
        private async Task<bool> Request37(LoginInfoObject loginInfo)
        {
            var response = await PRISALIN.Support.ApiCentre.GetInstance().Request37(
                loginInfo.Image, loginInfo.Email, loginInfo.Mobile, loginInfo.Birthday, loginInfo.Gender);
            if (await VerifyResponse(response, true))
            {
                DependencyService.Get<IDataFridgeCentre>().HttpDataFridge(DataFridgeEnum.profileSetting, "");
                return true;
            }
            return false;
        }

        /// <summary>
        /// On success, seven profile fields from the response overwrite LoginInfo, empty values
        /// included. That is why CheckPersonalInfo can then see the server's gaps.
        /// </summary>
        public async Task<bool> Request38()
        {
            var response = await PRISALIN.Support.ApiCentre.GetInstance().Request38("");
            if (await VerifyResponse(response, true))
            {
                PRISALIN.Support.DataCentre.GetInstance().LoginInfo.Name = response.name;
                PRISALIN.Support.DataCentre.GetInstance().LoginInfo.Image = response.image;
                PRISALIN.Support.DataCentre.GetInstance().LoginInfo.ImageDataType = response.imageDataType;
                PRISALIN.Support.DataCentre.GetInstance().LoginInfo.Birthday = response.birthday;
                PRISALIN.Support.DataCentre.GetInstance().LoginInfo.Mobile = response.mobile;
                PRISALIN.Support.DataCentre.GetInstance().LoginInfo.Email = response.email;
                PRISALIN.Support.DataCentre.GetInstance().LoginInfo.Gender = response.gender;
                return true;
            }
            return false;
        }
        #endregion

        /// <summary>
        /// The page has left the navigation (a logout replaces it): push messages and the back key
        /// no longer reach this view model, and its refresh timer stops.
        /// </summary>
        public void Destroy()
        {
            Destroyed = true;
            DependencyService.Get<global::Toolbox.Interface.IDevice>().Notification -= OnCloudMessage;
            MessagingCenter.Unsubscribe<object>(this, "BackPress");
        }

        /// <summary>
        /// When both title and body are non-empty, a 3-second toast at the top shows "[title]" and
        /// the body, and its action button routes to the message. Otherwise it routes at once.
        /// Routing uses data.type.GetLeft(1): "L" or "G" opens Page_12_1_2 and "M" or "C" opens
        /// Page_12_1_1, with that letter as CategoryID and the whole type as ItemID. For example,
        /// if GetLeft(1) gives "M", the full type goes as ItemID to Page_12_1_1. Any other letter
        /// does nothing.
        /// </summary>
        private void OnCloudMessage(object s, FCMCloudMessage data)
        {
            if (!string.IsNullOrEmpty(data.title) && !string.IsNullOrEmpty(data.body))
            {
                // The Xamarin.Forms colors are cast explicitly to System.Drawing.Color because the
                // toast configuration takes that type.
                Acr.UserDialogs.UserDialogs.Instance.Toast(new Acr.UserDialogs.ToastConfig($"[{data.title}]\n{data.body}")
                    .SetBackgroundColor((System.Drawing.Color)Color.FromHex("#e6ffaa23"))
                    .SetMessageTextColor((System.Drawing.Color)Color.White)
                    .SetDuration(TimeSpan.FromSeconds(3))
                    .SetPosition(Acr.UserDialogs.ToastPosition.Top)
                    .SetIcon("icon_alert")
                    .SetAction(x => x
                        .SetText("查看訊息")
                        .SetTextColor((System.Drawing.Color)Color.White)
                        .SetAction(() =>
                        {
                            // The routing runs only when the toast action is tapped; a toast that
                            // simply times out does nothing.
                            switch (data.type.GetLeft(1))
                            {
                                case "L":
                                case "G":
                                    {
                                        var parameters = new NavigationParameters();
                                        parameters.Add("CategoryID", data.type.GetLeft(1));
                                        parameters.Add("ItemID", data.type);
                                        parameters.Add("Title", "訊息中心");
                                        NavigationService.NavigateAsync("Page_12_1_2", parameters);
                                    }
                                    break;
                                case "M":
                                case "C":
                                    {
                                        var parameters = new NavigationParameters();
                                        parameters.Add("CategoryID", data.type.GetLeft(1));
                                        parameters.Add("ItemID", data.type);
                                        parameters.Add("Title", "訊息中心");
                                        NavigationService.NavigateAsync("Page_12_1_1", parameters);
                                    }
                                    break;
                                default: break;
                            }
                        })));


            }
            else
            {
                // Same letter table as the toast action, applied right away because there is no
                // text to show.
                switch (data.type.GetLeft(1))
                {
                    case "L":
                    case "G":
                        {
                            var parameters = new NavigationParameters();
                            parameters.Add("CategoryID", data.type.GetLeft(1));
                            parameters.Add("ItemID", data.type);
                            parameters.Add("Title", "訊息中心");
                            NavigationService.NavigateAsync("Page_12_1_2", parameters);
                        }
                        break;
                    case "M":
                    case "C":
                        {
                            var parameters = new NavigationParameters();
                            parameters.Add("CategoryID", data.type.GetLeft(1));
                            parameters.Add("ItemID", data.type);
                            parameters.Add("Title", "訊息中心");
                            NavigationService.NavigateAsync("Page_12_1_1", parameters);
                        }
                        break;
                    default: break;
                }
            }
        }
    }
}
