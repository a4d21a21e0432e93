using System.Windows.Input;
using Prism.Commands;
using Prism.Navigation;
using Prism.Services;
using Xamarin.Forms;

namespace PelbeNia.ViewModels
{
    /// <summary>
    /// 觸發策略: the cloud strategies of Page_13_1_2 that pick at least one stock; a tap opens the
    /// strategy's result on Page_7_2_3.
    /// </summary>
    public class Page_13_2_1_ViewModel : Page_13_1_2_ViewModel
    {
        public ICommand StrategyCommand { get; private set; }

        public Page_13_2_1_ViewModel(INavigationService navigationService, IPageDialogService pageDialogService, IDependencyService dependencyService)
            : base(navigationService, pageDialogService, dependencyService)
        {
            Title = "觸發策略";

            StrategyCommand = new DelegateCommand<object>(async (obj) =>
            {
                if (obj is Page_13_1_2_Data strategy)
                    await NavigationService.NavigateAsync("Page_7_2_3", new NavigationParameters { { "member_strategy_id", strategy.ID } });
            });
        }

        protected override bool IsListed(Page_13_1_2_Data strategy) => strategy.Count > 0;
    }
}
