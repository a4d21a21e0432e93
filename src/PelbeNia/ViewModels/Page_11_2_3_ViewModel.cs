/*
 * Shows the bound accounts handed over by Page_11_2_1 and offers two ways out: back to the binding
 * page or home.
 */
using System.Collections.ObjectModel;
using System.Windows.Input;
using PelbeNia.Models;
using Prism.Commands;
using Prism.Navigation;
using Prism.Services;

namespace PelbeNia.ViewModels
{
    /// <summary>
    /// 綁定完成：列出 Page_11_2_1 傳來的已綁定帳號。
    /// </summary>
    public class Page_11_2_3_ViewModel : Page_Base_ViewModel, INavigatingAware
    {
        private ObservableCollection<TabObject> _AccountBinded = new ObservableCollection<TabObject>();
        public ObservableCollection<TabObject> AccountBinded
        {
            get => _AccountBinded;
            set => SetProperty(ref _AccountBinded, value);
        }

        public ICommand BackToHomeCommand { get; private set; }

        public ICommand ContiuneBindCommand { get; private set; }

        public Page_11_2_3_ViewModel(INavigationService navigationService, IPageDialogService pageDialogService, IDependencyService dependencyService)
        {
            NavigationService = navigationService;
            PageDialogService = pageDialogService;
            DependencyService = dependencyService;

            Title = "帳號綁定";

            BackToHomeCommand = new DelegateCommand(async () =>
            {
                // The leading "/" makes an absolute navigation, which replaces the whole page
                // stack with NavigationPage and Page_1_1_1, so back no longer leads to the binding
                // pages.
                await NavigationService.NavigateAsync("/NavigationPage/Page_1_1_1");
            });

            // 回到帳號綁定頁
            ContiuneBindCommand = BackCommand;
        }

        public void OnNavigatingTo(NavigationParameters parameters)
        {
            // Anything that is not such a collection keeps the empty list; a match takes
            // Page_11_2_1's own collection instance, not a copy.
            if (parameters["AccountBinded"] is ObservableCollection<TabObject> binded)
            {
                AccountBinded = binded;
            }
        }
    }
}
