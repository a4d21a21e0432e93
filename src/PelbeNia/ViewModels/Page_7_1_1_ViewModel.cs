using PelbeNia.Support;
using PelbeNia.Toolbox.Interface;
using PelbeNia.Views;
using Prism.Commands;
using Prism.Navigation;
using Prism.Services;
using Rg.Plugins.Popup.Extensions;
using System.Windows.Input;
using Xamarin.Forms;

namespace PelbeNia.ViewModels
{
    /// <summary>
    /// 策略選股 for a member with no strategy yet: see the example, or build one's own strategy.
    /// </summary>
    public class Page_7_1_1_ViewModel : Page_Base_ViewModel
    {
        /// <summary> 打造專屬我的選股策略 </summary>
        public ICommand MyStrategyCommand { get; private set; }
        /// <summary> 查看範例策略 </summary>
        public ICommand ExampleCommand { get; private set; }

        public Page_7_1_1_ViewModel(INavigationService navigationService, IPageDialogService pageDialogService, IDependencyService dependencyService)
        {
            NavigationService = navigationService;
            PageDialogService = pageDialogService;
            DependencyService = dependencyService;
            Title = "策略選股";

            AppearingCommand = new DelegateCommand(() =>
            {
                DependencyService.Get<IDataFridgeCentre>().HttpDataFridge(DataFridgeEnum.strategyStockPickingMenu, "");
            });

            // A new strategy starts from no conditions.
            MyStrategyCommand = new DelegateCommand(async () =>
            {
                var parameters = new NavigationParameters();
                parameters.Add("is_new", true);
                await NavigationService.NavigateAsync("Page_7_1_4", parameters);
            });

            // The example is the strategy guide: the condition picker, then the strategy list.
            ExampleCommand = new DelegateCommand(async () =>
            {
                DependencyService.Get<IDataFridgeCentre>().HttpDataFridge(DataFridgeEnum.strategyStockPickingExample, "");
                if (Application.Current.MainPage is NavigationPage page)
                {
                    await page.Navigation.PushPopupAsync(new Popup_Guide { GuideDetail = { "guide_7_1_0", "guide_7_0_0" } });
                }
            });
        }
    }
}
