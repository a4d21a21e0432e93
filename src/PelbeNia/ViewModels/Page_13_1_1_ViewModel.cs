/*
 * Menu page for 雲端策略. The constructor only stores the three Prism services on the base view model
 * and sets the title, so it loads nothing and keeps no state of its own.
 */
using Prism.Navigation;
using Prism.Services;
using Xamarin.Forms;

namespace PelbeNia.ViewModels
{
    /// <summary>
    /// 雲端策略 menu; its entries open their pages through NavigateCommand.
    /// </summary>
    public class Page_13_1_1_ViewModel : Page_Base_ViewModel
    {
        public Page_13_1_1_ViewModel(INavigationService navigationService, IPageDialogService pageDialogService, IDependencyService dependencyService)
        {
            NavigationService = navigationService;
            PageDialogService = pageDialogService;
            DependencyService = dependencyService;
            Title = "雲端策略";
        }
    }
}
