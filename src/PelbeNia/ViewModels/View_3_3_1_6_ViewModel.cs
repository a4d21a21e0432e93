/*
 * Fetches IC_O_07R_Setup entries for a stock with Request07 and exposes them through Datums.
 * Unlike the tabbed views, it keeps no cached list and no Visible flag and does not override
 * Activate or Deactivate. Datums therefore stays null until the first verified response and then
 * keeps the last one.
 */
namespace PelbeNia.ViewModels {
    using PelbeNia.Models;
    using PRISALIN.Support;
    using Prism.Navigation;
    using Prism.Services;
    using System.Collections.ObjectModel;
    using System.Threading.Tasks;
    public class View_3_3_1_6_ViewModel : View_3_3_1_0_Base_ViewModel {

        ObservableCollection<IC_O_07R_Setup> _datums;
        public ObservableCollection<IC_O_07R_Setup> Datums {
            get => _datums;
            set => SetProperty( ref _datums, value );
        }

        public View_3_3_1_6_ViewModel( 
            INavigationService navigationService, IPageDialogService pageDialogService,
            IDependencyService dependencyService ) {
            NavigationService = navigationService;
            PageDialogService = pageDialogService;
            DependencyService = dependencyService;
        }


        public async Task<bool> Request07( string stockId ) {
            // Once RequestType leaves NONE, later calls return true without contacting the API,
            // and this class never sets it back to NONE.
            if ( RequestType != ERequestType.NONE ) {
                if ( RequestType == ERequestType.LOADING )
                    await ShowLoad();
                return true;
            }
            RequestType = ERequestType.LOADING;

            if ( Active )
                await ShowLoad();

            RequestType = ERequestType.LOADING;            
            var response =
                await ApiCentre.GetInstance().Request07( stockId );

            if ( await VerifyResponse( response: response, toast: true ) ) {
                // Rows come from response.IC_O_07R_Datums, not from a dataList as in the sibling
                // views.
                Datums = new ObservableCollection<IC_O_07R_Setup>( response.IC_O_07R_Datums );
                await HideLoad();
                return true;
            }
            return false;
        }
    }
}
