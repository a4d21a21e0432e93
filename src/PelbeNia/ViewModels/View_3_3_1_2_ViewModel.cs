/*
 * Loads one list of IC_O_08_Datum records for a stock and exposes it for binding through Datums
 * and Visible. Request08 fetches the data through ApiCentre under the RequestType guard kept by
 * the base view model. On a verified response it caches the list in _list and also publishes it.
 * Activate and Deactivate rebuild Datums from that cache and clear it, so a page shown again gets
 * the last loaded rows back without a new request.
 */
namespace PelbeNia.ViewModels {
    using PelbeNia.Models;
    using PRISALIN.Support;
    using Prism.Navigation;
    using Prism.Services;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Threading.Tasks;

    public class View_3_3_1_2_ViewModel : View_3_3_1_0_Base_ViewModel {
        bool _visible;
        public bool Visible {
            get => _visible;
            set => SetProperty(ref _visible, value);
        }

        ObservableCollection<IC_O_08_Datum> _datums;
        public ObservableCollection<IC_O_08_Datum> Datums {
            get => _datums;
            set => SetProperty(ref _datums, value);
        }

        /// <summary>
        /// Holds the last successful response list; it outlives Deactivate because Datums is always
        /// built as a separate collection around it.
        /// </summary>
        List<IC_O_08_Datum> _list = new List<IC_O_08_Datum>();

        public View_3_3_1_2_ViewModel( 
            INavigationService navigationService, IPageDialogService pageDialogService,
            IDependencyService dependencyService ) {
            NavigationService = navigationService;
            PageDialogService = pageDialogService;
            DependencyService = dependencyService;
        }
        
        protected override void Activate() {
            base.Activate();
            Visible = true;
            // The ObservableCollection constructor copies the items of _list, so the Clear in
            // Deactivate empties only this copy and not the cache.
            Datums =  new ObservableCollection<IC_O_08_Datum>( _list );
        }

        protected override void Deactivate() {
            base.Deactivate();
            Datums.Clear();
            Visible = false;
        }

        public async Task<bool> Request08( string stockId ) {
            // Any state other than NONE turns the call away with true and no new API call; only
            // the LOADING state re-shows the loading indicator.
            if ( RequestType != ERequestType.NONE ) {
                if ( RequestType == ERequestType.LOADING )
                    await ShowLoad();
                return true;
            }
            RequestType = ERequestType.LOADING;

            // The indicator is shown only while the page is active, but the request itself goes
            // out either way.
            if ( Active )
                await ShowLoad();

            var response =
                await ApiCentre.GetInstance().Request08( stockId: stockId );
            // On a failed check the method returns false without calling HideLoad and leaves
            // Datums and _list unchanged.
            if ( await VerifyResponse( response: response, toast: true ) ) {
                _list = response.dataList;
                Datums = new ObservableCollection<IC_O_08_Datum>( response.dataList );
                await HideLoad();
                return true;
            }
            return false;
        }

    }
}
