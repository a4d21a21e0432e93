using Prism.Navigation;
using Prism.Services;
using Xamarin.Forms;

namespace PelbeNia.ViewModels
{
    /// <summary>
    /// Holds only the title; the page's two lists get their rows from its code-behind.
    /// </summary>
    public class Page_11_2_2_ViewModel : Page_Base_ViewModel
    {
        public Page_11_2_2_ViewModel(
            INavigationService navigationService,
            IPageDialogService pageDialogService,
            IDependencyService dependencyService)
        {
            NavigationService = navigationService;
            PageDialogService = pageDialogService;
            DependencyService = dependencyService;
            Title = "帳號綁定";
        }
    }
}
