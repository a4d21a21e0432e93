/*
 * Loads IC_O_11R_Datum rows for a stock as either of two kinds, picked by tab, through Request11.
 * Setting Position triggers the constructor's handler, which clears the RequestType guard and
 * requests "Q" for index 0 or "Y" for index 1, using the stock id saved by the last call.
 * Request11 keeps the kind it last asked for in _kind and drops any reply for another kind. An
 * accepted reply is cached in _list and republished by Activate, while Deactivate clears only the
 * bound copy.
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
    public class View_3_3_1_8_ViewModel : View_3_3_1_0_Base_ViewModel {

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
        ObservableCollection<IC_O_11R_Datum> _datums;
        public ObservableCollection<IC_O_11R_Datum> Datums {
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
        string _kind = "";
        List<IC_O_11R_Datum> _list = new List<IC_O_11R_Datum>();

        public View_3_3_1_8_ViewModel( 
            INavigationService navigationService, IPageDialogService pageDialogService,
            IDependencyService dependencyService ) {
            NavigationService = navigationService;
            PageDialogService = pageDialogService;
            DependencyService = dependencyService;

            // Index 0 maps to "Q" and index 1 to "Y" in the switch below, so adding a tab needs a
            // matching case there.
            Tabs = new ObservableCollection<string>() {
                "季報",
                "年報"
            };

            PropertyChanged += async ( object s, PropertyChangedEventArgs e ) => {
                if ( e .PropertyName == nameof( Position ) ) {
                    // Clearing the guard lets a tab switch request even after an earlier load, or
                    // during one, whose reply is then dropped.
                    RequestType = ERequestType.NONE;
                    // A Position other than 0 or 1 leaves the guard cleared and sends nothing.
                    switch ( Position ) {
                        case 0:
                            await Request11( _stockId, "Q" );
                            break;
                        case 1:
                            await Request11( _stockId, "Y" );
                            break;
                    }
                }
            };
        }

        protected override void Activate() {
            base.Activate();
            Visible = true;
            Datums =  new ObservableCollection<IC_O_11R_Datum>( _list );
        }

        protected override void Deactivate() {
            base.Deactivate();
            Datums.Clear();
            Visible = false;
        }

        public async Task<bool> Request11( string stockId, string kind ) {
            // Stored before the guard check, so even a turned-away call changes the stock id that
            // tab switches reuse.
            _stockId = stockId;
            
            if ( RequestType != ERequestType.NONE ) {
                if ( RequestType == ERequestType.LOADING )
                    await ShowLoad();
                return true;
            }
            RequestType = ERequestType.LOADING;

            // The indicator is shown only when the page is active; the request goes out
            // regardless.
            if ( Active )
                await ShowLoad();

            // For example, a "Q" request is pending and the user switches to index 1, so _kind
            // becomes "Y". The "Q" reply then fails the comparison and returns false, leaving
            // Datums, _list and the indicator to the "Y" call.
            _kind = kind;
            var response =
                await ApiCentre.GetInstance().Request11( stockId: stockId, kind: kind );
            if ( kind != _kind )
                return false;
            if ( await VerifyResponse( response: response, toast: true ) ) {
                // Only a reply that passes both the kind check and VerifyResponse replaces the
                // cache that Activate reads.
                _list = response.dataList;
                Datums = new ObservableCollection<IC_O_11R_Datum>( response.dataList );
                await HideLoad();
                return true;
            }
            return false;
        }

    }
}
