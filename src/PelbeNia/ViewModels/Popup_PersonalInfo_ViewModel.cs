/*
 * Gives the personal info popup a view model that only stores the navigation, dialog and
 * dependency services. It therefore gets the dialog, loading and navigation helpers of
 * Page_Base_ViewModel and adds no state of its own.
 */
using PelbeNia.Views;
using Prism.Commands;
using Prism.Navigation;
using Prism.Services;
using Rg.Plugins.Popup.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;

namespace PelbeNia.ViewModels
{
    [Preserve(AllMembers = true)]
    public class Popup_PersonalInfo_ViewModel : Page_Base_ViewModel
    {
        public Popup_PersonalInfo_ViewModel(INavigationService navigationService,
                                      IPageDialogService pageDialogService,
                                      IDependencyService dependencyService)
        {
            NavigationService = navigationService;
            PageDialogService = pageDialogService;
            DependencyService = dependencyService;
        }
    }
}
