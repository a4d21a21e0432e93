/*
 * Holds only the navigation, dialog and dependency services passed in, storing each in the base
 * view model's properties, and has no bindable state or requests of its own.
 */
namespace PelbeNia.ViewModels {
    using Prism.Navigation;
    using Prism.Services;

    public class View_3_3_1_7_ViewModel : View_3_3_1_0_Base_ViewModel {
        public View_3_3_1_7_ViewModel( 
            INavigationService navigationService, IPageDialogService pageDialogService,
            IDependencyService dependencyService ) {
            NavigationService = navigationService;
            PageDialogService = pageDialogService;
            DependencyService = dependencyService;
        }
    }
}
