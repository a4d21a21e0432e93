/*
 * Backs the account page: it shows the user's name, avatar and a list of account rows, and handles
 * logout, avatar change and row taps. On appearing, non-members get a login-type refresh through
 * Request64 and a rebuilt row list, and the name and avatar load once from DataCentre's LoginInfo.
 * Choosing a photo stores the image as Base64 in LoginInfo, and the settings page writes its
 * fields there too and returns with a "save" parameter. Whenever _save is true, disappearing sends
 * all those LoginInfo fields through Request37, so the photo popup and the settings page both rely
 * on that shared LoginInfo and flag.
 */
using PelbeNia.Models;
using PelbeNia.Views;
using PRISALIN.Support;
using Prism.Commands;
using Prism.Navigation;
using Prism.Services;
using Rg.Plugins.Popup.Extensions;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Essentials;
using Xamarin.Forms;
using Utility.Toolbox.Extensions;
using Utility.Support;

namespace PelbeNia.ViewModels
{
    public class Page_11_1_1_ViewModel : Page_Base_ViewModel, INavigatedAware
    {
        #region Property

        /// <summary>
        /// One popup instance is kept for the life of the view model, so its PhotoChooseDelegate
        /// subscription is made only once in the constructor.
        /// </summary>
        Popup_11_1_3 _popup_11_1_3 = new Popup_11_1_3();       


        /// <summary>
        /// Shown until LoginInfo supplies an image on first appearance; the avatar is changed
        /// through its ImageSource or ImageStream rather than by replacing this object.
        /// </summary>
        StreamableImageSource _avatarImage = new StreamableImageSource() { ImageSource = ImageSource.FromFile("icon_robot_1") };
        public StreamableImageSource AvatarImage
        {
            get => _avatarImage;
            set => SetProperty(ref _avatarImage, value);
        }

        string _name = "姓名";
        public string Name
        {
            get => _name;
            set => SetProperty(ref _name, value);
        }

        ObservableCollection<MyAccountObject> _myAccountFunctions;
        public ObservableCollection<MyAccountObject> MyAccountFunctions
        {
            get => _myAccountFunctions;
            set => SetProperty(ref _myAccountFunctions, value);
        }
        /// <summary>
        /// _save makes the page send the profile when it disappears. _loaded limits loading of
        /// name and avatar to the first appearance.
        /// </summary>
        bool _save = false;
        bool _loaded = false;

        #endregion

        #region Command

        public ICommand LogoutCommand { get; set; }

        public ICommand AvatarCommand { get; set; }

        public ICommand NewAccountCommand { get; set; }

        public ICommand LineCommand { get; set; }

        public ICommand ItemCommand { get; set; }

        #endregion
        public Page_11_1_1_ViewModel(INavigationService navigationService, IPageDialogService pageDialogService, IDependencyService dependencyService)
        {
            NavigationService = navigationService;
            PageDialogService = pageDialogService;
            DependencyService = dependencyService;
            Title = "我的帳戶";

            // PhotoDelegate runs when the popup reports a chosen photo.
            _popup_11_1_3.PhotoChooseDelegate += PhotoDelegate;


            // Only non-members go through the refresh below; for other login types the row list
            // built in the constructor stays as it is.
            AppearingCommand = new DelegateCommand(async () =>
            {
                if (DataCentre.GetInstance().LoginInfo.LoginType == LoginTypeEnum.NonMember)
                {
                    var result = await ApiCentre.GetInstance().Request64("");

                    // A result of "0" means the call succeeded; only then is the returned login
                    // type stored, so the login-method row below reflects it.
                    if (result.result == "0")
                    {
                        DataCentre.GetInstance().LoginInfo.LoginType = (LoginTypeEnum)result.loginType.GetInt();
                    }

                    // The new-feature list has one extra row, the login method, placed between the
                    // version row and the update-time row.
                    if (DataCentre.GetInstance().IsNewFeature)
                    {
                        MyAccountFunctions = new ObservableCollection<MyAccountObject>(){
                            new MyAccountObject() {image="icon_list_msg",title="訊息通知",content =">"},
                            new MyAccountObject() {image="icon_list_set",title="我的設定",content =">"},
                            new MyAccountObject() {image="icon_list_mail",title="聯絡我們",content =">"},
                            new MyAccountObject() {image="icon_list_vision",title="我的版本",content =DataCentre.GetInstance().Device.Version},
                            new MyAccountObject() {image="icon_logout",title="登入方式",content =DataCentre.GetInstance().LoginInfo.LoginType.GetName(), icon = DataCentre.GetInstance().LoginInfo.LoginType.GetDescription()},
                            new MyAccountObject() {image="icon_list_update",title="更新時間",content = "2019/05/03"},
                            new MyAccountObject() {image="icon_list_vision",title="建議系統版本",content = Device.RuntimePlatform == "Android"? "Android7.0":"11.0"},
                        };
                    }
                    else
                    {
                        MyAccountFunctions = new ObservableCollection<MyAccountObject>(){
                            new MyAccountObject() {image="icon_list_msg",title="訊息通知",content =">"},
                            new MyAccountObject() {image="icon_list_set",title="我的設定",content =">"},
                            new MyAccountObject() {image="icon_list_mail",title="聯絡我們",content =">"},
                            new MyAccountObject() {image="icon_list_vision",title="我的版本",content =DataCentre.GetInstance().Device.Version},
                            new MyAccountObject() {image="icon_list_update",title="更新時間",content = "2019/05/03"},
                            new MyAccountObject() {image="icon_list_vision",title="建議系統版本",content = Device.RuntimePlatform == "Android"? "Android7.0":"11.0"},
                        };
                    }
                }

                // Runs once per view model, so an avatar changed later through PhotoDelegate is
                // not overwritten by a return to this page.
                if (!_loaded)
                {
                    Name = DataCentre.GetInstance().LoginInfo.Name;

                    // Type "0" uses the stored string directly as an image source, type "1"
                    // decodes it from Base64 into a stream, and any other value leaves the default
                    // robot icon.
                    if(DataCentre.GetInstance().LoginInfo.ImageDataType == "0")
                    {
                        AvatarImage.ImageSource = DataCentre.GetInstance().LoginInfo.Image;
                    }
                    else if(DataCentre.GetInstance().LoginInfo.ImageDataType == "1")
                    {
                        AvatarImage.ImageStream = CameraCentre.GetStreamFromBase64(DataCentre.GetInstance().LoginInfo.Image);
                    }

                    _loaded = true;
                }
            });
            // Nothing here clears _save, so once it is true every later disappearance sends the
            // profile again, until a navigation parameter sets it back to false.
            DisappearingCommand = new DelegateCommand(async () =>
            {
                if (_save)
                {
                    //使用api37更新大頭照
                    await Request37(DataCentre.GetInstance().LoginInfo.Image, DataCentre.GetInstance().LoginInfo.Email, DataCentre.GetInstance().LoginInfo.Mobile, DataCentre.GetInstance().LoginInfo.Birthday, DataCentre.GetInstance().LoginInfo.Gender);
                }
            });

            LogoutCommand = new DelegateCommand(async () =>
            {
                // On Android devices whose name contains a certain manufacturer string, logout is
                // refused while power saving is on; the alert is not awaited and the command
                // returns at once.
                if (Device.RuntimePlatform == "Android" && DeviceInfo.Name.ToUpper().Contains("HTC") && Battery.EnergySaverStatus == EnergySaverStatus.On)
                {
                    PageDialogService.DisplayAlertAsync("", "親愛的用戶您好，目前您的手機正開啟【省電模式】，因此有部分功能無法正常運作，建議請您關閉【省電模式】並重新登入以獲得最佳體驗！", "確認");
                    return;
                }

                // The logout itself runs only when the confirmation popup raises Confirmed.
                Popup_Message popup_Message = new Popup_Message("確認登出？");
                popup_Message.Confirmed += async (sender, e) =>
                {
                    try
                    {
                        //登出 清除token
                        Settings.MemberToken = string.Empty;
                        Settings.H5Token = string.Empty;
                        Settings.OpenIDExpiryDate = DateTime.MinValue;

                        // Open popups are closed first so none stays over the login page after
                        // navigation.
                        if (Xamarin.Forms.Application.Current.MainPage is NavigationPage mainPage && Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopupStack.Any())
                            await mainPage.Navigation.PopAllPopupAsync();
                        // The leading slash makes this an absolute navigation, which replaces the
                        // whole navigation stack with the login page.
                        await NavigationService.NavigateAsync("/NavigationPage/Page_0_1_1");
                    }
                    catch (Exception)
                    {
                    }
                };

                // If the main page is not a NavigationPage, the confirmation popup is never shown
                // and logout cannot proceed.
                if (Xamarin.Forms.Application.Current.MainPage is NavigationPage mainpage)
                    await mainpage.Navigation.PushPopupAsync(popup_Message);
            });

            AvatarCommand = new DelegateCommand(async () => {

                // Same power-saving guard as logout.
                if (Device.RuntimePlatform == "Android" && DeviceInfo.Name.ToUpper().Contains("HTC") && Battery.EnergySaverStatus == EnergySaverStatus.On)
                {
                    PageDialogService.DisplayAlertAsync("", "親愛的用戶您好，目前您的手機正開啟【省電模式】，因此有部分功能無法正常運作，建議請您關閉【省電模式】並重新登入以獲得最佳體驗！", "確認");
                    return;
                }

                if (Xamarin.Forms.Application.Current.MainPage is NavigationPage mainPage)
                {
                    // Set before the popup is shown, so the profile is sent on the next
                    // disappearance whether or not a photo is actually chosen.
                    _save = true;
                    await mainPage.Navigation.PushPopupAsync(_popup_11_1_3);
                }

            });

            // ShowMessageDialog comes from the base view model; the text refers to switching to
            // another app.
            NewAccountCommand = new DelegateCommand(async () => {
                //跳轉業代開戶APP
                await ShowMessageDialog("您即將前往行動超贏APP ?");
            });

            // Opens a fixed URL through the device service held in DataCentre.
            LineCommand = new DelegateCommand(() => {
                //加line@
                DataCentre.GetInstance().Device.OpenUrl("https://line.me/R/ti/p/%40example-account");
            });

            // Rows are matched by their title text; rows without a case, such as version or login
            // method, do nothing when tapped.
            ItemCommand = new DelegateCommand<object>(async (obj) => {

                if (obj is MyAccountObject myAccountObject)
                {
                    switch (myAccountObject.title)
                    {
                        case "我的設定":
                            await NavigationService.NavigateAsync("Page_11_1_2");
                            break;
                        case "訊息通知":
                            await NavigationService.NavigateAsync("Page_12_1_0");
                            break;
                        case "聯絡我們":
                            await NavigationService.NavigateAsync("Page_11_1_4");
                            break;
                    }
                }

            });
            // Builds the same row list as the appearing handler, so members, who skip that branch,
            // still get their rows at construction.
            if (DataCentre.GetInstance().IsNewFeature)
            {
                MyAccountFunctions = new ObservableCollection<MyAccountObject>(){
                    new MyAccountObject() {image="icon_list_msg",title="訊息通知",content =">"},
                    new MyAccountObject() {image="icon_list_set",title="我的設定",content =">"},
                    new MyAccountObject() {image="icon_list_mail",title="聯絡我們",content =">"},
                    new MyAccountObject() {image="icon_list_vision",title="我的版本",content =DataCentre.GetInstance().Device.Version},
                    new MyAccountObject() {image="icon_logout",title="登入方式",content =DataCentre.GetInstance().LoginInfo.LoginType.GetName(), icon = DataCentre.GetInstance().LoginInfo.LoginType.GetDescription()},
                    new MyAccountObject() {image="icon_list_update",title="更新時間",content = "2019/05/03"},
                    new MyAccountObject() {image="icon_list_vision",title="建議系統版本",content = Device.RuntimePlatform == "Android"? "Android7.0":"11.0"},
                };
            }
            else
            {
                MyAccountFunctions = new ObservableCollection<MyAccountObject>(){
                    new MyAccountObject() {image="icon_list_msg",title="訊息通知",content =">"},
                    new MyAccountObject() {image="icon_list_set",title="我的設定",content =">"},
                    new MyAccountObject() {image="icon_list_mail",title="聯絡我們",content =">"},
                    new MyAccountObject() {image="icon_list_vision",title="我的版本",content =DataCentre.GetInstance().Device.Version},
                    new MyAccountObject() {image="icon_list_update",title="更新時間",content = "2019/05/03"},
                    new MyAccountObject() {image="icon_list_vision",title="建議系統版本",content = Device.RuntimePlatform == "Android"? "Android7.0":"11.0"},
                };
            }

        }
        /// <summary>
        /// Reads a "save" flag passed when leaving this page, if one is given.
        /// </summary>
        public virtual async void OnNavigatedFrom(NavigationParameters parameters)
        {
            if (parameters.ContainsKey("save"))
                _save = (bool)parameters["save"];
        }

        /// <summary>
        /// The settings page returns with save=true after Confirm writes LoginInfo; that flag is
        /// read only on back navigation so the next disappearance sends the updated profile.
        /// </summary>
        public virtual void OnNavigatedTo(NavigationParameters parameters)
        {
            if (parameters.GetNavigationMode() == NavigationMode.Back)
            {
                if (parameters.ContainsKey("save"))
                    _save = (bool)parameters["save"];
            }
        }

        /// <summary>
        /// On Android the photo popup is closed here before the image is read; any failure to pop
        /// is ignored.
        /// </summary>
        async void PhotoDelegate()
        {
            if (Device.RuntimePlatform == "Android")
            {
                if (Xamarin.Forms.Application.Current.MainPage is NavigationPage mainPage)
                {
                    try
                    {
                        await mainPage.Navigation.PopPopupAsync();
                    }
                    catch (Exception e)
                    {

                    }
                }
            }
            // A null media source means no photo was taken or picked, and the avatar stays
            // unchanged.
            if (CameraCentre.GetCurrentMediaSource() != null)
            {
                #region 存stream UI展示用
                // The stream drives the on-screen avatar, and its Base64 copy in LoginInfo.Image
                // is what Request37 sends when the page disappears.
                AvatarImage.ImageStream = CameraCentre.GetCurrentMediaSource().GetStream();

                DataCentre.GetInstance().LoginInfo.Image = CameraCentre.ConverImageStreamToBase64(AvatarImage.ImageStream);

                #endregion
            }
        }

        /// <summary>
        /// Returns true only when VerifyResponse accepts the response; the true argument is passed
        /// on to VerifyResponse unchanged.
        /// </summary>
        public async Task<bool> Request37(string image, string email, string mobile, string birthday, string gender)
        {
            IC_O_37R response = await ApiCentre.GetInstance().Request37(image, email, mobile, birthday, gender);
            if (await VerifyResponse<IC_O_37R>(response, true))
            {
                return true;
            }
            return false;
        }
    }

    /// <summary>
    /// One row of the account list: image is the leading icon, content the trailing text, and title
    /// also serves as the key ItemCommand switches on.
    /// </summary>
    public class MyAccountObject
    {
        public string image { get; set; } = string.Empty;

        public string title { get; set; } = string.Empty;

        public string icon { get; set; } = string.Empty;

        public string content { get; set; } = string.Empty;
    }
}
