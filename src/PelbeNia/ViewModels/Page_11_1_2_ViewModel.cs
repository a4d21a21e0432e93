/*
 * Backs the settings page, where the user edits birthday, mobile, email and gender. On appearing
 * it copies those values from DataCentre's LoginInfo and, when the new feature is on, fetches
 * which accounts are bound through Request64 and shows each as an icon. Confirm validates mobile
 * and email, writes all four fields back into LoginInfo, and goes back with a "save" parameter set
 * to true. The account page reads that flag and sends LoginInfo to the server when it disappears,
 * so this page saves nothing on the server itself.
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
using System.Text.RegularExpressions;
using System.Windows.Input;
using Toolbox.Interface;
using Utility.Toolbox.Extensions;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace PelbeNia.ViewModels
{
    public class Page_11_1_2_ViewModel : Page_Base_ViewModel
    {
        #region Property

        /// <summary>
        /// Turned off on appearing once birthday, mobile and email all have values.
        /// </summary>
        bool _enabled = true;
        public bool Enabled
        {
            get => _enabled;
            set => SetProperty(ref _enabled, value);
        }

        /// <summary>
        /// Holds the gender as a flag: true is stored as "M" and false as "F" on Confirm.
        /// </summary>
        bool _genderVisible = true;
        public bool GenderVisible
        {
            get => _genderVisible;
            set => SetProperty(ref _genderVisible, value);
        }

        string _birthday ="";
        public string Birthday
        {
            get => _birthday;
            set => SetProperty(ref _birthday, value);
        }

        string _mobile = "";
        public string Mobile
        {
            get => _mobile;
            set => SetProperty(ref _mobile, value);
        }

        string _email = "";
        public string Email
        {
            get => _email;
            set => SetProperty(ref _email, value);
        }

        ObservableCollection<object> _startdate;
        public ObservableCollection<object> StartDate
        {
            get => _startdate;
            set => SetProperty(ref _startdate, value);
        }

        /// <summary>
        /// Holds icon resource names, one for each bound account type, in the order member, social,
        /// messaging.
        /// </summary>
        ObservableCollection<string> _AccountBinds;
        public ObservableCollection<string> AccountBinds
        {
            get => _AccountBinds;
            set => SetProperty(ref _AccountBinds, value);
        }
        #endregion

        #region Command

        public ICommand ConfirmCommand { get; private set; }

        public ICommand CancelCommand { get; private set; }

        public ICommand GenderCommand { get; private set; }

        public ICommand DatePickerOKCommand { get; private set; }

        public ICommand AccountBindCommand { get; private set; }

        #endregion
        public Page_11_1_2_ViewModel(INavigationService navigationService, IPageDialogService pageDialogService, IDependencyService dependencyService)
        {
            NavigationService = navigationService;
            PageDialogService = pageDialogService;
            DependencyService = dependencyService;
            Title = "我的設定";

            AppearingCommand = new DelegateCommand(async () =>
           {

               // The loading indicator wraps both the local copy and the optional network call,
               // and HideLoading runs after either path.
               await ShowLoading();

               Birthday = DataCentre.GetInstance().LoginInfo.Birthday;
               Mobile = DataCentre.GetInstance().LoginInfo.Mobile;
               Email = DataCentre.GetInstance().LoginInfo.Email;
               GenderVisible =  DataCentre.GetInstance().LoginInfo.IsMale;

               if(!string.IsNullOrEmpty(Birthday) && !string.IsNullOrEmpty(Mobile) && !string.IsNullOrEmpty(Email))
               {
                    Enabled = false ;
               }

               // IsNewFeature comes from the base view model; when it is off, AccountBinds keeps
               // its previous value, which may be null.
               if(IsNewFeature)
               {
                    var result = await ApiCentre.GetInstance().Request64("");

                    if(result.result == "0")
                    {
                        ObservableCollection<string> bind = new ObservableCollection<string>();

                        if (result.bindAccount == "1")
                            bind.Add("icon_s_mem");

                        if (result.bindFb == "1")
                            bind.Add("icon_s_fb");

                        if (result.bindLine == "1")
                            bind.Add("icon_s_line");

                        AccountBinds = bind; 
                    }
                    else
                    {
                        // On failure the server's message is toasted and an empty list replaces
                        // any earlier icons.
                        DependencyService.Get<IDevice>().ToastMessage(result.message);
                        AccountBinds = new ObservableCollection<string>();
                    }

                    
               }

                await HideLoading();
           });

            ConfirmCommand = new DelegateCommand(async () =>
           {
                // The pattern wants "0", one or more "9"s, then exactly eight digits; "0912345678"
                // matches as 0, 9, then 12345678.
                var mobileRegex = new Regex(@"^09+[0-9]{8}$");

                Email = Email.Trim();
                bool verify = true;
                // An empty mobile number is accepted; only a non-empty one is checked against the
                // pattern.
                if (verify && !string.IsNullOrEmpty(Mobile) && !mobileRegex.IsMatch(Mobile))
                {
                    verify = false;
                    DependencyService.Get<IDevice>().ToastMessage("手機號碼不符合格式");
                }
                // The email is checked only if the mobile passed, so at most one error toast
                // appears per Confirm.
                if (verify && !string.IsNullOrEmpty(Email))
                {
                    if (!Email.CheckEmail())
                    {
                        verify = false;
                        DependencyService.Get<IDevice>().ToastMessage("Email不符合格式");
                    }
                }
                if (verify)
                {
                    // Values go only into the shared LoginInfo; the save=true parameter makes the
                    // account page send them when it next disappears.
                    DataCentre.GetInstance().LoginInfo.Birthday = Birthday ;
                    DataCentre.GetInstance().LoginInfo.Mobile = Mobile ;
                    DataCentre.GetInstance().LoginInfo.Email = Email;
                    DataCentre.GetInstance().LoginInfo.Gender = GenderVisible ? "M" : "F";

                    NavigationParameters p = new NavigationParameters();
                    p.Add("save", true);
                    await NavigationService.GoBackAsync(p);
                }
            });
            CancelCommand = new DelegateCommand(async () =>
           {
               await NavigationService.GoBackAsync();
            });
            // The command parameter is a string, converted with GetBool, so a view can bind two
            // buttons with fixed parameters.
            GenderCommand = new DelegateCommand<string>((visible) =>
            {
                GenderVisible = visible.GetBool();
            });
            // Only a DateTime parameter is taken, and it is written as yyyy/MM/dd; any other
            // parameter leaves Birthday unchanged.
            DatePickerOKCommand = new DelegateCommand<object>((obj) =>
            {
                try
                {
                    if (obj is DateTime)
                    {
                        DateTime date = (DateTime)obj;
                        Birthday = date.ToString("yyyy/MM/dd");
                    }
                }
                catch (Exception e)
                {
                }
            });
            AccountBindCommand = new DelegateCommand(() =>
            {
                // The navigation task is not awaited, so the command returns before the navigation
                // finishes.
                NavigationService.NavigateAsync("Page_11_2_1");
            });
        }
    }
}
