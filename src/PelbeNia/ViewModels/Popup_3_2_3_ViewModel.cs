/*
 * Holds the group name shown by a popup, starting at "111", and raises change notification through
 * SetProperty when it is set. The constructor stores the navigation, dialog and dependency
 * services in the base class properties. Both navigation callbacks take no action, so no
 * navigation parameter reaches GroupName.
 */
using System.Windows.Input;
using Prism.Commands;
using Prism.Navigation;
using Prism.Services;

namespace PelbeNia.ViewModels
{
    public class Popup_3_2_3_ViewModel : Page_Base_ViewModel, INavigatedAware
    {
        private string _groupName = "111";

        public string GroupName
        {
            get => _groupName;
            set => SetProperty(ref _groupName, value);
        }


        #region Command

        public ICommand CancelCommand { private set; get; }
        public ICommand ConfirmCommand { private set; get; }

        #endregion


        public Popup_3_2_3_ViewModel(INavigationService navigationService,
            IPageDialogService pageDialogService,
            IDependencyService dependencyService)
        {
            NavigationService = navigationService;
            PageDialogService = pageDialogService;
            DependencyService = dependencyService;
        }

        public void OnNavigatedFrom(NavigationParameters parameters)
        {
        }

        public void OnNavigatedTo(NavigationParameters parameters)
        {
        }
    }
}
