using PelbeNia.Models;
using PelbeNia.Views;
using PRISALIN.Support;
using Prism.Commands;
using Prism.Navigation;
using Prism.Services;
using System;
using System.Windows.Input;

namespace PelbeNia.ViewModels
{
    /// <summary> 登入首頁: 會員帳號登入 or LINE登入 </summary>
    public class Page_0_1_1_ViewModel : Page_Base_ViewModel, INavigatedAware
    {
        /// <summary> 會員帳號登入 </summary>
        public ICommand AccountLoginCommand { get; private set; }
        /// <summary> LINE登入 </summary>
        public ICommand LineLoginCommand { get; private set; }

        public Page_0_1_1_ViewModel(INavigationService navigationService, IPageDialogService pageDialogService, IDependencyService dependencyService)
        {
            NavigationService = navigationService;
            PageDialogService = pageDialogService;
            DependencyService = dependencyService;

            AccountLoginCommand = new DelegateCommand(async () =>
            {
                await NavigationService.NavigateAsync("Page_0_1_2");
            });

            // Page_OAuth goes back here with the LINE user under "Line".
            LineLoginCommand = new DelegateCommand(async () =>
            {
                var parameters = new NavigationParameters();
                parameters.Add("LoginType", Page_OAuth_ViewModel.AuthorizationType.Line);
                await NavigationService.NavigateAsync("Page_OAuth", parameters);
            });
        }

        /// <summary> [ 外.離頁時會呼叫 ] </summary>
        public void OnNavigatedFrom(NavigationParameters parameters)
        {
        }

        /// <summary> [ 外.每次到當前頁面都會呼叫 ] </summary>
        public async void OnNavigatedTo(NavigationParameters parameters)
        {
            // The server signs in the member whose LINE is bound to this LINE user, and the app goes
            // on as after an account login: the disclaimer until it is accepted, then the home page.
            // A LINE user bound to no member gets the server's message and stays here.
            if (parameters.ContainsKey("Line") && parameters["Line"] is User user)
            {
                var response = await ApiCentre.GetInstance().Request66(user.Id);
                if (!await VerifyResponse(response))
                    return;

                //會員TOKEN、H5綁定TOKEN
                Settings.MemberToken = response.memberToken;
                Settings.H5Token = response.h5Token;
                Settings.OpenIDExpiryDate = DateTime.MinValue;
                DataCentre.GetInstance().MemberToken = response.memberToken;
                DataCentre.GetInstance().OpenIDExpiryDate = null;
                DataCentre.GetInstance().LoginInfo.LoginType = LoginTypeEnum.Line;

                await NavigationService.NavigateAsync(Settings.ShowDisclaimerState ? "Page_0_1_5" : "/NavigationPage/Page_1_1_1");
            }
        }
    }
}
