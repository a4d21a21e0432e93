/*
 * Shows a fixed pair of Datum_3_3_1_5 items built in the constructor. Nothing is fetched and
 * Activate and Deactivate are not overridden, so Datums holds the same two entries for the life of
 * the view model unless a binding replaces it.
 */
namespace PelbeNia.ViewModels {
    using Prism.Navigation;
    using Prism.Services;
    using System.Collections.ObjectModel;
    using Xamarin.Forms;

    public class View_3_3_1_5_ViewModel : View_3_3_1_0_Base_ViewModel {
        ObservableCollection<Datum_3_3_1_5> _datums;
        public ObservableCollection<Datum_3_3_1_5> Datums {
            get => _datums;
            set => SetProperty( ref _datums, value );
        }
        public View_3_3_1_5_ViewModel( 
            INavigationService navigationService, IPageDialogService pageDialogService,
            IDependencyService dependencyService ) {
            NavigationService = navigationService;
            PageDialogService = pageDialogService;
            DependencyService = dependencyService;

            // Only the second item sets TypeColor in its initializer.
            Datums = new ObservableCollection<Datum_3_3_1_5>() {
                new Datum_3_3_1_5() {
                    Type = "多", Content = "合併營收創歷史新高"
                },
                new Datum_3_3_1_5() {
                    Type = "籌", Content = "自營商連三日買超",
                    TypeColor = Color.Olive
                },
            };

        }
    }

    public partial class Datum_3_3_1_5 {
        /// <summary>
        /// Type holds a short label and Content its text; both stay null unless set, as in the
        /// initializers above.
        /// </summary>
        public string Type { get; set; }
        public string Content { get; set; }
    }
}
