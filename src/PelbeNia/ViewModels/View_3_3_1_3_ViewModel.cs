/*
 * Loads IC_O_09R_Datum rows for a stock over one of six periods, chosen by tab, and exposes them
 * through Datums, Tabs, Position and Visible. Changing Position fires the PropertyChanged handler
 * set up in the constructor. That handler clears the RequestType guard and calls Request09 with
 * the period code for the tab and the stock id kept from the last call. Request09 records the
 * period it asked for in _period, so when replies come back out of order only the latest period's
 * reply is shown. The accepted list is cached in _list and republished by Activate after
 * Deactivate clears Datums.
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
    public class View_3_3_1_3_ViewModel : View_3_3_1_0_Base_ViewModel {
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
        ObservableCollection<IC_O_09R_Datum> _datums;
        public ObservableCollection<IC_O_09R_Datum> Datums {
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
        List<IC_O_09R_Datum> _list = new List<IC_O_09R_Datum>();

        public View_3_3_1_3_ViewModel( 
            INavigationService navigationService, IPageDialogService pageDialogService,
            IDependencyService dependencyService ) {
            NavigationService = navigationService;
            PageDialogService = pageDialogService;
            DependencyService = dependencyService;

            // Tab order must match the Position switch below: index 0 sends "D", 1 "W", 2 "M", 3
            // "Q", 4 "H" and 5 "Y".
            Tabs = new ObservableCollection<string>() {
                "日",
                "週",
                "月",
                "季",
                "半年",
                "年"
            };

            // The async handler runs on every property change but acts only on Position, and it
            // reuses _stockId rather than taking a stock id of its own.
            PropertyChanged += async ( object s, PropertyChangedEventArgs e ) => {
                if ( e .PropertyName == nameof( Position ) ) {
                    // Resetting the guard lets a tab switch send a request even while an earlier
                    // one is loading or has finished; the earlier one's reply is then dropped.
                    RequestType = ERequestType.NONE;
                    // A Position outside 0 to 5 matches no case, so the guard is left cleared and
                    // no request is sent.
                    switch ( Position ) {
                        case 0:
                            await Request09( _stockId, "D" );
                            break;
                        case 1:
                            await Request09( _stockId, "W" );
                            break;
                        case 2:
                            await Request09( _stockId, "M" );
                            break;
                        case 3:
                            await Request09( _stockId, "Q" );
                            break;
                        case 4:
                            await Request09( _stockId, "H" );
                            break;
                        case 5:
                            await Request09( _stockId, "Y" );
                            break;
                    }
                }
            };
        }

        protected override void Activate() {
            base.Activate();
            Visible = true;
            Datums =  new ObservableCollection<IC_O_09R_Datum>( _list );
        }

        protected override void Deactivate() {
            base.Deactivate();
            Datums.Clear();
            Visible = false;
        }

        public async Task<bool> Request09( string stockId, string period ) {
            // The stock id is stored before the guard check, so even a call that is turned away
            // updates the id the tab handler will reuse.
            _stockId = stockId;
            
            if ( RequestType != ERequestType.NONE ) {
                if ( RequestType == ERequestType.LOADING )
                    await ShowLoad();
                return true;
            }
            RequestType = ERequestType.LOADING;

            if ( Active )
                await ShowLoad();

            // _period is set just before awaiting the API. For example, while a "D" request is in
            // flight the user picks index 1, and the handler sends "W" and sets _period to "W".
            // When the "D" reply arrives, "D" differs from "W", so that call returns false without
            // touching Datums, _list or the indicator.
            _period = period;
            var response =
                await ApiCentre.GetInstance().Request09( stockId: stockId, period: period );
            if ( period != _period )
                return false;
            if ( await VerifyResponse( response: response, toast: true ) ) {
                // Only a reply that passed both the period check and VerifyResponse replaces the
                // cache that Activate reads from.
                _list = response.dataList;
                Datums = new ObservableCollection<IC_O_09R_Datum>( response.dataList );
                await HideLoad();
                return true;
            }
            return false;
        }

    }

    /// <summary>
    /// A plain row of five string columns, each starting as an empty string rather than null.
    /// </summary>
    public class Datum_3_3_1_3 {
        public string 日期 { get; set; } = "";
        public string 融資 { get; set; } = "";
        public string 當沖 { get; set; } = "";
        public string 融券 { get; set; } = "";
        public string 借券賣 { get; set; } = "";
    }
}
