/*
 * Shared base for the app's page view models. It holds the navigation, dialog and dependency
 * services, which each derived constructor must assign, along with bindable layout state and
 * commands for going back, navigating by name and opening an external app. The dialog helpers show
 * a popup when the main page is a NavigationPage and otherwise fall back to PageDialogService.
 * VerifyResponse turns a non-"0" API result code into one of those dialogs. ProcessStockOrder
 * chains these pieces: it guards with IsH5Busy, shows the loading overlay, calls Request69 and on
 * success navigates to Page_WebView, whose view model hides the overlay again.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using PelbeNia.Models;
using PelbeNia.Toolbox.Interface;
using PelbeNia.Views;
using FFImageLoading.Forms;
using PRISALIN.Models;
using PRISALIN.Support;
using Newtonsoft.Json;
using Prism.Commands;
using Prism.Mvvm;
using Prism.Navigation;
using Prism.Services;
using Rg.Plugins.Popup.Extensions;
using Rg.Plugins.Popup.Pages;
using Utility.Support;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace PelbeNia.ViewModels
{
    /// <summary>
    /// Keeps every member through the Xamarin linker, because bindings and Prism reach these
    /// members by reflection.
    /// </summary>
    [Preserve(AllMembers = true)]
    public class Page_Base_ViewModel : BindableBase
    {
        #region  ==================== Protected Properties ====================

        /// <summary>
        /// Never assigned in this class; derived constructors set all three, and most commands and
        /// helpers below use them without a null check.
        /// </summary>
        protected INavigationService NavigationService { get; set; }
        protected IPageDialogService PageDialogService { get; set; }

        protected IDependencyService DependencyService { get; set; }

        #endregion

        #region  ==================== Commands ====================

        // 出現
        public ICommand AppearingCommand { get; protected set; }

        // 消失
        public ICommand DisappearingCommand { get; protected set; }

        // 返回
        public ICommand BackCommand { get; protected set; }

        // 導向頁面
        public ICommand NavigateCommand { get; protected set; }
        //群益GO+
        public ICommand GOPlusCommand { get; protected set; }
        #endregion

        #region  ==================== Public Properties ====================

        private string _title;
        /// <summary>
        /// 標題
        /// </summary>
        public string Title
        {
            get => _title;
            set => SetProperty(ref _title, value);
        }

        private bool _isReady;
        /// <summary>
        /// 頁面是否已進入
        /// </summary>
        public bool IsReady
        {
            get => _isReady;
            set => SetProperty(ref _isReady, value);
        }

        private bool _isBackAble = true;
        /// <summary>
        /// 是否可返回
        /// </summary>
        public bool IsBackAble
        {
            get => _isBackAble;
            set => SetProperty(ref _isBackAble, value);
        }

        /// <summary>
        /// 是否為當前頁面
        /// </summary>
        public bool IsCurrentPage { get; set; } = false;

        /// <summary>
        /// 正忙 (API專用)
        /// </summary>
        public bool IsBusy { get; set; } = false;

        /// <summary>
        /// 正忙 (按下標籤專用)
        /// </summary>
        public bool IsH5Busy { get; set; } = false;

        /// <summary>
        /// 是否有初始化
        /// </summary>
        public bool Loaded { get; protected set; } = false;

        /// <summary>
        /// 是否首次使用
        /// </summary>
        public bool IsNewFeature
        {
            // Read live from the DataCentre singleton on every get, and this class raises no
            // change notification for it, so a binding is not refreshed from here when the stored
            // value changes.
            get => DataCentre.GetInstance().IsNewFeature;
        }

        private double _borderRadius;
        /// <summary>
        /// 外框圓角
        /// </summary>
        public double BorderRadius
        {
            get => _borderRadius;
            set => SetProperty(ref _borderRadius, value);
        }

        private double _rowHeight;
        /// <summary>
        /// 列高
        /// </summary>
        public double RowHeight
        {
            get => _rowHeight;
            set => SetProperty(ref _rowHeight, value);
        }

        /// <summary>
        /// BasicSpace and BasicFont also forward to DataCentre on each read, with no change
        /// notification.
        /// </summary>
        public double BasicSpace
        {
            get => DataCentre.GetInstance().BasicSpaceExtent;
        }

        public double BasicFont
        {
            get => DataCentre.GetInstance().BasicFontExtent;
        }

        /// <summary>
        /// 是否openID已過期
        /// </summary>
        public bool IsOpenIDExpire
        {
            get => DataCentre.GetInstance().OpenIDexpired;
        }
        #endregion

        public Page_Base_ViewModel()
        {
            // Both commands do nothing at this level; the protected setters let a derived view
            // model assign its own.
            AppearingCommand = new DelegateCommand(() =>
            {
            });

            DisappearingCommand = new DelegateCommand(() =>
            {
            });

            BackCommand = new DelegateCommand(async () =>
            {
                await GoBack();
            });

            // A null or empty page name is ignored; any other string is passed unchanged to
            // NavigateAsync.
            NavigateCommand = new DelegateCommand<string>(async (obj) =>
            {
                if (string.IsNullOrEmpty(obj))
                    return;

                await NavigationService.NavigateAsync(obj);
            });

            // The string parameter is never read. When the power-saving device check matches, the
            // external app is linked at once; otherwise a confirmation popup is pushed and the
            // link runs only from its Confirmed handler. Every exception is swallowed, so a
            // failure leaves the user on the current page with no message.
            GOPlusCommand = new DelegateCommand<string>(async (obj) =>
            {
                 try
                 {
                    // Same three-part test as ShowMessageDialog and OpenVideo: Android, a device
                    // name that contains the fixed text once upper-cased, and energy saver
                    // switched on.
                    if (Device.RuntimePlatform.Equals("Android") && Xamarin.Essentials.DeviceInfo.Name.ToUpper().Contains("HTC") && Xamarin.Essentials.Battery.EnergySaverStatus == Xamarin.Essentials.EnergySaverStatus.On)
                    {
                        var appLinker = DependencyService.Get<IAppLinker>();
                        // Device.OnPlatform picks its first argument on iOS, the second on Android
                        // and the third elsewhere, which gives the scheme and store identifier
                        // handed to IAppLinker.
                        appLinker.AppLinkByUrl(Device.OnPlatform("iMobileWizard://", "imobilewizard://",""), Device.OnPlatform("1069752783", "com.capital.capitalmobiwizard", ""), "");
                        return;
                    }

                    NavigationPage naviPage = Application.Current.MainPage as NavigationPage;
                    // If the main page is not a NavigationPage or the dependency service is
                    // missing, nothing is shown.
                    if (naviPage != null && DependencyService != null)
                    {
                        var msg = new Popup_Message($"您即將前往群益ＧＯ＋?");
                        msg.Confirmed += (s, e) =>
                        {
                            var appLinker = DependencyService.Get<IAppLinker>();
                            appLinker.AppLinkByUrl(Device.OnPlatform("iMobileWizard://", "imobilewizard://",""), Device.OnPlatform("1069752783", "com.capital.capitalmobiwizard", ""), "");
                        };
                        await naviPage.Navigation.PushPopupAsync(msg);
                    }
                }
                catch (Exception ex)
                {
                }
            });
        }

        /// <summary>
        /// Returns Transparent both when the key is absent and when the stored value is not a
        /// Color, because the failed cast is caught.
        /// </summary>
        public Color GetStaticResourceColor(string key)
        {
            try
            {
                if (Application.Current.Resources.ContainsKey(key))
                {
                    return (Color)(Application.Current.Resources[key]);
                }
                return Color.Transparent;
            }
            catch (Exception ex)
            {
                return Color.Transparent;
            }
        }

        #region  ==================== Display Alert ====================

        /// <summary>
        /// Title and button text come from the Alert_Empty_Title and Alert_Click application
        /// resources; DisplayError differs only in using Alert_Error as the title.
        /// </summary>
        public async Task DisplayAlert(string errorMessage)
        {
            await PageDialogService.DisplayAlertAsync(Application.Current.Resources["Alert_Empty_Title"].ToString(),
                                                      errorMessage,
                                                      Application.Current.Resources["Alert_Click"].ToString());
        }

        public async Task DisplayError(string errorMessage)
        {
            await PageDialogService.DisplayAlertAsync(Application.Current.Resources["Alert_Error"].ToString(),
                                                      errorMessage,
                                                      Application.Current.Resources["Alert_Click"].ToString());
        }
        #endregion

        /// <summary>
        /// Returns the piece after the first '-' and before any second one, so "a-b-c" gives "b".
        /// Null or empty input gives null, and non-empty input without '-' throws on index [1].
        /// </summary>
        public string GetRealSipAccount(string sipAccount)
        {
            if (!string.IsNullOrEmpty(sipAccount))
                return sipAccount.Split('-')[1];
            else
                return null;
        }

        /// <summary>
        /// 取得頁面名稱
        /// </summary>
        /// <returns></returns>
        protected string GetViewName()
        {
            // Removes every "_ViewModel" from the runtime type name, so a subclass named
            // Page_Home_ViewModel yields "Page_Home" rather than the base class name.
            return GetType().Name.Replace("_ViewModel", "");
        }

        /// <summary>
        /// 返回上層
        /// </summary>
        /// <returns></returns>
        protected async Task GoBack()
        {
            await NavigationService.GoBackAsync();
        }

        /// <summary>
        /// 顯示訊息視窗
        /// </summary>
        /// <param name="message">訊息</param>
        /// <returns></returns>
        protected async Task ShowMessageDialog(string message)
        {
            NavigationPage naviPage = Application.Current.MainPage as NavigationPage;
            if (naviPage != null)
            {
                // On the matched power-saving device, a fixed notice replaces the requested
                // message and the method returns.
                if (Device.RuntimePlatform.Equals("Android") && Xamarin.Essentials.DeviceInfo.Name.ToUpper().Contains("HTC") && Xamarin.Essentials.Battery.EnergySaverStatus == Xamarin.Essentials.EnergySaverStatus.On)
                {
                    PageDialogService.DisplayAlertAsync("", "親愛的用戶您好，目前您的手機正開啟【省電模式】，因此有部分功能無法正常運作，建議請您關閉【省電模式】並重新登入以獲得最佳體驗！", "確認");
                    return;
                }

                var msg = new Popup_Message(message);
                await naviPage.Navigation.PushPopupAsync(msg);
            }
            else
            {
                // Without a NavigationPage at the root, the message falls back to a native alert
                // whose title and button come from Message.Verify_Hint and Message.Verify_Confirm.
                var messageCenter = MessageCentre.GetInstance();
                await PageDialogService.DisplayAlertAsync(messageCenter.Get(Message.Verify_Hint),
                                                          message,
                                                          messageCenter.Get(Message.Verify_Confirm));
            }
        }

        /// <summary>
        /// 下單&漲跌停
        /// </summary>
        /// <param name="stockID"></param>
        public async void ProcessStockOrder(string stockID = "")
        {
            // Re-entry guard: a second tap while a request is running returns at once. Every later
            // exit, including the early returns inside try, passes through finally, which clears
            // IsH5Busy.
            if (!IsH5Busy)
                IsH5Busy = true;
            else
                return;
            try
            {
                try
                {
                    // Only LoginTypeEnum.Account logins may place orders. Other login types and a
                    // missing H5Token each get a fixed alert and stop before the loading overlay
                    // appears.
                    if (DataCentre.GetInstance().LoginInfo.LoginType != LoginTypeEnum.Account)
                    {
                        await PageDialogService.DisplayAlertAsync("", "下單功能為群益客戶專屬功能，請以群益客戶帳號登入", "確認");
                        return;
                    }

                    if (string.IsNullOrEmpty(Settings.H5Token))
                    {
                        await PageDialogService.DisplayAlertAsync("", "請重新以群益客戶帳號登入來進行下單操作", "確認");
                        return;
                    }

                    await ShowLoading();

                    // Request69 exchanges the stored H5Token for the idno and h5Token used in the
                    // page address. Any result other than "0" goes through VerifyResponse, which
                    // shows the matching message.
                    IC_O_69R rsp69r = await ApiCentre.GetInstance().Request69(Settings.H5Token);
                    if (rsp69r.result == "0")
                    {
                        if (NavigationService != null)
                        {
                            NavigationParameters param = new NavigationParameters();

                            // The StockID pair is added only when a stock ID is given; for
                            // example, "1234" appends "&StockID=1234" after the UserID pair, while
                            // the default empty string adds nothing.
                            string sid = string.IsNullOrEmpty(stockID) ? "" : "&StockID=" + stockID;

                            param.Add("title", "交易下單");
                            param.Add("url", ApiCentre.GetInstance().H5Url + "?IdNo=" + rsp69r.idno + "&Source=z2&ToKen=" + rsp69r.h5Token + "&UserID=" + DataCentre.GetInstance().Device.Identifier + sid);
                            // Page_WebView_ViewModel hides the overlay when it is reached, and
                            // HideLoading in finally runs again once navigation completes.
                            await NavigationService.NavigateAsync("Page_WebView", param);
                        }
                        else
                        {
                            DataCentre.GetInstance().ToastMessage("Error:NavigationService服務注入失敗");
                            await HideLoading();
                        }
                    }
                    else
                    {
                        await VerifyResponse(rsp69r);
                        await HideLoading();
                    }
                }
                catch (Exception ex)
                {
                    await HideLoading();
                }
            }
            finally
            {
                IsH5Busy = false;
                await HideLoading();
            }
        }

        /// <summary>
        /// 直播視窗
        /// </summary>
        /// <param name="title"></param>
        /// <param name="url"></param>
        public async Task OpenVideo(string title, WebViewSource url)
        {
            // Same power-saving check as ShowMessageDialog; when it matches, no video popup is
            // opened.
            if (Device.RuntimePlatform.Equals("Android") && Xamarin.Essentials.DeviceInfo.Name.ToUpper().Contains("HTC") && Xamarin.Essentials.Battery.EnergySaverStatus == Xamarin.Essentials.EnergySaverStatus.On)
            {
                PageDialogService.DisplayAlertAsync("", "親愛的用戶您好，目前您的手機正開啟【省電模式】，因此有部分功能無法正常運作，建議請您關閉【省電模式】並重新登入以獲得最佳體驗！", "確認");
                return;
            }

            // The address reaches the popup through SetUrl on a new Page_WebVideo instance. The
            // popup is pushed only when the main page is a NavigationPage; otherwise the method
            // ends without showing anything.
            Page_WebVideo view = new Page_WebVideo();
            NavigationParameters param = new NavigationParameters();
            param.Add("title", title);
            param.Add("url", url);
            view.SetUrl(url);

            NavigationPage naviPage = Application.Current.MainPage as NavigationPage;


            if (naviPage != null)
                await naviPage.Navigation.PushPopupAsync(view);
        }

        /// <summary>
        /// 顯示訊息視窗
        /// </summary>
        /// <param name="message">訊息</param>
        /// <returns></returns>
        protected async Task ShowMessageDialog(Message message)
        {
            // Resolves the Message key to text through MessageCentre and reuses the string
            // overload, so the popup, the fallback alert and the power-saving rule all apply.
            var messageCenter = MessageCentre.GetInstance();
            await ShowMessageDialog(messageCenter.Get(message));
        }

        /// <summary>
        /// 顯示訊息視窗
        /// </summary>
        /// <param name="title">標題</param>
        /// <param name="message">訊息</param>
        /// <returns></returns>
        protected async Task<bool> ShowAcceptCancelDialog(string title, string message)
        {
            var messageCenter = MessageCentre.GetInstance();
            // Returns true when the TabBar_Confirmed button is pressed and false for the
            // TabBar_Cancelled button.
            return await PageDialogService.DisplayAlertAsync(title, message,
                                                      messageCenter.Get(Message.TabBar_Confirmed),
                                                      messageCenter.Get(Message.TabBar_Cancelled));
        }

        /// <summary>
        /// 顯示訊息視窗
        /// </summary>
        /// <param name="title">標題</param>
        /// <param name="message">訊息</param>
        /// <returns></returns>
        protected async Task<bool> ShowAcceptCancelDialog(Message title, Message message)
        {
            var messageCenter = MessageCentre.GetInstance();
            return await ShowAcceptCancelDialog(messageCenter.Get(title), messageCenter.Get(message));
        }

        /// <summary>
        /// 顯示選項視窗
        /// </summary>
        /// <param name="title">標題</param>
        /// <param name="options">選項</param>
        /// <returns></returns>
        protected async Task<string> ShowOptionDialog(string title, string[] options)
        {
            var messageCenter = MessageCentre.GetInstance();
            // No destructive button is passed (null), and the result is the text of the button the
            // user pressed.
            return await PageDialogService.DisplayActionSheetAsync(title,
                                                                   messageCenter.Get(Message.TabBar_Cancelled),
                                                                   null,
                                                                   options);
        }

        /// <summary>
        /// 顯示選項視窗
        /// </summary>
        /// <param name="title">標題</param>
        /// <param name="options">選項</param>
        /// <returns></returns>
        protected async Task<string> ShowOptionDialog(Message title, string[] options)
        {
            var messageCenter = MessageCentre.GetInstance();
            // Same as the string overload, except that the title is looked up from MessageCentre.
            return await PageDialogService.DisplayActionSheetAsync(messageCenter.Get(title),
                                                                   messageCenter.Get(Message.TabBar_Cancelled),
                                                                   null,
                                                                   options);
        }

        /// <summary>
        /// 驗證回傳狀態
        /// </summary>
        /// <param name="response">回應</param>
        /// <param name="toast">是否顯示訊息</param>
        /// <returns></returns>
        public async Task<bool> VerifyResponse<T>(T response, bool toast = true) where T : ResponseBase
        {
            // A result of "0" passes without touching the overlay. Any other result hides the
            // loading overlay first; with toast false the method then returns false, even for an
            // empty result.
            if ("0" == response.result)
                return true;

            await HideLoading();

            if (toast)
            {
                // Known codes queue a MessageCentre dialog on the main thread without waiting for
                // it, so the method returns false before the dialog appears; for example, "902"
                // shows Message.Error_VerificationFail. An empty result counts as success and
                // returns true, and "911" shows the server's own response.message text.
                switch (response.result)
                {
                    case ("") ://訊息為空
                        return true;

                    case ("1")://输入账号密码错误
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            await ShowMessageDialog(Message.Error_LacakPermissions);
                        });
                        break;

                    case ("901")://参数错误
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            await ShowMessageDialog(Message.Error_ParameterError);
                        });
                        break;

                    case ("902")://验证码错误
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            await ShowMessageDialog(Message.Error_VerificationFail);
                        });
                        break;

                    case ("903")://验证码送出失败
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            await ShowMessageDialog(Message.Error_SendVerificationFail);
                        });
                        break;

                    case ("911")://其他错误提示讯息，请自行提醒请投资人与客服联系
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            await ShowMessageDialog(response.message);
                        });
                        break;

                    case "-2"://此功能无法使用
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            await ShowMessageDialog(Message.Error_Network);
                        });
                        break;

                    case "-3"://伺服器發生錯誤請稍後重試
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            await ShowMessageDialog(Message.Error_ServerBusy);
                        });
                        break;

                    case "-4"://服务器维护中，请稍后重试
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            await ShowMessageDialog(Message.Error_ServerMaintenance);
                        });
                        break;

                    case "-5"://请检查输入的内容是否有误或重新登入
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            await ShowMessageDialog(Message.Error_CheckInputContent);
                        });
                        break;

                    case "-6"://访客禁止提交指令
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            await ShowMessageDialog(Message.Error_VisitorProhibited);
                        });
                        break;

                    default:
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                        });
                        break;
                }
            }
            return false;
        }

        /// <summary>
        /// 是否已進入
        /// </summary>
        /// <returns></returns>
        protected bool CheckReady()
        {
            // Reads IsReady, which this class never sets; only derived view models change it.
            return IsReady;
        }

        /// <summary>
        /// 顯示讀取畫面
        /// </summary>
        /// <returns></returns>
        public async Task<bool> ShowLoading()
        {
            // Runs synchronously despite the async signature and always returns true. Any
            // exception from DataCentre is swallowed, so callers cannot tell whether the overlay
            // appeared.
            try
            {
                DataCentre dc = DataCentre.GetInstance();
                dc.ShowLoading();
            }
            catch (Exception ex)
            {
            }
            return true;
        }

        /// <summary>
        /// 隱藏讀取畫面
        /// </summary>
        /// <returns></returns>
        public async Task<bool> HideLoading()
        {
            // Called several times on some paths, such as ProcessStockOrder's error branches
            // followed by its finally block. Like ShowLoading, it swallows exceptions and always
            // returns true.
            try
            {
                DataCentre dc = DataCentre.GetInstance();
                dc.HideLoading();
            }
            catch (Exception ex)
            {
            }
            return true;
        }
    }
}
