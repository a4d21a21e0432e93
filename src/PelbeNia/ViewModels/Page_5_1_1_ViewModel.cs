/*
 * Drives a tabbed news list. On appearing, it loads the news categories as tabs. Changing Position
 * marks one tab active and loads that category's items, and tapping a tab only sets Position,
 * which the property-change override turns into a load. Tapped items are flagged read and passed
 * to Page_5_1_2, which stores the read ids that RefreshNewsList here and Page_5_1_3 check. Back
 * waits for automatic scrolling to stop, then clears Tabs and NewsList so that the next appearance
 * fetches the categories again.
 */
using PelbeNia.Models;
using PelbeNia.Support;
using PelbeNia.Toolbox.Interface;
using PRISALIN.Support;
using Prism.Commands;
using Prism.Navigation;
using Prism.Services;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows.Input;
using Utility.Toolbox.Extensions;
using Xamarin.Forms;

namespace PelbeNia.ViewModels
{
    public class Page_5_1_1_ViewModel : Page_Base_ViewModel
    {
        ObservableCollection<IC_O_27RData> _NewsList = new ObservableCollection<IC_O_27RData>();

        public ObservableCollection<IC_O_27RData> NewsList
        {
            get { return _NewsList; }
            set { SetProperty(ref _NewsList, value); }
        }

        public Page_5_1_1_ViewModel(INavigationService navigationService, IPageDialogService pageDialogService,
            IDependencyService dependencyService)
        {
            NavigationService = navigationService;
            PageDialogService = pageDialogService;
            DependencyService = dependencyService;
            Title = "即時新聞";

            DoSearchCommand = new DelegateCommand<object>(async (obj) =>
            {
                await NavigationService.NavigateAsync("Page_5_1_3");
            });

            AppearingCommand = new DelegateCommand<object>(async (obj) =>
            {
                // Tabs kept from an earlier appearance are reused only if Position still indexes
                // into them. After Back clears Tabs this test is false, so the categories are
                // fetched again.
                if (Tabs != null && Tabs.Any() && Tabs.Count > Position)
                {
                    await SetActiveTab(Position);
                }
                else
                {
                    var result = await ApiCentre.GetInstance().Request43();
                    // The tab named by this literal is moved to the front while the others keep
                    // their order, so it gets index 0. For example, categories [A, X, B] with X
                    // matching become [X, A, B] with indices 0, 1, 2.
                    if (result.dataList.Any(a => a.name == "新聞總覽"))
                    {
                        result.dataList = result.dataList.Where(f => f.name == "新聞總覽").Concat(result.dataList.Where(f => f.name != "新聞總覽")).ToList();
                    }
                    // Index is the tab's place in this reordered list, and it is the value
                    // TapCommand copies into Position.
                    Tabs = result.dataList.Select((s, i) => new TabObject { Title = s.name, Tag = s, Index = i }).ToList().ToObservableCollection();

                    await SetActiveTab(Position);
                }
            });

            BackCommand = new DelegateCommand(async () =>
            {
                if (!IsBackAble) return;
                IsBackAble = false;

                // Polls every 100 ms until automatic scrolling ends, so the collections are not
                // replaced while the view is still scrolling them.
                while (IsScrollingAutomatically)
                {
                    await Task.Delay(100);
                }
                NewsList = new ObservableCollection<IC_O_27RData>();
                Tabs = new ObservableCollection<TabObject>();

                IsBackAble = true;
                await GoBack();
            });

            TapCommand = new DelegateCommand<object>((obj) =>
            {
                if (obj is TabObject tab)
                {
                    // Setting Position is enough here: OnPropertyChanged reacts to it by showing
                    // the loading indicator and calling SetActiveTab.
                    Position = tab.Index;
                }
            });

            ItemTappedCommand = new DelegateCommand<object>(async (obj) =>
            {
                // The read icon is set on the main thread so the bound view updates. Navigation
                // happens even if the item is not found in NewsList.
                var data = NewsList.FirstOrDefault(f => f == obj);
                if (data != null)
                {
                    Device.BeginInvokeOnMainThread(() => data.image = "icon_eye");
                }

                NavigationParameters paratemers = new NavigationParameters();
                paratemers.Add("data", obj);
                paratemers.Add("Title", "即時新聞");
                await NavigationService.NavigateAsync("Page_5_1_2", paratemers);

            });
        }
        protected override void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);
            // Only Position changes trigger work here. SetActiveTab is started without being
            // awaited, and it catches its own exceptions.
            switch (propertyName)
            {
                case nameof(Position):
                    ShowLoading();
                    SetActiveTab(Position);
                    break;
            }
        }

        int _position;
        public int Position
        {
            get
            {
                return _position;
            }
            set
            {
                SetProperty(ref _position, value);
            }
        }
        ObservableCollection<TabObject> _tabs;

        public ObservableCollection<TabObject> Tabs
        {
            get { return _tabs; }
            set { SetProperty(ref _tabs, value); }
        }

        public ICommand DoSearchCommand { get; set; }
        public ICommand SearchCommand { get; set; }
        public ICommand ItemTappedCommand { get; set; }

        public ICommand TapCommand { get; set; }

        bool _IsScrollingAutomatically;

        public bool IsScrollingAutomatically
        {
            get
            {
                return _IsScrollingAutomatically;
            }
            set
            {
                SetProperty(ref _IsScrollingAutomatically, value);
            }
        }

        /// <summary>
        /// Recolours every tab and loads news for the tab at position. Returns false if anything
        /// throws, for example when Tabs is null, and true otherwise.
        /// </summary>
        public async Task<bool> SetActiveTab(int position)
        {
            try
            {
                foreach (var item in Tabs)
                {
                    if (!(item.Tag is IC_O_43R_Datum tabData))
                    {
                        continue;
                    }

                    // The index is looked up from the first tab carrying the same Tag, not from
                    // the loop counter.
                    var index = Tabs.IndexOf(Tabs.FirstOrDefault(f => f.Tag == tabData));

                    if (index == position)
                    {
                        item.TitleColor = Color.Black;
                        item.SetChooseTitleColor = (Color)Application.Current.Resources["colorSkyBlue"];
                        await RefreshNewsList(tabData.id);
                    }
                    else
                    {
                        item.TitleColor = (Color)Application.Current.Resources["colorSkyBlue"];
                        item.SetChooseTitleColor = Color.Black;
                        HideLoading();
                    }
                }
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Loads the news for one category id and publishes it as NewsList, treating result "0" as
        /// success. Errors from the request are swallowed, and the method always hides the loader
        /// and returns true.
        /// </summary>
        async Task<bool> RefreshNewsList(string category)
        {
            await ShowLoading();

            try
            {
                var result = await ApiCentre.GetInstance().Request27("", category);
                if (result != null && result.result == "0")
                {
                    NewsList = new ObservableCollection<IC_O_27RData>();

                    // The read record is a semicolon-separated list of trimmed key ids written by
                    // Page_5_1_2. Matching items get the read icon.
                    var readRecord = Settings.NewsReadRecord.Split(';').ToList();
                    foreach (var item in result.dataList)
                    {
                        if (readRecord.Contains(item.keyidTrim))
                        {
                            item.image = "icon_eye";
                        }
                    }

                    NewsList = result.dataList.ToObservableCollection();
                }

                // Runs after any response, including a non-success result, but is skipped if the
                // request throws.
                DependencyService.Get<IDataFridgeCentre>().HttpDataFridge(DataFridgeEnum.instantNewsList, category);
            }
            catch (Exception)
            {
            }
            // Keeps the loader visible for one extra second after the load finishes.
            await Task.Delay(1000);
            await HideLoading();
            return true;
        }
    }
}
