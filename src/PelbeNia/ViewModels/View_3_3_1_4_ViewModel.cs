/*
 * Loads IC_O_10R_Datum rows for a stock over one of three periods, picked by tab, and exposes them
 * through Datums, Tabs, Position and Visible. Setting Position makes the constructor's
 * PropertyChanged handler clear the RequestType guard and call Request10 with that tab's period
 * code and the stock id saved by the previous call. Request10 stores the requested period in
 * _period and drops any reply whose period is no longer the latest. An accepted list is cached in
 * _list, which Activate republishes and which Deactivate's Clear leaves intact.
 */
namespace PelbeNia.ViewModels {
    using PelbeNia.Models;
    using PRISALIN.Support;
    using Prism.Navigation;
    using Prism.Services;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.ComponentModel;
    using System.Threading.Tasks;
    using System.Windows.Input;
    using Xamarin.Forms;
    public class View_3_3_1_4_ViewModel : View_3_3_1_0_Base_ViewModel {
        int _position;
        public int Position {
            get => _position;
            set => SetProperty( ref _position, value );
        }
        bool _visible;
        public bool Visible {
            get => _visible;
            set => SetProperty( ref _visible, value );
        }
        ObservableCollection<IC_O_10R_Datum> _datums;
        public ObservableCollection<IC_O_10R_Datum> Datums {
            get => _datums;
            set => SetProperty( ref _datums, value );
        }

        ObservableCollection<string> _tabs;
        public ObservableCollection<string> Tabs {
            get => _tabs;
            set => SetProperty( ref _tabs, value );
        }

        public ICommand TabCommand { get; private set; }


        string _stockId = "";
        // The period of the latest request; a reply to an earlier one is dropped.
        string _period = "";
        List<IC_O_10R_Datum> _list = new List<IC_O_10R_Datum>();

        public View_3_3_1_4_ViewModel( 
            INavigationService navigationService, IPageDialogService pageDialogService,
            IDependencyService dependencyService ) {
            NavigationService = navigationService;
            PageDialogService = pageDialogService;
            DependencyService = dependencyService;

            // Index 0 sends "M", 1 "Q" and 2 "Y", so the same code sits at a different index here
            // than in the six-tab view.
            Tabs = new ObservableCollection<string>() {
                "月",
                "季",
                "年"
            };

            PropertyChanged += async ( object s, PropertyChangedEventArgs e ) => {
                if ( e .PropertyName == nameof( Position ) ) {
                    // Clearing the guard lets a tab switch request new data even after an earlier
                    // load, or during one, whose reply is then dropped.
                    RequestType = ERequestType.NONE;
                    // Values outside 0 to 2 leave the guard cleared with no request sent.
                    switch ( Position ) {
                        case 0:
                            await Request10( _stockId, "M" );
                            break;
                        case 1:
                            await Request10( _stockId, "Q" );
                            break;
                        case 2:
                            await Request10( _stockId, "Y" );
                            break;
                    }
                }
            };
        }

        protected override void Activate() {
            base.Activate();
            Visible = true;
            Datums =  new ObservableCollection<IC_O_10R_Datum>( _list );
        }

        protected override void Deactivate() {
            base.Deactivate();
            Datums.Clear();
            Visible = false;
        }
        public async Task<bool> Request10( string stockId, string period ) {
            // Saved before the guard, so a turned-away call still sets the stock id that later tab
            // switches use.
            _stockId = stockId;
            
            if ( RequestType != ERequestType.NONE ) {
                if ( RequestType == ERequestType.LOADING )
                    await ShowLoad();
                return true;
            }
            RequestType = ERequestType.LOADING;

            // The loading indicator appears only for an active page; an inactive one still
            // fetches.
            if ( Active )
                await ShowLoad();

            // For example, the "M" request is awaiting its reply and the user taps index 1.
            // _period becomes "Q", so the later "M" reply fails the comparison and returns false,
            // leaving the "Q" request to fill Datums and hide the indicator.
            _period = period;
            var response =
                await ApiCentre.GetInstance().Request10( stockId: stockId, period: period );
            if ( period != _period )
                return false;
            if ( await VerifyResponse( response: response, toast: true ) ) {
                // _list and Datums come from the same response but are separate collections, so
                // clearing Datums on Deactivate keeps the cache.
                _list = response.dataList;
                Datums = new ObservableCollection<IC_O_10R_Datum>( response.dataList );
                await HideLoad();
                return true;
            }
            return false;
        }

    }
}
