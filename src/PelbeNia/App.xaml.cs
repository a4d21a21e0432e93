/*
 * Starts the Prism application and chooses its first screen. The Prism base constructor runs
 * ConfigureViewModelLocator, RegisterTypes and OnInitialized before any constructor body here, so
 * the bodies can already navigate by the page names registered below. OnInitialized loads the
 * XAML, registers the Syncfusion license, puts platform services into the DataCentre singleton,
 * starts a StockData request and writes screen-scaled size and font resources. The constructors
 * then read the saved member token and OpenID expiry from Settings and open login, home, or a
 * message-centre page picked by the first character of a launch action. OnResume makes the same
 * message-centre jump for a pending itemID, and OnStart sends the user to login when a stored
 * Apple sign-in credential is no longer found or has been revoked.
 */
using System;
using Prism;
using Prism.Ioc;
using Prism.Mvvm;
using PelbeNia.ViewModels;
using PelbeNia.Views;
using Xamarin.Forms;
using PRISALIN.Support;
using PelbeNia.Models;
using Prism.Navigation;
using Syncfusion.Licensing;
using Toolbox.AppleSignIn;
using Xamarin.Essentials;
using Xamarin.Auth;
using System.Linq;
using FFImageLoading.Forms;
using Utility.Toolbox.Extensions;

namespace PelbeNia
{
    public partial class App 
    {
        /// <summary>
        /// Preferences key that OnStart sets to false when the stored Apple credential is gone.
        /// </summary>
        public const string LoggedInKey = "LoggedIn";
        /// <summary>
        /// SecureStorage key under which the Apple user id is kept; OnStart reads and removes it.
        /// </summary>
        public const string AppleUserIdKey = "AppleUserIdKey";
        /// <summary>
        /// this(null) matches only the one-argument constructor, so a parameterless start always
        /// lands on login with DeepLink set and never looks at the saved token.
        /// </summary>
        public App() : this(null)
        {
        }
        /// <summary>
        /// Message-centre item id that OnResume opens when it is non-empty. OnResume clears it once
        /// read, and its first character chooses the target page.
        /// </summary>
        public static string itemID { get; set; } = string.Empty;
        public static Action <string> PostSuccessFacebookAction { get; set; }
        /// <summary>
        /// Apple user id read from SecureStorage in OnStart; only OnStart uses it.
        /// </summary>
        private string userId;
        /// <summary>
        /// Launch constructor. action is a message-centre item id, or null or empty for a plain
        /// start. No NavigateAsync call here is awaited, so the constructor returns while
        /// navigation is still running.
        /// </summary>
        public App(IPlatformInitializer initializer,string action) : base(initializer)
        {
            // Cleared on every construction of App, before any branch runs.
            DataCentre.GetInstance().VersonUpdateChecked = false;

#pragma warning disable CS0618 // 類型或成員已經過時
            // An Android device whose name contains HTC, in any case, with energy saver on goes
            // straight to login. This path passes no DeepLink parameter, does no token check and
            // ignores action.
            if (Device.RuntimePlatform == Device.Android && DeviceInfo.Name.ToUpper().Contains("HTC") && Battery.EnergySaverStatus == EnergySaverStatus.On)
            {
                NavigationService.NavigateAsync("/NavigationPage/Page_0_1_1");
            } 
            
            else

            {
                // A null or empty action is a plain launch to login or home.
                if (string.IsNullOrEmpty(action))

                {
                    // Login is needed when there is no token, or when an expiry date was stored
                    // and IsDateExpire reports it as passed. DateTime.MinValue means no date was
                    // stored and counts as never expiring, so a token with no date goes to home.
                    if (string.IsNullOrEmpty(PRISALIN.Support.Settings.MemberToken) || (PRISALIN.Support.Settings.OpenIDExpiryDate != DateTime.MinValue && PRISALIN.Support.Settings.OpenIDExpiryDate.IsDateExpire()))
                    {
                        // AutoLogin is cleared only on this path. The action branch below sets it
                        // to true even when it falls back to login.
                        PRISALIN.Support.DataCentre.GetInstance().AutoLogin = false;
                        NavigationParameters parameters = new NavigationParameters();
                        parameters.Add("DeepLink",true);
                        // The leading slash rebuilds the whole stack: NavigationPage with login as
                        // its only page, receiving DeepLink true.
                        NavigationService.NavigateAsync("/NavigationPage/Page_0_1_1", parameters);
                    }
                    else

                    {
                        // Refreshes DataCentre.StockData in the background through Request26.
                        // Navigation below does not wait for it, and its result and any exception
                        // are not observed here. GetInitializeData has already started the same
                        // request, so whichever request finishes last leaves its data in
                        // StockData.
                        _ = System.Threading.Tasks.Task.Run(async () => { await Request26(); });
                        DataCentre.GetInstance().AutoLogin = true;
                        // Copies the saved token into the shared DataCentre before home opens.
                        DataCentre.GetInstance().MemberToken = PRISALIN.Support.Settings.MemberToken;
                        // The if/else below decides the final value: a MinValue date in Settings
                        // becomes null in DataCentre, and any other date is copied over.
                        DataCentre.GetInstance().OpenIDExpiryDate = (PRISALIN.Support.Settings.OpenIDExpiryDate != DateTime.MinValue) ? PRISALIN.Support.Settings.OpenIDExpiryDate : DataCentre.GetInstance().OpenIDExpiryDate;
                        if (PRISALIN.Support.Settings.OpenIDExpiryDate == DateTime.MinValue)
                            DataCentre.GetInstance().OpenIDExpiryDate = null;
                        else
                            DataCentre.GetInstance().OpenIDExpiryDate = PRISALIN.Support.Settings.OpenIDExpiryDate;
                        // Rebuilds the stack as NavigationPage, with home pushed over login.
                        NavigationService.NavigateAsync("/NavigationPage/Page_0_1_1/Page_1_1_1");
                    }
                }
                else
                {
                    // Set before the token check, so AutoLogin stays true even when this branch
                    // sends the user to login.
                    DataCentre.GetInstance().AutoLogin = true;
                    // Uses the same login test as the plain launch.
                    if (string.IsNullOrEmpty(PRISALIN.Support.Settings.MemberToken) || (PRISALIN.Support.Settings.OpenIDExpiryDate != DateTime.MinValue && PRISALIN.Support.Settings.OpenIDExpiryDate.IsDateExpire()))
                    {
                        NavigationParameters parameters = new NavigationParameters();
                        parameters.Add("DeepLink", true);
                        NavigationService.NavigateAsync("/NavigationPage/Page_0_1_1", parameters);
                    }
                    else

                    {
                        // Runs the same background StockData refresh as the plain launch.
                        _ = System.Threading.Tasks.Task.Run(async () => { await Request26(); });
                        NavigationParameters parameters = new NavigationParameters();
                        // Example: action "M123" gives CategoryID "M" and ItemID "M123", and the
                        // switch below opens Page_12_1_1.
                        parameters.Add("CategoryID", action.GetLeft(1));
                        parameters.Add("ItemID", action);
                        // Fixed title passed to the message-centre page.
                        parameters.Add("Title", "訊息中心");
                        DataCentre.GetInstance().MemberToken = PRISALIN.Support.Settings.MemberToken;
                        // As on the plain launch, the if/else below turns a MinValue date into
                        // null and copies any other date.
                        DataCentre.GetInstance().OpenIDExpiryDate = (PRISALIN.Support.Settings.OpenIDExpiryDate != DateTime.MinValue) ? PRISALIN.Support.Settings.OpenIDExpiryDate : DataCentre.GetInstance().OpenIDExpiryDate;
                        if (PRISALIN.Support.Settings.OpenIDExpiryDate == DateTime.MinValue)
                            DataCentre.GetInstance().OpenIDExpiryDate = null;
                        else

                            DataCentre.GetInstance().OpenIDExpiryDate = PRISALIN.Support.Settings.OpenIDExpiryDate;

                        // L and G open Page_12_1_2, while M and C open Page_12_1_1. Both are
                        // stacked over login, home and Page_12_1_0. Any other first character
                        // opens home, as a start without an action does.
                        switch (action.GetLeft(1))

                        {
                            // String cases compare ordinally and are case-sensitive, so a
                            // lowercase "l" or "m" falls to default.
                            case "L":
                                NavigationService.NavigateAsync("/NavigationPage/Page_0_1_1/Page_1_1_1/Page_12_1_0/Page_12_1_2", parameters);
                                break;
                            case "G":
                                NavigationService.NavigateAsync("/NavigationPage/Page_0_1_1/Page_1_1_1/Page_12_1_0/Page_12_1_2", parameters);
                                break;
                            case "M":
                                NavigationService.NavigateAsync("/NavigationPage/Page_0_1_1/Page_1_1_1/Page_12_1_0/Page_12_1_1", parameters);
                                break;
                            case "C":
                                NavigationService.NavigateAsync("/NavigationPage/Page_0_1_1/Page_1_1_1/Page_12_1_0/Page_12_1_1", parameters);
                                break;
                            default:
                                // An unknown category opens home only and does not pass the
                                // parameters built above.
                                NavigationService.NavigateAsync("/NavigationPage/Page_0_1_1/Page_1_1_1");
                                break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// One-argument start: opens login with DeepLink true. It does no token check and leaves
        /// AutoLogin unchanged.
        /// </summary>
        public App(IPlatformInitializer initializer) : base(initializer)
        {
            NavigationParameters parameters = new NavigationParameters();
            parameters.Add("DeepLink", true);
            NavigationService.NavigateAsync("/NavigationPage/Page_0_1_1",parameters);

        }

        /// <summary>
        /// Order matters. The XAML resources are loaded first, and the services are resolved before
        /// SetupSize reads DataCentre.Device. Only then are the size resources written.
        /// </summary>
        protected async override void OnInitialized()

        {
            // Loads the XAML application resources. SetupSize later adds its keys to the same
            // App.Current.Resources.
            InitializeComponent();
            // Registers the Syncfusion license before any Syncfusion control is created.
            SyncfusionLicenseProvider.RegisterLicense("YOUR_SYNCFUSION_LICENSE_KEY");
            // Platform services are resolved from DependencyService into the DataCentre singleton.
            // SetupSize reads Device right after, so this line must come first.
            DataCentre.GetInstance().Device = DependencyService.Get<global::Toolbox.Interface.IDevice>();
            DataCentre.GetInstance().GoogleManager = DependencyService.Get<global::Toolbox.Interface.IGoogleManager>();
            DataCentre.GetInstance().FileHelper = DependencyService.Get<global::Toolbox.Interface.IFileHelper>();
            DataCentre.GetInstance().DeviceCalendar = DependencyService.Get<global::Toolbox.Interface.IDeviceCalendar>();
            // GetInitializeData is async void and is not awaited, so SetupSize runs while the
            // StockData request is still pending.
            GetInitializeData();
            SetupSize();
        }

        /// <summary>
        /// Stores the result of ApiCentre.Request26 in DataCentre.StockData. Because it is async
        /// void, callers can neither await it nor learn when it has finished.
        /// </summary>
        public async void GetInitializeData()

        {
            PRISALIN.Support.DataCentre.GetInstance().StockData = await PRISALIN.Support.ApiCentre.GetInstance().Request26();
        }

        /// <summary>
        /// Registers each page and popup under its class name, which is the segment name used in
        /// this class's navigation URIs, such as "Page_12_1_2". A page must be registered here
        /// before any URI names it.
        /// </summary>
        protected override void RegisterTypes(IContainerRegistry containerRegistry)
        {
            // Lets the first segment of every "/NavigationPage/..." URI resolve.
            containerRegistry.RegisterForNavigation<NavigationPage>();
            containerRegistry.RegisterForNavigation<Page_0_1_1>();
            containerRegistry.RegisterForNavigation<Page_0_1_2>();
            containerRegistry.RegisterForNavigation<Page_0_1_5>();
            containerRegistry.RegisterForNavigation<Page_1_1_1>();
            containerRegistry.RegisterForNavigation<Page_2_1_1>();
            containerRegistry.RegisterForNavigation<Page_3_1_1>();
            containerRegistry.RegisterForNavigation<Page_3_1_2>();
            containerRegistry.RegisterForNavigation<Page_3_1_3>();
            containerRegistry.RegisterForNavigation<Page_3_1_4>();
            containerRegistry.RegisterForNavigation<Page_3_3_1>();
            containerRegistry.RegisterForNavigation<Page_4_1_1>();
            containerRegistry.RegisterForNavigation<Page_4_1_2>();

            containerRegistry.RegisterForNavigation<Page_4_1_3>();
            containerRegistry.RegisterForNavigation<Page_4_2_1>();
            containerRegistry.RegisterForNavigation<Page_5_1_1>();
            containerRegistry.RegisterForNavigation<Page_5_1_2>();
            containerRegistry.RegisterForNavigation<Page_5_1_3>();
            containerRegistry.RegisterForNavigation<Page_7_1_1>();
            containerRegistry.RegisterForNavigation<Page_7_1_2>();
            containerRegistry.RegisterForNavigation<Page_7_1_3>();
            containerRegistry.RegisterForNavigation<Page_7_1_4>();
            containerRegistry.RegisterForNavigation<Page_7_2_1>();
            containerRegistry.RegisterForNavigation<Page_7_2_3>();
            containerRegistry.RegisterForNavigation<Page_8_1_1>();
            containerRegistry.RegisterForNavigation<Page_8_1_2>();
            containerRegistry.RegisterForNavigation<Page_9_1_1>();
            containerRegistry.RegisterForNavigation<Page_10_1_1>();
            containerRegistry.RegisterForNavigation<Page_10_1_2>();
            containerRegistry.RegisterForNavigation<Page_11_1_1>();
            containerRegistry.RegisterForNavigation<Page_11_1_2>();
            // Popup_11_1_3, like Popup_Message below, has no explicit view-model pair in
            // ConfigureViewModelLocator.
            containerRegistry.RegisterForNavigation<Popup_11_1_3>();
            containerRegistry.RegisterForNavigation<Page_11_1_4>();
            containerRegistry.RegisterForNavigation<Page_11_2_1>();
            containerRegistry.RegisterForNavigation<Page_11_2_2>();
            containerRegistry.RegisterForNavigation<Page_11_2_3>();
            containerRegistry.RegisterForNavigation<Page_12_1_0>();
            containerRegistry.RegisterForNavigation<Page_12_1_1>();
            containerRegistry.RegisterForNavigation<Page_12_1_2>();
            containerRegistry.RegisterForNavigation<Page_12_2_1>();
            containerRegistry.RegisterForNavigation<Page_12_2_2>();
            containerRegistry.RegisterForNavigation<Page_12_2_3>();
            containerRegistry.RegisterForNavigation<Page_12_2_4>();
            containerRegistry.RegisterForNavigation<Page_12_2_5>();
            containerRegistry.RegisterForNavigation<Page_12_2_6>();
            containerRegistry.RegisterForNavigation<Page_12_2_7>();
            containerRegistry.RegisterForNavigation<Page_12_2_8>();
            containerRegistry.RegisterForNavigation<Page_12_2_8_1>();
            containerRegistry.RegisterForNavigation<Page_13_1_1>();
            containerRegistry.RegisterForNavigation<Page_13_1_2>();
            containerRegistry.RegisterForNavigation<Page_13_1_3>();
            containerRegistry.RegisterForNavigation<Page_13_2_1>();
            containerRegistry.RegisterForNavigation<Popup_3_2_3>();
            containerRegistry.RegisterForNavigation<Popup_Message>();
            containerRegistry.RegisterForNavigation<Popup_PersonalInfo>();
            containerRegistry.RegisterForNavigation<Page_WebView>();
            containerRegistry.RegisterForNavigation<Page_WebVideo>();
            containerRegistry.RegisterForNavigation<Page_OAuth>();
        }

        //尺寸按照頻道同比縮放。1）iPhone4－320；2）iPhone5－320；3）iPhone6－375；4）iPhone6 Plus－414
        public void SetupSize()
        {
            // Needs DataCentre.Device, which OnInitialized sets just before calling this method.
            global::Toolbox.Interface.IDevice device = PRISALIN.Support.DataCentre.GetInstance().Device;
            // Four base units are taken as fractions of the screen width. Width 375 gives Large
            // 26.79, Medium 20.83, Small 17.05 and Micro 14.42. Width 320 gives 22.86, 17.78,
            // 14.55 and 12.31.
            double spaceLarge = device.Width / 14;
            double spaceMedium = device.Width / 18;
            double spaceSmall = device.Width / 22;
            double spaceMicro = device.Width / 26;
            // Scale of the screen against a 375-wide layout: 375 gives 1, 414 gives 1.104 and 320
            // gives 0.853.
            DataCentre.GetInstance().BasicSpaceExtent = device.Width / 375;

            // Each key is a base unit times a multiplier, rounded to a whole number with
            // Math.Round's default rounding to even. At width 375, spaceSizeLarge is 27,
            // spaceSizeLargeX2 is Round(53.57) = 54 and spaceSizeLargeX0Point5 is Round(13.39) =
            // 13.
            App.Current.Resources["spaceSizeLarge"] = Math.Round(spaceLarge * 1);
            App.Current.Resources["spaceSizeLargeX2"] = Math.Round(spaceLarge * 2);
            App.Current.Resources["spaceSizeLargeX3"] = Math.Round(spaceLarge * 3);
            App.Current.Resources["spaceSizeLargeX4"] = Math.Round(spaceLarge * 4);
            App.Current.Resources["spaceSizeLargeX5"] = Math.Round(spaceLarge * 5);
            App.Current.Resources["spaceSizeLargeX6"] = Math.Round(spaceLarge * 6);
            App.Current.Resources["spaceSizeLargeX7"] = Math.Round(spaceLarge * 7);
            App.Current.Resources["spaceSizeLargeX8"] = Math.Round(spaceLarge * 8);
            App.Current.Resources["spaceSizeLargeX9"] = Math.Round(spaceLarge * 9);
            App.Current.Resources["spaceSizeLargeX10"] = Math.Round(spaceLarge * 10);
            App.Current.Resources["spaceSizeLargeX12"] = Math.Round(spaceLarge * 12);
            App.Current.Resources["spaceSizeLargeX0Point5"] = Math.Round(spaceLarge * 0.5);
            App.Current.Resources["spaceSizeLargeX0Point7"] = Math.Round(spaceLarge * 0.7);
            App.Current.Resources["spaceSizeLargeX0Point8"] = Math.Round(spaceLarge * 0.8);
            App.Current.Resources["spaceSizeLargeX0Point9"] = Math.Round(spaceLarge * 0.9);
            App.Current.Resources["spaceSizeLargeX1Point1"] = Math.Round(spaceLarge * 1.1);
            App.Current.Resources["spaceSizeLargeX1Point2"] = Math.Round(spaceLarge * 1.2);
            App.Current.Resources["spaceSizeLargeX1Point3"] = Math.Round(spaceLarge * 1.3);
            App.Current.Resources["spaceSizeLargeX1Point4"] = Math.Round(spaceLarge * 1.4);
            App.Current.Resources["spaceSizeLargeX1Point5"] = Math.Round(spaceLarge * 1.5);
            App.Current.Resources["spaceSizeLargeX2Point5"] = Math.Round(spaceLarge * 2.5);

            // At width 375, spaceSizeMedium is Round(20.83) = 21 and spaceSizeMediumX1Point5 is
            // Round(31.25) = 31.
            App.Current.Resources["spaceSizeMedium"] = Math.Round(spaceMedium * 1);
            App.Current.Resources["spaceSizeMediumX2"] = Math.Round(spaceMedium * 2);
            App.Current.Resources["spaceSizeMediumX3"] = Math.Round(spaceMedium * 3);
            App.Current.Resources["spaceSizeMediumX4"] = Math.Round(spaceMedium * 4);
            App.Current.Resources["spaceSizeMediumX5"] = Math.Round(spaceMedium * 5);
            App.Current.Resources["spaceSizeMediumX6"] = Math.Round(spaceMedium * 6);
            App.Current.Resources["spaceSizeMediumX7"] = Math.Round(spaceMedium * 7);
            App.Current.Resources["spaceSizeMediumX8"] = Math.Round(spaceMedium * 8);
            App.Current.Resources["spaceSizeMediumX9"] = Math.Round(spaceMedium * 9);
            App.Current.Resources["spaceSizeMediumX10"] = Math.Round(spaceMedium * 10);
            App.Current.Resources["spaceSizeMediumX0Point5"] = Math.Round(spaceMedium * 0.5);
            App.Current.Resources["spaceSizeMediumX0Point9"] = Math.Round(spaceMedium * 0.9);
            App.Current.Resources["spaceSizeMediumX1Point5"] = Math.Round(spaceMedium * 1.5);
            App.Current.Resources["spaceSizeMediumX2Point5"] = Math.Round(spaceMedium * 2.5);


            // At width 375, spaceSizeSmall is 17 and spaceSizeSmallX3 is Round(51.14) = 51.
            App.Current.Resources["spaceSizeSmall"] = Math.Round(spaceSmall * 1);
            App.Current.Resources["spaceSizeSmallX2"] = Math.Round(spaceSmall * 2);
            App.Current.Resources["spaceSizeSmallX3"] = Math.Round(spaceSmall * 3);
            App.Current.Resources["spaceSizeSmallX4"] = Math.Round(spaceSmall * 4);
            App.Current.Resources["spaceSizeSmallX5"] = Math.Round(spaceSmall * 5);
            App.Current.Resources["spaceSizeSmallX6"] = Math.Round(spaceSmall * 6);
            App.Current.Resources["spaceSizeSmallX7"] = Math.Round(spaceSmall * 7);
            App.Current.Resources["spaceSizeSmallX8"] = Math.Round(spaceSmall * 8);
            App.Current.Resources["spaceSizeSmallX9"] = Math.Round(spaceSmall * 9);
            App.Current.Resources["spaceSizeSmallX10"] = Math.Round(spaceSmall * 10);
            App.Current.Resources["spaceSizeSmallX0Point5"] = Math.Round(spaceSmall * 0.5);
            App.Current.Resources["spaceSizeSmallX0Point9"] = Math.Round(spaceSmall * 0.9);
            App.Current.Resources["spaceSizeSmallX1Point5"] = Math.Round(spaceSmall * 1.5);
            App.Current.Resources["spaceSizeSmallX2Point5"] = Math.Round(spaceSmall * 2.5);

            // At width 375, spaceSizeMicro is 14, while spaceSizeMicroX0Point1 is Round(1.44) = 1
            // and spaceSizeMicroX0Point3 is Round(4.33) = 4. The smallest fractions therefore
            // collapse to only a few whole values.
            App.Current.Resources["spaceSizeMicro"] = Math.Round(spaceMicro * 1);
            App.Current.Resources["spaceSizeMicroX2"] = Math.Round(spaceMicro * 2);
            App.Current.Resources["spaceSizeMicroX3"] = Math.Round(spaceMicro * 3);
            App.Current.Resources["spaceSizeMicroX4"] = Math.Round(spaceMicro * 4);
            App.Current.Resources["spaceSizeMicroX5"] = Math.Round(spaceMicro * 5);
            App.Current.Resources["spaceSizeMicroX6"] = Math.Round(spaceMicro * 6);
            App.Current.Resources["spaceSizeMicroX7"] = Math.Round(spaceMicro * 7);
            App.Current.Resources["spaceSizeMicroX8"] = Math.Round(spaceMicro * 8);
            App.Current.Resources["spaceSizeMicroX9"] = Math.Round(spaceMicro * 9);
            App.Current.Resources["spaceSizeMicroX10"] = Math.Round(spaceMicro * 10);
            App.Current.Resources["spaceSizeMicroX0Point1"] = Math.Round(spaceMicro * 0.1);
            App.Current.Resources["spaceSizeMicroX0Point2"] = Math.Round(spaceMicro * 0.2);
            App.Current.Resources["spaceSizeMicroX0Point3"] = Math.Round(spaceMicro * 0.3);
            App.Current.Resources["spaceSizeMicroX0Point4"] = Math.Round(spaceMicro * 0.4);
            App.Current.Resources["spaceSizeMicroX0Point5"] = Math.Round(spaceMicro * 0.5);
            App.Current.Resources["spaceSizeMicroX0Point6"] = Math.Round(spaceMicro * 0.6);
            App.Current.Resources["spaceSizeMicroX0Point7"] = Math.Round(spaceMicro * 0.7);
            App.Current.Resources["spaceSizeMicroX0Point8"] = Math.Round(spaceMicro * 0.8);
            App.Current.Resources["spaceSizeMicroX0Point9"] = Math.Round(spaceMicro * 0.9);
            App.Current.Resources["spaceSizeMicroX1Point1"] = Math.Round(spaceMicro * 1.1);
            App.Current.Resources["spaceSizeMicroX1Point2"] = Math.Round(spaceMicro * 1.2);
            App.Current.Resources["spaceSizeMicroX1Point3"] = Math.Round(spaceMicro * 1.3);
            App.Current.Resources["spaceSizeMicroX1Point4"] = Math.Round(spaceMicro * 1.4);
            App.Current.Resources["spaceSizeMicroX1Point5"] = Math.Round(spaceMicro * 1.5);
            App.Current.Resources["spaceSizeMicroX1Point6"] = Math.Round(spaceMicro * 1.6);
            App.Current.Resources["spaceSizeMicroX1Point7"] = Math.Round(spaceMicro * 1.7);
            App.Current.Resources["spaceSizeMicroX1Point8"] = Math.Round(spaceMicro * 1.8);
            App.Current.Resources["spaceSizeMicroX1Point9"] = Math.Round(spaceMicro * 1.9);
            App.Current.Resources["spaceSizeMicroX2Point5"] = Math.Round(spaceMicro * 2.5);

            // The space keys are already written, so the division below changes only the font keys
            // and BasicSpaceExtent.
            double fontScale = device.FontScale;
            // With a scale of 1, every font key equals the space key of the same suffix.
            if (fontScale != 1)
            {
                // Example: width 375 with scale 1.25 gives Large 21.43, so fontSizeLarge becomes
                // 21 while spaceSizeLarge stays 27.
                spaceLarge = spaceLarge / fontScale;
                spaceMedium = spaceMedium / fontScale;
                spaceSmall = spaceSmall / fontScale;
                spaceMicro = spaceMicro / fontScale;
                // Overwrites the value set earlier. With scale 1.25 at width 375 it becomes 0.8,
                // so DataCentre keeps the font-scaled extent, not the space one.
                DataCentre.GetInstance().BasicSpaceExtent = device.Width / 375 / fontScale;
            }

            // Uses the same multipliers as the space keys, applied to the possibly scaled base
            // units.
            App.Current.Resources["fontSizeLarge"] = Math.Round(spaceLarge * 1);
            App.Current.Resources["fontSizeLargeX2"] = Math.Round(spaceLarge * 2);
            App.Current.Resources["fontSizeLargeX3"] = Math.Round(spaceLarge * 3);
            App.Current.Resources["fontSizeLargeX4"] = Math.Round(spaceLarge * 4);
            App.Current.Resources["fontSizeLargeX5"] = Math.Round(spaceLarge * 5);
            App.Current.Resources["fontSizeLargeX6"] = Math.Round(spaceLarge * 6);
            App.Current.Resources["fontSizeLargeX7"] = Math.Round(spaceLarge * 7);
            App.Current.Resources["fontSizeLargeX8"] = Math.Round(spaceLarge * 8);
            App.Current.Resources["fontSizeLargeX9"] = Math.Round(spaceLarge * 9);
            App.Current.Resources["fontSizeLargeX10"] = Math.Round(spaceLarge * 10);
            App.Current.Resources["fontSizeLargeX12"] = Math.Round(spaceLarge * 12);
            App.Current.Resources["fontSizeLargeX0Point5"] = Math.Round(spaceLarge * 0.5);
            App.Current.Resources["fontSizeLargeX0Point7"] = Math.Round(spaceLarge * 0.7);
            App.Current.Resources["fontSizeLargeX0Point8"] = Math.Round(spaceLarge * 0.8);
            App.Current.Resources["fontSizeLargeX0Point9"] = Math.Round(spaceLarge * 0.9);
            App.Current.Resources["fontSizeLargeX1Point1"] = Math.Round(spaceLarge * 1.1);
            App.Current.Resources["fontSizeLargeX1Point2"] = Math.Round(spaceLarge * 1.2);
            App.Current.Resources["fontSizeLargeX1Point3"] = Math.Round(spaceLarge * 1.3);
            App.Current.Resources["fontSizeLargeX1Point4"] = Math.Round(spaceLarge * 1.4);
            App.Current.Resources["fontSizeLargeX1Point5"] = Math.Round(spaceLarge * 1.5);
            App.Current.Resources["fontSizeLargeX2Point5"] = Math.Round(spaceLarge * 2.5);

            App.Current.Resources["fontSizeMedium"] = Math.Round(spaceMedium * 1);
            App.Current.Resources["fontSizeMediumX2"] = Math.Round(spaceMedium * 2);
            App.Current.Resources["fontSizeMediumX3"] = Math.Round(spaceMedium * 3);
            App.Current.Resources["fontSizeMediumX4"] = Math.Round(spaceMedium * 4);
            App.Current.Resources["fontSizeMediumX5"] = Math.Round(spaceMedium * 5);
            App.Current.Resources["fontSizeMediumX6"] = Math.Round(spaceMedium * 6);
            App.Current.Resources["fontSizeMediumX7"] = Math.Round(spaceMedium * 7);
            App.Current.Resources["fontSizeMediumX8"] = Math.Round(spaceMedium * 8);
            App.Current.Resources["fontSizeMediumX9"] = Math.Round(spaceMedium * 9);
            App.Current.Resources["fontSizeMediumX10"] = Math.Round(spaceMedium * 10);
            App.Current.Resources["fontSizeMediumX0Point5"] = Math.Round(spaceMedium * 0.5);
            App.Current.Resources["fontSizeMediumX0Point9"] = Math.Round(spaceMedium * 0.9);
            App.Current.Resources["fontSizeMediumX1Point5"] = Math.Round(spaceMedium * 1.5);
            App.Current.Resources["fontSizeMediumX2Point5"] = Math.Round(spaceMedium * 2.5);

            // The key set here differs from the space keys: fontSizeSmallX0Point8 exists only in
            // this family.
            App.Current.Resources["fontSizeSmall"] = Math.Round(spaceSmall * 1);
            App.Current.Resources["fontSizeSmallX2"] = Math.Round(spaceSmall * 2);
            App.Current.Resources["fontSizeSmallX3"] = Math.Round(spaceSmall * 3);
            App.Current.Resources["fontSizeSmallX4"] = Math.Round(spaceSmall * 4);
            App.Current.Resources["fontSizeSmallX5"] = Math.Round(spaceSmall * 5);
            App.Current.Resources["fontSizeSmallX6"] = Math.Round(spaceSmall * 6);
            App.Current.Resources["fontSizeSmallX7"] = Math.Round(spaceSmall * 7);
            App.Current.Resources["fontSizeSmallX8"] = Math.Round(spaceSmall * 8);
            App.Current.Resources["fontSizeSmallX9"] = Math.Round(spaceSmall * 9);
            App.Current.Resources["fontSizeSmallX10"] = Math.Round(spaceSmall * 10);
            App.Current.Resources["fontSizeSmallX0Point5"] = Math.Round(spaceSmall * 0.5);
            App.Current.Resources["fontSizeSmallX0Point8"] = Math.Round(spaceSmall * 0.8);
            App.Current.Resources["fontSizeSmallX0Point9"] = Math.Round(spaceSmall * 0.9);
            App.Current.Resources["fontSizeSmallX1Point5"] = Math.Round(spaceSmall * 1.5);
            App.Current.Resources["fontSizeSmallX2Point5"] = Math.Round(spaceSmall * 2.5);

            // The micro font keys stop at X1Point9. There is no fontSizeMicroX2Point5, although
            // spaceSizeMicroX2Point5 exists.
            App.Current.Resources["fontSizeMicro"] = Math.Round(spaceMicro * 1);
            App.Current.Resources["fontSizeMicroX2"] = Math.Round(spaceMicro * 2);
            App.Current.Resources["fontSizeMicroX3"] = Math.Round(spaceMicro * 3);
            App.Current.Resources["fontSizeMicroX4"] = Math.Round(spaceMicro * 4);
            App.Current.Resources["fontSizeMicroX5"] = Math.Round(spaceMicro * 5);
            App.Current.Resources["fontSizeMicroX6"] = Math.Round(spaceMicro * 6);
            App.Current.Resources["fontSizeMicroX7"] = Math.Round(spaceMicro * 7);
            App.Current.Resources["fontSizeMicroX8"] = Math.Round(spaceMicro * 8);
            App.Current.Resources["fontSizeMicroX9"] = Math.Round(spaceMicro * 9);
            App.Current.Resources["fontSizeMicroX10"] = Math.Round(spaceMicro * 10);
            App.Current.Resources["fontSizeMicroX0Point1"] = Math.Round(spaceMicro * 0.1);
            App.Current.Resources["fontSizeMicroX0Point2"] = Math.Round(spaceMicro * 0.2);
            App.Current.Resources["fontSizeMicroX0Point3"] = Math.Round(spaceMicro * 0.3);
            App.Current.Resources["fontSizeMicroX0Point4"] = Math.Round(spaceMicro * 0.4);
            App.Current.Resources["fontSizeMicroX0Point5"] = Math.Round(spaceMicro * 0.5);
            App.Current.Resources["fontSizeMicroX0Point6"] = Math.Round(spaceMicro * 0.6);
            App.Current.Resources["fontSizeMicroX0Point7"] = Math.Round(spaceMicro * 0.7);
            App.Current.Resources["fontSizeMicroX0Point8"] = Math.Round(spaceMicro * 0.8);
            App.Current.Resources["fontSizeMicroX0Point9"] = Math.Round(spaceMicro * 0.9);
            App.Current.Resources["fontSizeMicroX1Point1"] = Math.Round(spaceMicro * 1.1);
            App.Current.Resources["fontSizeMicroX1Point2"] = Math.Round(spaceMicro * 1.2);
            App.Current.Resources["fontSizeMicroX1Point3"] = Math.Round(spaceMicro * 1.3);
            App.Current.Resources["fontSizeMicroX1Point4"] = Math.Round(spaceMicro * 1.4);
            App.Current.Resources["fontSizeMicroX1Point5"] = Math.Round(spaceMicro * 1.5);
            App.Current.Resources["fontSizeMicroX1Point6"] = Math.Round(spaceMicro * 1.6);
            App.Current.Resources["fontSizeMicroX1Point7"] = Math.Round(spaceMicro * 1.7);
            App.Current.Resources["fontSizeMicroX1Point8"] = Math.Round(spaceMicro * 1.8);
            App.Current.Resources["fontSizeMicroX1Point9"] = Math.Round(spaceMicro * 1.9);
        }
       
        /// <summary>
        /// The base setup runs first. The explicit pairs below then tie each listed view to its
        /// named view model instead of leaving it to the naming-convention lookup.
        /// </summary>
        protected override void ConfigureViewModelLocator()
        {
            base.ConfigureViewModelLocator();

            ViewModelLocationProvider.Register<Page_0_1_1, Page_0_1_1_ViewModel>();
            ViewModelLocationProvider.Register<Page_0_1_2, Page_0_1_2_ViewModel>();
            ViewModelLocationProvider.Register<Page_0_1_5, Page_0_1_5_ViewModel>();
            ViewModelLocationProvider.Register<Page_1_1_1, Page_1_1_1_ViewModel>();
            ViewModelLocationProvider.Register<Page_2_1_1, Page_2_1_1_ViewModel>();
            ViewModelLocationProvider.Register<Page_3_1_1, Page_3_1_1_ViewModel>();
            ViewModelLocationProvider.Register<Page_3_1_2, Page_3_1_2_ViewModel>();
            ViewModelLocationProvider.Register<Page_3_1_3, Page_3_1_3_ViewModel>();
            ViewModelLocationProvider.Register<Page_3_1_4, Page_3_1_4_ViewModel>();
            ViewModelLocationProvider.Register<Page_3_3_1, Page_3_3_1_ViewModel>();
            ViewModelLocationProvider.Register<Page_4_1_1, Page_4_1_1_ViewModel>();
            ViewModelLocationProvider.Register<Page_4_1_2, Page_4_1_2_ViewModel>();
            ViewModelLocationProvider.Register<Page_4_1_3, Page_4_1_3_ViewModel>();
            ViewModelLocationProvider.Register<Page_4_2_1, Page_4_2_1_ViewModel>();
            ViewModelLocationProvider.Register<Page_5_1_1, Page_5_1_1_ViewModel>();
            ViewModelLocationProvider.Register<Page_5_1_2, Page_5_1_2_ViewModel>();
            ViewModelLocationProvider.Register<Page_5_1_3, Page_5_1_3_ViewModel>();
            ViewModelLocationProvider.Register<Page_7_1_1, Page_7_1_1_ViewModel>();
            ViewModelLocationProvider.Register<Page_7_1_2, Page_7_1_2_ViewModel>();
            ViewModelLocationProvider.Register<Page_7_1_3, Page_7_1_3_ViewModel>();
            ViewModelLocationProvider.Register<Page_7_1_4, Page_7_1_4_ViewModel>();
            ViewModelLocationProvider.Register<Page_7_2_1, Page_7_2_1_ViewModel>();
            ViewModelLocationProvider.Register<Page_7_2_3, Page_7_2_3_ViewModel>();
            ViewModelLocationProvider.Register<Page_8_1_1, Page_8_1_1_ViewModel>();
            ViewModelLocationProvider.Register<Page_8_1_2, Page_8_1_2_ViewModel>();
            ViewModelLocationProvider.Register<Page_9_1_1, Page_9_1_1_ViewModel>();
            ViewModelLocationProvider.Register<Page_10_1_1, Page_10_1_1_ViewModel>();
            ViewModelLocationProvider.Register<Page_10_1_2, Page_10_1_2_ViewModel>();
            ViewModelLocationProvider.Register<Page_11_1_1, Page_11_1_1_ViewModel>();
            ViewModelLocationProvider.Register<Page_11_1_2, Page_11_1_2_ViewModel>();
            ViewModelLocationProvider.Register<Page_11_1_4, Page_11_1_4_ViewModel>();
            ViewModelLocationProvider.Register<Page_11_2_1, Page_11_2_1_ViewModel>();
            ViewModelLocationProvider.Register<Page_11_2_2, Page_11_2_2_ViewModel>();
            ViewModelLocationProvider.Register<Page_11_2_3, Page_11_2_3_ViewModel>();
            ViewModelLocationProvider.Register<Page_12_1_0, Page_12_1_0_ViewModel>();
            ViewModelLocationProvider.Register<Page_12_1_1, Page_12_1_1_ViewModel>();
            ViewModelLocationProvider.Register<Page_12_1_2, Page_12_1_2_ViewModel>();
            ViewModelLocationProvider.Register<Page_12_2_1, Page_12_2_1_ViewModel>();
            ViewModelLocationProvider.Register<Page_12_2_2, Page_12_2_2_ViewModel>();
            ViewModelLocationProvider.Register<Page_12_2_3, Page_12_2_3_ViewModel>();
            ViewModelLocationProvider.Register<Page_12_2_4, Page_12_2_4_ViewModel>();
            ViewModelLocationProvider.Register<Page_12_2_5, Page_12_2_5_ViewModel>();
            ViewModelLocationProvider.Register<Page_12_2_6, Page_12_2_6_ViewModel>();
            ViewModelLocationProvider.Register<Page_12_2_7, Page_12_2_7_ViewModel>();
            ViewModelLocationProvider.Register<Page_12_2_8, Page_12_2_8_ViewModel>();
            ViewModelLocationProvider.Register<Page_12_2_8_1, Page_12_2_8_1_ViewModel>();
            ViewModelLocationProvider.Register<Page_13_1_1, Page_13_1_1_ViewModel>();
            ViewModelLocationProvider.Register<Page_13_1_2, Page_13_1_2_ViewModel>();
            ViewModelLocationProvider.Register<Page_13_1_3, Page_13_1_3_ViewModel>();
            ViewModelLocationProvider.Register<Page_13_2_1, Page_13_2_1_ViewModel>();
            ViewModelLocationProvider.Register<Popup_3_2_3, Popup_3_2_3_ViewModel>();
            ViewModelLocationProvider.Register<Popup_PersonalInfo, Popup_PersonalInfo_ViewModel>();
            ViewModelLocationProvider.Register<Page_WebView, Page_WebView_ViewModel>();
            ViewModelLocationProvider.Register<Page_WebVideo, Page_WebVideo_ViewModel>();
            ViewModelLocationProvider.Register<Page_OAuth, Page_OAuth_ViewModel>();
        }

        /// <summary>
        /// Reopens the item in itemID, once, when the app returns to the foreground. Unlike the
        /// constructor, an expired OpenID date does not send the user to login here; only a missing
        /// token does. Any exception is swallowed.
        /// </summary>
        protected override void OnResume()
        {
            base.OnResume();
            try
            {

                // Only a pending item triggers anything here. An empty itemID leaves the current
                // page as it is.
                if (!string.IsNullOrEmpty(itemID) )
                    {
                    // Set even when the token is missing and login opens.
                    DataCentre.GetInstance().AutoLogin = true;
                    
                    // Unlike the launch paths, login here is opened without a DeepLink parameter.
                    if (string.IsNullOrEmpty(PRISALIN.Support.Settings.MemberToken))

                    {
                        NavigationService.NavigateAsync("/NavigationPage/Page_0_1_1");
                    }
                    else
                    {
                        // Runs the same background StockData refresh as the launch path.
                        _ = System.Threading.Tasks.Task.Run(async () => { await Request26(); });
                        NavigationParameters parameters = new NavigationParameters();
                        // CategoryID is the first character and ItemID the full id, as at launch.
                        parameters.Add("CategoryID", itemID.GetLeft(1));
                        parameters.Add("ItemID", itemID);
                        parameters.Add("Title", "訊息中心");
                        // There is no ternary step here. The if/else gives null for a MinValue
                        // date, otherwise the saved date.
                        DataCentre.GetInstance().MemberToken = PRISALIN.Support.Settings.MemberToken;
                        if (PRISALIN.Support.Settings.OpenIDExpiryDate == DateTime.MinValue)
                            DataCentre.GetInstance().OpenIDExpiryDate = null;
                        else
                            DataCentre.GetInstance().OpenIDExpiryDate = PRISALIN.Support.Settings.OpenIDExpiryDate;
                        // Same mapping as the launch constructor: L and G open Page_12_1_2, M and
                        // C open Page_12_1_1; other first characters leave the app where it is.
                        switch (itemID.GetLeft(1))
                        {
                            case "L":
                                NavigationService.NavigateAsync("/NavigationPage/Page_0_1_1/Page_1_1_1/Page_12_1_0/Page_12_1_2", parameters);
                                break;
                            case "G":
                                NavigationService.NavigateAsync("/NavigationPage/Page_0_1_1/Page_1_1_1/Page_12_1_0/Page_12_1_2", parameters);
                                break;
                            case "M":
                                NavigationService.NavigateAsync("/NavigationPage/Page_0_1_1/Page_1_1_1/Page_12_1_0/Page_12_1_1", parameters);
                                break;
                            case "C":
                                NavigationService.NavigateAsync("/NavigationPage/Page_0_1_1/Page_1_1_1/Page_12_1_0/Page_12_1_1", parameters);
                                break;
                        }
                    }
                    // Runs after both the login path and the message path. If an earlier step
                    // throws, the catch skips this clear and the next resume tries the same item
                    // again.
                    itemID = string.Empty;
                    }

            }
            catch (Exception)
            {
            }
            
        }

       

        /// <summary>
        /// Checks the stored Apple sign-in id on each start. Nothing happens when no
        /// IAppleSignInService is found, sign-in is unavailable or no id is stored. Any exception
        /// is caught and dropped.
        /// </summary>
        protected async override void OnStart()
        {
            base.OnStart();
            try
            {

                // Resolved on every start. The null check below skips the whole check when no
                // implementation is found.
                var appleSignInService = DependencyService.Get<IAppleSignInService>();

                if (appleSignInService != null)
                {
                    // Kept in the userId field and passed to the credential query below.
                    userId = await SecureStorage.GetAsync(AppleUserIdKey);

                    if (appleSignInService.IsAvailable && !string.IsNullOrEmpty(userId))
                    {
                        var credentialState = await appleSignInService.GetCredentialStateAsync(userId);

                        // Only Authorized, NotFound and Revoked are handled. Any other state does
                        // nothing.
                        switch (credentialState)
                        {
                            case AppleSignInCredentialState.Authorized:
                                // Credentioals are valid, user is authenticated
                                {
                                    
                                    break;
                                }
                            case AppleSignInCredentialState.NotFound:
                            case AppleSignInCredentialState.Revoked:
                                {
                                    // Signs out locally. The id is removed so later starts skip
                                    // the check, LoggedInKey is set false, and login opens as a
                                    // fresh stack. This is the only awaited navigation in the
                                    // class.
                                    SecureStorage.Remove(AppleUserIdKey);
                                    Preferences.Set(LoggedInKey, false);
                                    await NavigationService.NavigateAsync("/NavigationPage/Page_0_1_1");
									break;
                                }
                        }
                    }
                    
                }

            }
            catch (Exception)
            {
            }

        }



        /// <summary>
        /// Does the same work as GetInitializeData but can be awaited. It returns true once
        /// StockData is stored, and the callers in this class discard the result.
        /// </summary>
        private async System.Threading.Tasks.Task<bool> Request26()
        {
            PRISALIN.Support.DataCentre.GetInstance().StockData = await PRISALIN.Support.ApiCentre.GetInstance().Request26();
            return true;
        }
    }
}
