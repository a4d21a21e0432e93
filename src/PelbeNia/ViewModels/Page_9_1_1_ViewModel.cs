/*
 * Drives a video page whose tabs and video panels are two parallel lists: the tab at an index
 * pairs with the panel at the same index, and Position selects both. On appearing it fetches
 * categories with Request31, rebuilds one featured tab plus one tab and panel per category, and
 * then loads the featured panel. Tab changes reload the selected panel through OnPositionChanged,
 * and the search command steps through normal, search and result modes, passing the keywords to
 * the current panel. Disappearing drops all tabs and panels, so the next appearance starts fresh.
 */
using System;
using System.Threading.Tasks;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Input;
using PelbeNia.Views;
using Prism.Services;
using Prism.Commands;
using Prism.Mvvm;
using Prism.Navigation;
using System.Runtime.CompilerServices;
using Toolbox.Interface;
using PelbeNia.Models;
using System.Linq;
using PRISALIN.Support;
using Xamarin.Forms;
using Prism.DryIoc;
using DryIoc;
using Prism.Ioc;
using Utility.Toolbox.Extensions;


namespace PelbeNia.ViewModels
{
    public class Page_9_1_1_ViewModel : Page_Base_ViewModel
    {
        /// <summary>
        /// States of the search bar; SetSearchMode maps each one to the three visibility flags.
        /// </summary>
        public enum SearchEnum
        {
            NORMAL,
            SEARCH,
            RESULT
        }
        /// <summary>
        /// Starts as NORMAL, the enum's default value, and changes only through SetSearchMode.
        /// </summary>
        private SearchEnum _searchEnum;
        private List<IC_O_VideoViewData> _videos = new List<IC_O_VideoViewData>();
        private Syncfusion.ListView.XForms.LoadMoreOption _loadOption = Syncfusion.ListView.XForms.LoadMoreOption.Manual;
        public Syncfusion.ListView.XForms.LoadMoreOption LoadOption
        {
            get => _loadOption;
            set => SetProperty(ref _loadOption, value);
        }
        private int _position;
        public int Position
        {
            get => _position;
            set => SetProperty(ref _position, value);
        }

        private string _video = "https://www.youtube.com/";
        public string Video
        {
            get => _video;
            set => SetProperty(ref _video, value);
        }
        private string _videoTitle = "";
        public string VideoTitle
        {
            get => _videoTitle;
            set => SetProperty(ref _videoTitle, value);
        }
        private string _watchTimes = "";
        public string WatchTimes
        {
            get => _watchTimes;
            set => SetProperty(ref _watchTimes, value);
        }
        private string _searchKeywords = "";
        public string SearchKeywords
        {
            get => _searchKeywords;
            set => SetProperty(ref _searchKeywords, value);
        }


        private bool _videoVisible;
        public bool VideoVisible
        {
            get { return _videoVisible; }
            set { SetProperty(ref _videoVisible, value); }
        }
        private bool _searchMode;
        public bool SearchMode
        {
            get { return _searchMode; }
            set { SetProperty(ref _searchMode, value); }
        }
        /// <summary>
        /// Starts true to match the initial NORMAL state, where SearchMode is false.
        /// </summary>
        private bool _inverseSearchMode = true;
        public bool InverseSearchMode
        {
            get { return _inverseSearchMode; }
            set { SetProperty(ref _inverseSearchMode, value); }
        }
        private bool _cancelRearch;
        public bool CancelRearch
        {
            get { return _cancelRearch; }
            set { SetProperty(ref _cancelRearch, value); }
        }
        private bool _running;
        public bool Running
        {
            get { return _running; }
            set { SetProperty(ref _running, value); }
        }

        private ObservableCollection<IC_O_VideoViewData> _videoList = new ObservableCollection<IC_O_VideoViewData>();
        public ObservableCollection<IC_O_VideoViewData> VideoList
        {
            get { return _videoList; }
            set { SetProperty(ref _videoList, value); }
        }

        private ObservableCollection<View_9_1_1_Video> _videoViewList = new ObservableCollection<View_9_1_1_Video>();
        public ObservableCollection<View_9_1_1_Video> VideoViewList
        {
            get { return _videoViewList; }
            set { SetProperty(ref _videoViewList, value); }
        }

        private ObservableCollection<VideoTabObject> _tabs = new ObservableCollection<VideoTabObject>();
        public ObservableCollection<VideoTabObject> Tabs
        {
            get { return _tabs; }
            set { SetProperty(ref _tabs, value); }
        }

        public ICommand SearchCommand { get; private set; }
        public ICommand SearchComplateCommand { get; private set; }
        public ICommand PositionCommand { get; private set; }
        public ICommand LoadMoreItemsCommand { get; private set; }

        public Page_9_1_1_ViewModel(INavigationService navigationService, IPageDialogService pageDialogService, IDependencyService dependencyService)
        {
            this.NavigationService = navigationService;
            this.PageDialogService = pageDialogService;
            this.DependencyService = dependencyService;

            Title = "影音專區";

            // Seeds one featured tab and a matching panel, so Tabs[0] and VideoViewList[0] exist
            // before Appearing runs Request31.
            Tabs = new ObservableCollection<VideoTabObject>
            {
                new VideoTabObject{Index=0,Id="0",Title="精選影音"}
            };
            Tabs[0].Activate();
            VideoViewList.Add(NewVideoView());

            AppearingCommand = new DelegateCommand(async () =>
            {
                await ShowLoading();
                await Request31();
                if (Tabs.Count > 0)
                {
                    // Replaces Tabs with a copy, so SetProperty sees a different reference and
                    // raises a change for Tabs again.
                    Tabs = new ObservableCollection<VideoTabObject>(Tabs.ToList());
                    Tabs[0].Activate();
                }
                // The featured panel is loaded with an empty keyword and an empty category, which
                // makes its view model use Request30 rather than the category request.
                if (VideoViewList[0].GetViewModel() != null)
                {
                    VideoViewList[0].GetViewModel().Active("", "");
                }
                await HideLoading();
                VideoVisible = true;
            });
            DisappearingCommand = new DelegateCommand(async () =>
            {
                // Marking the page as not current makes OnPositionChanged ignore any position
                // change while the page is away.
                this.IsCurrentPage = false;
                try
                {
                    // Replacing all three collections with empty ones releases the panels, and the
                    // next Appearing rebuilds them through Request31.
                    this.Tabs = new ObservableCollection<VideoTabObject>();
                    this.VideoViewList = new ObservableCollection<View_9_1_1_Video>();
                    this.VideoList = new ObservableCollection<IC_O_VideoViewData>();
                }
                catch (Exception) { }
            });
            SearchCommand = new DelegateCommand(async () =>
            {
                // NORMAL only opens the search UI. SEARCH runs the search on the panel at Position
                // with the current tab's category. RESULT resets the title and returns to NORMAL.
                switch (_searchEnum)
                {
                    case SearchEnum.NORMAL:
                        SetSearchMode(SearchEnum.SEARCH);
                        break;
                    case SearchEnum.SEARCH:
                        if(VideoViewList[Position].GetViewModel() != null)
                        {
                            VideoViewList[Position].GetViewModel().Active(SearchKeywords, Tabs[Position].CategoryId);
                        }
                        // A search with an empty keyword has already reloaded the panel unfiltered
                        // above, and it also leaves search mode.
                        if (String.IsNullOrEmpty(SearchKeywords))
                        {
                            SetSearchMode(SearchEnum.NORMAL);
                        }
                        break;
                    case SearchEnum.RESULT:
                        Title = "我的訊息";
                        SetSearchMode(SearchEnum.NORMAL);
                        break;
                }
            });

            //搜尋結果
            SearchComplateCommand = new DelegateCommand(() =>
            {

            });
            // Maps a tapped tab to its Index. The Position setter only raises a change; the panel
            // reload happens in OnPositionChanged.
            PositionCommand = new DelegateCommand<object>(async (obj) =>
            {
                if (obj is VideoTabObject videoTabObject)
                {
                    if (Position != videoTabObject.Index)
                    {
                        Position = videoTabObject.Index;
                    }
                }
            });
        }

        /// <summary>
        /// Marks the tab at Position active and reloads its panel with no keyword and that tab's
        /// category. It does nothing while the page is not current or Position is past the end of
        /// the panel list, and any exception is caught and discarded.
        /// </summary>
        public async void OnPositionChanged()
        {
            try
            {
                if (IsCurrentPage && VideoViewList.Count > Position)
                {
                    await ShowLoading();
                    if (Position < Tabs.Count)
                    {
                        Tabs[Position].Activate();
                    }
                    if (Position < VideoViewList.Count && VideoViewList[Position].GetViewModel() != null)
                    {
                        VideoViewList[Position].GetViewModel().Active("", Tabs[Position].CategoryId);
                    }
                    await HideLoading();
                }
            }
            catch (Exception e) { }
        }


        /// <summary>
        /// NORMAL and SEARCH make SearchMode and InverseSearchMode opposites. RESULT clears both
        /// and is the only state that sets CancelRearch. The state itself is stored after the
        /// flags.
        /// </summary>
        private void SetSearchMode(SearchEnum e)
        {
            switch (e)
            {
                case SearchEnum.NORMAL:
                    this.SearchMode = false;
                    this.InverseSearchMode = true;
                    this.CancelRearch = false;
                    break;
                case SearchEnum.SEARCH:
                    this.SearchMode = true;
                    this.InverseSearchMode = false;
                    this.CancelRearch = false;
                    break;
                case SearchEnum.RESULT:
                    this.SearchMode = false;
                    this.InverseSearchMode = false;
                    this.CancelRearch = true;
                    break;
            }

            _searchEnum = e;
        }

        /// <summary>
        /// Each panel gets its own view model instance sharing this page's navigation, dialog and
        /// dependency services, so panels keep separate lists and paging.
        /// </summary>
        private View_9_1_1_Video NewVideoView()
        {
            View_9_1_1_Video view = new View_9_1_1_Video();
            View_9_1_1_Video_ViewModel viewModel = new View_9_1_1_Video_ViewModel(NavigationService, PageDialogService, DependencyService);
            view.BindingContext = viewModel;
            return view;
        }

        /// <summary>
        /// Rebuilds both lists before checking the response, so a failed request leaves only the
        /// featured tab and panel and returns false; the Appearing caller ignores the result.
        /// </summary>
        private async Task<bool> Request31()
        {
            IC_O_31R response = await ApiCentre.GetInstance().Request31();
            this.Tabs = new ObservableCollection<VideoTabObject>
            {
                new VideoTabObject{Index=0,Id="0",Title="精選影音"}
            };
            this.VideoViewList = new ObservableCollection<View_9_1_1_Video>
            {
                NewVideoView()
            };
            if (await VerifyResponse(response, true))
            {
                // Category i gets tab Index i + 1, so each tab's Index equals its position in both
                // Tabs and VideoViewList. For example, three categories give four tabs and four
                // panels, and CategoryId carries the category's id.
                for (int i = 0; i < response.dataList.Count; i++)
                {
                    this.Tabs.Add(new VideoTabObject { Index = i + 1, Id = "1", Title = response.dataList[i].name, CategoryId = response.dataList[i].id });
                    this.VideoViewList.Add(NewVideoView());
                }
                return true;
            }
            return false;
        }
    }

}
