/*
 * Drives the account binding page: it shows the current login type, splits the login methods into
 * bound ones and ones still open to binding, and starts the binding pages. AccountBinded and
 * OtherBind are rebuilt whole from Request64 each time it succeeds, both on first appearance and
 * after a bind. The bound list handed to Page_11_2_3 is the same collection instance, not a copy.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using PelbeNia.Models;
using PelbeNia.Views;
using PRISALIN.Support;
using Prism.Commands;
using Prism.Navigation;
using Prism.Services;
using Toolbox.Interface;
using Utility.Toolbox.Extensions;

namespace PelbeNia.ViewModels
{
    /// <summary>
    /// 帳號綁定：目前的登入方式、已綁定的帳號 (Request64)，以及可綁定的會員帳號與 LINE。
    /// 會員帳號經 Page_0_1_2（IsBinding）返回 {Token}，LINE 經 Page_OAuth 返回 {Line}，之後到 Page_11_2_3。
    /// </summary>
    public class Page_11_2_1_ViewModel : Page_Base_ViewModel, INavigatedAware
    {
        private TabObject _LoginInfo = new TabObject();
        public TabObject LoginInfo
        {
            get => _LoginInfo;
            set => SetProperty(ref _LoginInfo, value);
        }

        private ObservableCollection<TabObject> _AccountBinded = new ObservableCollection<TabObject>();
        public ObservableCollection<TabObject> AccountBinded
        {
            get => _AccountBinded;
            set => SetProperty(ref _AccountBinded, value);
        }

        private ObservableCollection<TabObject> _OtherBind = new ObservableCollection<TabObject>();
        public ObservableCollection<TabObject> OtherBind
        {
            get => _OtherBind;
            set => SetProperty(ref _OtherBind, value);
        }

        /// <summary>
        /// 參數為 LoginTypeEnum
        /// </summary>
        public ICommand BindingAccountCommand { get; private set; }

        public Page_11_2_1_ViewModel(INavigationService navigationService, IPageDialogService pageDialogService, IDependencyService dependencyService)
        {
            NavigationService = navigationService;
            PageDialogService = pageDialogService;
            DependencyService = dependencyService;

            Title = "帳號綁定";

            // 只在第一次出現時讀取，綁定後返回本頁仍保留剛綁定的帳號
            AppearingCommand = new DelegateCommand(async () =>
            {
                // Loaded is set only from Request64's result, so after a failed load the page
                // tries again the next time it appears.
                if (Loaded)
                    return;

                await ShowLoading();
                // The current login type comes from DataCentre, not the server, so it is shown
                // even when Request64 fails.
                LoginInfo = CreateTab(DataCentre.GetInstance().LoginInfo.LoginType);
                Loaded = await Request64();
                await HideLoading();
            });

            BindingAccountCommand = new DelegateCommand<object>(async (obj) =>
            {
                NavigationParameters parameters = new NavigationParameters();
                // The unboxing cast throws if the parameter is not a LoginTypeEnum; any other
                // type, FB included, matches no case and opens nothing.
                switch ((LoginTypeEnum)obj)
                {
                    case LoginTypeEnum.Account:
                        parameters.Add("IsBinding", true);
                        await NavigationService.NavigateAsync("Page_0_1_2", parameters);
                        break;

                    case LoginTypeEnum.Line:
                        parameters.Add("LoginType", Page_OAuth_ViewModel.AuthorizationType.Line);
                        await NavigationService.NavigateAsync("Page_OAuth", parameters);
                        break;
                }
            });
        }

        /// <summary>
        /// 依伺服器的綁定 (Request64) 列出已綁定與可綁定的帳號。
        /// </summary>
        private async Task<bool> Request64()
        {
            var result = await ApiCentre.GetInstance().Request64("");
            if (result != null && result.result == "0")
            {
                // Pairs each login type with its flag from the reply, where "1" means bound.
                var binds = new[] { (LoginTypeEnum.Account, result.bindAccount), (LoginTypeEnum.FB, result.bindFb), (LoginTypeEnum.Line, result.bindLine) };
                AccountBinded = binds.Where(b => b.Item2 == "1").Select(b => CreateTab(b.Item1)).ToObservableCollection();
                // FB is listed when bound but never offered for binding. With bindAccount "1",
                // bindFb "0" and bindLine "0", AccountBinded holds Account and OtherBind holds
                // Line only.
                OtherBind = binds.Where(b => b.Item1 != LoginTypeEnum.FB && b.Item2 != "1").Select(b => CreateTab(b.Item1)).ToObservableCollection();
                return true;
            }
            // A failed reply shows its message as a toast and leaves both lists as they were.
            DependencyService.Get<IDevice>().ToastMessage(result?.message);
            return false;
        }

        private static TabObject CreateTab(LoginTypeEnum type)
        {
            // Tag keeps the LoginTypeEnum itself next to the shown name and image.
            return new TabObject() { Title = type.GetName(), ImageBase64 = type.GetDescription(), Tag = type };
        }

        public void OnNavigatedFrom(NavigationParameters parameters)
        {
        }

        /// <summary>
        /// 綁定頁返回時（{Token} 或 {Line}）將該帳號綁定到伺服器，再依伺服器的綁定開啟綁定完成頁。
        /// </summary>
        public async void OnNavigatedTo(NavigationParameters parameters)
        {
            // A Token wins over a Line parameter if both came; any other arrival, such as a return
            // from Page_11_2_3, carries neither and does nothing.
            var type = parameters.ContainsKey("Token") ? LoginTypeEnum.Account : parameters.ContainsKey("Line") ? LoginTypeEnum.Line : LoginTypeEnum.None;
            if (type == LoginTypeEnum.None)
                return;

            // A Line parameter that is not a User sends a null bindId.
            var response = await ApiCentre.GetInstance().Request65(type, type == LoginTypeEnum.Account ? parameters["Token"] as string : (parameters["Line"] as User)?.Id);
            // Request64 runs only after the bind is accepted, and Page_11_2_3 opens only if both
            // succeed, so it always receives the refreshed list.
            if (!await VerifyResponse(response) || !await Request64())
                return;

            NavigationParameters param = new NavigationParameters();
            param.Add("AccountBinded", AccountBinded);
            await NavigationService.NavigateAsync("Page_11_2_3", param);
        }
    }
}
