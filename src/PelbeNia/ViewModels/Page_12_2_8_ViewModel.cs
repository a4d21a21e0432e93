/*
 * Shows strategy groups, each with a title, a title color and a list of stocks, and sends a tapped
 * stock on to the detail page. Each time the page appears, AppearingCommand replaces StrategyList
 * with two fixed groups built in code. BackCommand empties the list before leaving.
 * ViewTypeCommand sets ViewType from the command parameter to choose between two layouts.
 * StockCommand passes the tapped IC_O_04R_Setup to Page_12_2_8_1 under "StockData", the key that
 * page reads, and no navigation parameters are read here.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows.Input;
using PelbeNia.Models;
using Prism.Commands;
using Prism.Mvvm;
using Prism.Navigation;
using Prism.Services;
using Xamarin.Forms;

namespace PelbeNia.ViewModels
{
    public class Page_12_2_8_ViewModel : Page_Base_ViewModel, INavigatingAware
    {
        #region Propeties
        string _ListEmptyMessage = string.Empty;
        public string ListEmptyMessage
        {
            get { return _ListEmptyMessage; }
            set { SetProperty(ref _ListEmptyMessage, value); }
        }

        bool IgnorePropertyChange { get; set; } = false;

        /// <summary>
        /// Starts as an empty collection, so the view has a list to bind before AppearingCommand
        /// fills it.
        /// </summary>
        ObservableCollection<Page_12_2_8_Data> _StrategyList = new ObservableCollection<Page_12_2_8_Data>();
        public ObservableCollection<Page_12_2_8_Data> StrategyList
        {
            get { return _StrategyList; }
            set { SetProperty(ref _StrategyList, value); }
        }

        /// <summary>
        /// Set by ViewTypeCommand to the tapped tab's value to switch between two layouts.
        /// </summary>
        bool _ViewType;
        public bool ViewType
        {
            get { return _ViewType; }
            set { SetProperty(ref _ViewType, value); }
        }

        /// <summary>
        /// Represents one group in the list. It derives from BindableBase so that setting its
        /// title, color or stock list raises property-change notifications for the bound row.
        /// </summary>
        public class Page_12_2_8_Data:BindableBase
        {
            public Page_12_2_8_Data()
            {

            }

            string _Title = string.Empty;
            public string Title
            {
                get { return _Title; }
                set { SetProperty(ref _Title, value); }
            }

            /// <summary>
            /// Silver is used for any group whose color is not set.
            /// </summary>
            Color _TitleColor = Color.Silver;
            public Color TitleColor
            {
                get { return _TitleColor; }
                set { SetProperty(ref _TitleColor, value); }
            }

            /// <summary>
            /// Replacing the collection raises a notification. Adding or removing items relies on
            /// the ObservableCollection's own change events instead.
            /// </summary>
            ObservableCollection<IC_O_04R_Setup> _DetailList = new ObservableCollection<IC_O_04R_Setup>();
            public ObservableCollection<IC_O_04R_Setup> DetailList
            {
                get { return _DetailList; }
                set { SetProperty(ref _DetailList, value); }
            }
        }

        public ICommand ViewTypeCommand { get; set; }
        public ICommand StockCommand { get; set; }
        public ICommand StockInfoCommand { get; set; }
        public ICommand StockOrderCommand { get; set; }
        public ICommand AddStockCommand { get; set; }
        #endregion
        #region Constructor
        public Page_12_2_8_ViewModel(INavigationService navigationService, IPageDialogService pageDialogService, IDependencyService dependencyService)
        {
            NavigationService = navigationService;
            PageDialogService = pageDialogService;
            DependencyService = dependencyService;
            Title = "觸發個股清單";
            AppearingCommand = new DelegateCommand(() =>
            {
                try
                {
                    // A new collection is built on every appearance, so any changes made to the
                    // previous groups are dropped each time the page comes back.
                    StrategyList = new ObservableCollection<Page_12_2_8_Data>()
                    {
                        new Page_12_2_8_Data()
                        {
                            // The first group holds four stocks that share the same code and price
                            // and differ only in name.
                            Title = "敏迪選讀",
                            TitleColor = Color.FromHex("#4DD7F5"),
                            DetailList = new ObservableCollection<IC_O_04R_Setup>()
                            {
                                new IC_O_04R_Setup()
                                {
                                    stock = "VOO",
                                    name = "S&P 500",
                                    price = "9487",
                                },
                                new IC_O_04R_Setup()
                                {
                                    stock = "VOO",
                                    name = "S&P 600",
                                    price = "9487",
                                },
                                new IC_O_04R_Setup()
                                {
                                    stock = "VOO",
                                    name = "S&P 700",
                                    price = "9487",
                                },
                                new IC_O_04R_Setup()
                                {
                                    stock = "VOO",
                                    name = "S&P 800",
                                    price = "9487",
                                },
                            }
                        },
                        new Page_12_2_8_Data()
                        {
                            Title = "台灣通勤第一品牌",
                            TitleColor = Color.GreenYellow,
                            DetailList = new ObservableCollection<IC_O_04R_Setup>()
                            {
                                new IC_O_04R_Setup()
                                {
                                    // The second group repeats the first group's four names twice,
                                    // giving eight entries with the same code and price.
                                    stock = "VOO",
                                    name = "S&P 500",
                                    price = "9487",
                                },
                                new IC_O_04R_Setup()
                                {
                                    stock = "VOO",
                                    name = "S&P 600",
                                    price = "9487",
                                },
                                new IC_O_04R_Setup()
                                {
                                    stock = "VOO",
                                    name = "S&P 700",
                                    price = "9487",
                                },
                                new IC_O_04R_Setup()
                                {
                                    stock = "VOO",
                                    name = "S&P 800",
                                    price = "9487",
                                },
                                new IC_O_04R_Setup()
                                {
                                    stock = "VOO",
                                    name = "S&P 500",
                                    price = "9487",
                                },
                                new IC_O_04R_Setup()
                                {
                                    stock = "VOO",
                                    name = "S&P 600",
                                    price = "9487",
                                },
                                new IC_O_04R_Setup()
                                {
                                    stock = "VOO",
                                    name = "S&P 700",
                                    price = "9487",
                                },
                                new IC_O_04R_Setup()
                                {
                                    stock = "VOO",
                                    name = "S&P 800",
                                    price = "9487",
                                },
                            }
                        },
                    };
                }
                catch (Exception)
                {
                }
            });
            BackCommand = new DelegateCommand(async () =>
            {
                // Replacing the list with an empty one clears the bound view before GoBack runs.
                StrategyList = new ObservableCollection<Page_12_2_8_Data>();
                await GoBack();
            });
            ViewTypeCommand = new DelegateCommand<object>((type) =>
            {
                try
                {
                    // The parameter is unboxed to bool, so it must be a boxed bool. A string such
                    // as "True" from a XAML CommandParameter throws InvalidCastException, the
                    // catch absorbs it, and ViewType stays as it was.
                    ViewType = (bool)type;
                }
                catch (Exception)
                {
                }
            });
            StockCommand = new DelegateCommand<object>((obj) =>
            {
                try
                {
                    // The tapped item is passed on unchanged. Page_12_2_8_1 reads it with an
                    // as-cast, so anything that is not an IC_O_04R_Setup arrives there as no stock
                    // at all.
                    NavigationParameters _parameters = new NavigationParameters();
                    _parameters.Add("StockData", obj);
                    // The task from NavigateAsync is not awaited, so the command returns as soon
                    // as navigation starts.
                    NavigationService.NavigateAsync("Page_12_2_8_1", _parameters);
                }
                catch (Exception)
                {
                }
            });
            StockInfoCommand = new DelegateCommand<object>((obj) =>
            {
                try
                {
                }
                catch (Exception)
                {
                }
            });
            StockOrderCommand = new DelegateCommand<object>((obj) =>
            {
                try
                {
                }
                catch (Exception)
                {
                }
            });
            AddStockCommand = new DelegateCommand<object>((obj) =>
            {
                try
                {
                }
                catch (Exception)
                {
                }
            });
        }

        /// <summary>
        /// NavigatingAware
        /// </summary>
        public async void OnNavigatingTo(NavigationParameters parameters)
        {
            
        }
        #endregion
    }
}
