/*
 * Drives the account and password login page. AppearingCommand restores the keep-login choice and,
 * when a remembered account is stored, fills Account with a masked copy. LoginCommand checks the
 * inputs, swaps that masked copy back for the stored account, and then takes one of two paths
 * chosen by IsBinding, which OnNavigatedTo sets from navigation parameters. On the normal path,
 * Request02 calls the login API, stores the tokens in Settings and DataCentre, and navigates to
 * the disclaimer or main page. In binding mode, the API is called directly and the member token is
 * handed back to the previous page.
 */
using PelbeNia.Models;
using PelbeNia.Support;
using PelbeNia.Toolbox.Interface;
using Prism.Commands;
using Prism.Navigation;
using Prism.Services;
using Rg.Plugins.Popup.Extensions;
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Utility.Toolbox.Extensions;
using Xamarin.Forms;
using Xamarin.Essentials;
using PelbeNia.Views;
using PRISALIN.Support;

namespace PelbeNia.ViewModels
{
    /// <summary> 登入 </summary>
    public class Page_0_1_2_ViewModel : Page_Base_ViewModel, INavigatedAware
    {
        /// <summary> 綁定H5(DCore) => iOS、Android使用 </summary>
        public bool IsBinding { get; set; }

        /// <summary> 保持登入 </summary>
        private bool _IsKeepUser = true;
        /// <summary> 保持登入 </summary>
        public bool IsKeepUser
        {
            get { return _IsKeepUser; }
            // Every change is written straight through to Settings, so toggling persists even if
            // no login follows; AppearingCommand reads it back from there.
            set { SetProperty(ref _IsKeepUser, value); Settings.IsKeepUser = value; }
        }

        /// <summary> 帳號 </summary>
        private string _account = "";
        /// <summary> 帳號 自動前置英數轉大寫 => _account可存入設定 </summary>
        public string Account { get { return _account.ToUpper(); } set { SetProperty(ref _account, value.ToUpper()); } }

        /// <summary> 密碼 </summary>
        private string _password = "";
        /// <summary> 密碼 </summary>
        public string Password { get { return _password; } set { SetProperty(ref _password, value); } }


        /// <summary> 保持登入 </summary>
        public ICommand KeepUserCommand { get; private set; }
        /// <summary> 登入 </summary>
        public ICommand LoginCommand { get; private set; }

        public Page_0_1_2_ViewModel(INavigationService navigationService, IPageDialogService pageDialogService, IDependencyService dependencyService)
        {
            NavigationService = navigationService;
            PageDialogService = pageDialogService;
            DependencyService = dependencyService;

            #region [ 畫面出現 ]
            AppearingCommand = new DelegateCommand(async () =>
            {
                // Reassigning runs the setter, which writes the same value back to
                // Settings.IsKeepUser.
                IsKeepUser = Settings.IsKeepUser;

                // Settings.Account holds the account encoded by GetLocalDataEncode in Request02,
                // and it is only replaced there while IsKeepUser is on.
                var account = Settings.Account.GetLocalDataDecode();
                if (!account.IsNullOrEmpty() && IsKeepUser)
                {
                    // Shows all but the last four characters followed by four asterisks, e.g. a
                    // stored A123456789 appears as A12345****; the Account setter upper-cases the
                    // result.
                    Account = account.Substring(0, account.Length - 4) + "****";
                }
            });
            #endregion

            #region [ 保持登入 ]
            KeepUserCommand = new DelegateCommand(async () =>
            {
                // Each tap flips the flag, and the setter persists the new value to Settings.
                IsKeepUser = !IsKeepUser;
            });
            #endregion

            #region [ 登入 ]
            LoginCommand = new DelegateCommand(async () =>
            {
                // The checks run in this order so that when both fields are empty the user gets
                // one combined message rather than only the account prompt.
                if (Account.IsNullOrEmpty() && Password.IsNullOrEmpty())
                {
                    await ShowMessageDialog("請輸入您的身分證字號及密碼");
                }
                else if (Account.IsNullOrEmpty())
                {
                    await ShowMessageDialog("請輸入您的身分證字號");
                }
                else if (Password.IsNullOrEmpty())
                {
                    await ShowMessageDialog("請輸入您的密碼");
                }
                else
                {
                    var idno = Account;
                    // A value ending in four asterisks may be the masked copy from
                    // AppearingCommand. The mask is rebuilt from the stored account in the same
                    // way, and the real stored account is sent only on an exact match. Otherwise
                    // the typed text is sent as is, e.g. A12345**** maps back to A123456789 only
                    // while that account is stored.
                    if (Account.EndsWith("****"))
                    {
                        var localAccount = Settings.Account.GetLocalDataDecode();
                        var sAccount = localAccount.Substring(0, localAccount.Length - 4) + "****";
                        if (idno == sAccount)
                        {
                            idno = localAccount;
                        }
                    }

                    // IsBinding stays false unless OnNavigatedTo received a bool under the key
                    // IsBinding.
                    if (!IsBinding)
                    {
                        if (await Request02(idno, Password))
                        {
                            // Request02 already cleared this expiry date on success; it is cleared
                            // again before leaving the page.
                            Settings.OpenIDExpiryDate = DateTime.MinValue;
                            // While ShowDisclaimerState is set, the disclaimer page comes first;
                            // its AgreeCommand clears the flag, so later logins go straight to
                            // Page_1_1_1.
                            if (Settings.ShowDisclaimerState)
                            {
                                await NavigationService.NavigateAsync($"Page_0_1_5");
                            }
                            else
                            {
                                // The leading slash makes this an absolute Prism navigation, which
                                // replaces the navigation stack, so going back does not return to
                                // the login page.
                                await NavigationService.NavigateAsync($"/NavigationPage/Page_1_1_1");
                            }
                        }
                    }
                    else
                    {
                        //Web View登入
                        var data = await ApiCentre.GetInstance().Request02(idno, Password);

                        // In binding mode only H5Token is stored. The member token goes back to the
                        // calling page under the key "Token"; a refused login shows its message.
                        if (data.result == "0")
                        {
                            Settings.H5Token = data.h5Token;

                            NavigationParameters parameters = new NavigationParameters();
                            parameters.Add("Token", data.memberToken);
                            // The previous page receives the member token; unlike Request02, this
                            // path does not write MemberToken or the account to Settings.
                            await NavigationService.GoBackAsync(parameters);
                        }
                        else
                        {
                            await VerifyResponse(data);
                        }
                    }
                }
            });
            #endregion
        }

        /// <summary> [ 02通訊服務 ] </summary>
        /// <param name="idno">(身分證號)</param>
        /// <param name="pwd">(登入密碼)</param>
        private async Task<bool> Request02(string idno, string pwd)
        {
                // The loading indicator starts here. Failure paths call HideLoading before showing
                // anything, while the success path leaves it running for the next page;
                // Page_0_1_5's AppearingCommand hides it.
                await ShowLoading();
                // The method returns true only when the server result is "0"; every other outcome
                // returns false after the user has been told.
                var response = await ApiCentre.GetInstance().Request02(idno, pwd);
                if (response.result == "0")
                {
                    //記住帳號
                    Settings.Account = IsKeepUser ? idno.GetLocalDataEncode() : Settings.Account;
                    //會員TOKEN
                    Settings.MemberToken = response.memberToken;
                    //H5綁定TOKEN
                    Settings.H5Token = response.h5Token;
                    // Both the Settings copy and the DataCentre copy of the OpenID expiry are
                    // reset because this is an account login.
                    Settings.OpenIDExpiryDate = DateTime.MinValue;

                    //放入DataCentre
                    DataCentre.GetInstance().MemberToken = response.memberToken;
                    DataCentre.GetInstance().OpenIDExpiryDate = null;
                    // DataCentre receives the same member token as Settings, so in-memory and
                    // persisted state agree after login.
                    DataCentre.GetInstance().LoginInfo.LoginType = LoginTypeEnum.Account;                    

                    //DataFridge
                    DependencyService.Get<IDataFridgeCentre>().HttpDataFridge(DataFridgeEnum.accountLogin, "");

                    // Loading is still showing at this point; the caller navigates away next.
                    return true;
                }
                else
                {
                    // When the server sends a message, it is trimmed before display; without one,
                    // a fixed generic error text is shown instead.
                    if (response.message.IsNullOrEmpty() == false)
                    {
                        await HideLoading();
                        string errMessage = response.message;
                        // Keeps only the text after the first ']' and before the second one, e.g.
                        // "[E01]Wrong password" becomes "Wrong password"; a message whose only ']'
                        // is the last character becomes empty.
                        if (errMessage.Contains("]")) {
                            var errMessages = errMessage.Split(']');
                            if (errMessages != null && errMessages.Count() > 1)
                            {
                                errMessage = errMessages[1];
                            };
                        }
                        // Drops everything from the first '<' on, e.g. "Wrong password<br>retry"
                        // becomes "Wrong password".
                        if (errMessage.Contains("<"))
                        {
                            errMessage = errMessage.Split('<')[0];
                        };
                        // The popup is pushed only when MainPage is a NavigationPage; otherwise
                        // nothing is shown and false is still returned.
                        var current = Application.Current.MainPage as NavigationPage;
                        if (current != null)
                        {
                            // On Android devices whose name contains HTC with power saving on, a
                            // power-saving notice replaces the server message.
                            if (Device.RuntimePlatform == "Android" && DeviceInfo.Name.ToUpper().Contains("HTC") && Battery.EnergySaverStatus == EnergySaverStatus.On)
                            {
                                PageDialogService.DisplayAlertAsync(
                                    "",
                                    "親愛的用戶您好，目前您的手機正開啟【省電模式】，因此有部分功能無法正常運作，建議請您關閉【省電模式】並重新登入以獲得最佳體驗！",
                                    "確認");
                                return false;
                            }
                            else
                            {
                                await current.Navigation.PushPopupAsync(new Popup_Message(errMessage));
                            }
                        }
                        return false;
                    }
                    else
                    {
                        await HideLoading();
                        var current = Application.Current.MainPage as NavigationPage;
                        if (current != null)
                        {
                            if (Device.RuntimePlatform == "Android" && DeviceInfo.Name.ToUpper().Contains("HTC") && Battery.EnergySaverStatus == EnergySaverStatus.On)
                            {
                                PageDialogService.DisplayAlertAsync(
                                    "",
                                    "親愛的用戶您好，目前您的手機正開啟【省電模式】，因此有部分功能無法正常運作，建議請您關閉【省電模式】並重新登入以獲得最佳體驗！",
                                    "確認");
                                return false;
                            }
                            else
                            {
                                // This is the same handling as the branch above, but with a fixed
                                // generic error text because the server sent no message.
                                await current.Navigation.PushPopupAsync(new Popup_Message("登入發生錯誤"));
                            }
                        }
                        return false;
                    }
                }
        }

        /// <summary> [ 外.離頁時會呼叫 ] </summary>
        public void OnNavigatedFrom(NavigationParameters parameters)
        {
        }

        /// <summary> [ 外.每次到當前頁面都會呼叫 ] </summary>
        public async void OnNavigatedTo(NavigationParameters parameters)
        {
            try
            {
                // Only a bool value under IsBinding changes the mode. A missing key or a value of
                // another type leaves IsBinding unchanged, and any exception raised here is
                // swallowed.
                if (parameters.ContainsKey("IsBinding"))
                {
                    var obj = parameters["IsBinding"];
                    if (obj is bool)
                    {
                        IsBinding = (bool)obj;
                    }
                }
            }
            catch
            {
            }
        }
    }
}
