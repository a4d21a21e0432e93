/*
 * Loads and lays out the video list for one panel of the video page. Active resets the state and
 * starts paging. UpdatePage picks Request30 when there is no category or Request32 when there is
 * one, advances Pageindex, and hands the results to SetupVideos, which packs items into display
 * rows of up to two. VideoCommand opens a tapped link in a way that depends on the platform, and
 * IC_O_VideoViewData is the row type, with the first item in its inherited fields and the second
 * in secondDatum.
 */
using System;
using System.Threading.Tasks;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Input;
using Prism.Services;
using Prism.Commands;
using Prism.Mvvm;
using Prism.Navigation;
using Toolbox.Interface;
using PelbeNia.Models;
using System.Linq;
using PRISALIN.Support;
using Xamarin.Forms;
using System.Runtime.CompilerServices;
using Utility.Toolbox.Extensions;

namespace PelbeNia.ViewModels
{
    public class View_9_1_1_Video_ViewModel : Page_Base_ViewModel
    {
        /// <summary>
        /// True while UpdatePage runs, including its trailing 600 ms delay.
        /// </summary>
        private bool _running;
        public bool Running
        {
            get { return _running; }
            set { SetProperty(ref _running, value); }
        }
        private List<IC_O_VideoViewData> _videos = new List<IC_O_VideoViewData>();
        private ObservableCollection<IC_O_VideoViewData> _videoList = new ObservableCollection<IC_O_VideoViewData>();
        public ObservableCollection<IC_O_VideoViewData> VideoList
        {
            get { return _videoList; }
            set { SetProperty(ref _videoList, value); }
        }
        /// <summary>
        /// Active sets TotalPages to 100 and Pageindex to 0, and each successful response replaces
        /// TotalPages with the server's value.
        /// </summary>
        public int TotalPages { get; set; } = 10;
        public int Pageindex { get; set; } = 1;
        private int _pageSize = 1000;
        private string _keyword = "";
        private string _categoryId = "";
        
        public View_9_1_1_Video_ViewModel(INavigationService navigationService, IPageDialogService pageDialogService, IDependencyService dependencyService)
        {
            this.NavigationService = navigationService;
            this.PageDialogService = pageDialogService;
            this.DependencyService = dependencyService;
            VideoCommand = new DelegateCommand<object>(async (obj) =>
            {
                // iOS and any platform other than Android open the link with Device.OpenUri;
                // Android goes through OpenVideo with an empty first argument instead.
                if (obj is string video && !String.IsNullOrEmpty(video))
                {
                    switch (Device.RuntimePlatform)
                    {
                        case Device.iOS:
                            Device.OpenUri(new Uri(video));
                            break;
                        case Device.Android:
                            await OpenVideo("",video);
                            break;
                        default:
                            Device.OpenUri(new Uri(video));
                            break;
                    }
                }
            });
        }
        public ICommand VideoCommand { get; private set; }

        /// <summary>
        /// Replacing VideoList with a new empty collection drops rows from the previous keyword or
        /// category before page 1 starts. UpdatePage is not awaited, so Active returns before the
        /// request completes.
        /// </summary>
        public  void Active(string keyword, string categoryId)
        {
            this.VideoList = new ObservableCollection<IC_O_VideoViewData>();
            _keyword = keyword;
            _categoryId = categoryId;
            TotalPages = 100;//init
            Pageindex = 0;
            UpdatePage();
        }

        /// <summary>
        /// Pageindex counts the pages already requested and is pre-incremented, so after Active the
        /// first request is page "1". Returns false only when Pageindex has reached TotalPages; a
        /// failed or throwing request still returns true after the delay, and its exception is
        /// discarded.
        /// </summary>
        public async Task<bool> UpdatePage()
        {
            this.Running = true;
            try
            {
                if (Pageindex >= TotalPages)
                {
                    this.Running = false;
                    return false;
                }
                // An empty category id means the keyword-only request; any other id, null
                // included, goes to the category request.
                if (_categoryId == "")
                {
                    await Request30((++Pageindex).ToString(), _pageSize.ToString(), _keyword);
                }
                else
                {
                    await Request32((++Pageindex).ToString(), _pageSize.ToString(), _categoryId, _keyword);
                }
            }
            catch (Exception e)
            {

            }
            await Task.Delay(600);
            this.Running = false;
            return true;
        }
        
        /// <summary>
        /// On success, links are built by appending youtubeId to the embed prefix, TotalPages is
        /// updated, and a keyword search shows a toast with the total count. On failure, a keyword
        /// search with an empty data list shows a zero-results toast.
        /// </summary>
        private async Task<bool> Request30(string pageIndex, string pageSize, string keyword)
        {
            string youtubeEmbed = "https://www.youtube.com/embed/";
            IC_O_30R response = await ApiCentre.GetInstance().Request30(pageIndex, pageSize, "", keyword);
            if (await VerifyResponse(response,false))
            {
                if (pageSize != response.pageIndex)
                {
                    await SetupVideos( response.dataList.Select(s => new IC_O_VideoData { title = s.title, date = s.date, categoryName = s.categoryName, link = youtubeEmbed + s.youtubeId }).ToList());
                }
                TotalPages = response.totalPages.GetInt(0);
                if (!String.IsNullOrEmpty(keyword))
                {
                    this.DependencyService.Get<IDevice>().ToastMessage("顯示" + response.totalCount + "筆符合的搜尋結果");
                }
                return true;
            }
            else
            {
                if (response.dataList.Count == 0 && !String.IsNullOrEmpty(keyword))
                {
                    this.DependencyService.Get<IDevice>().ToastMessage("顯示0筆符合的搜尋結果");
                }
            }
            return false;
        }
        private async Task<bool> Request32(string pageIndex, string pageSize, string categoryId, string keyword = "")
        {
            IC_O_32R response = await ApiCentre.GetInstance().Request32(pageIndex, pageSize, categoryId, keyword);
            if (await VerifyResponse(response, false))
            {
                // Here link is the youtubeId as returned, without the embed prefix that Request30
                // adds.
                await SetupVideos(response.dataList.Select(s => new IC_O_VideoData { title = s.title, date = s.date, link = s.youtubeId }).ToList());
                TotalPages = response.totalPages.GetInt(0);
                if (!String.IsNullOrEmpty(keyword))
                {
                    this.DependencyService.Get<IDevice>().ToastMessage("顯示" + response.totalCount + "筆符合的搜尋結果");
                }
                return true;
            }
            else
            {
                if (response.dataList.Count == 0 && !String.IsNullOrEmpty(keyword))
                {
                    this.DependencyService.Get<IDevice>().ToastMessage("顯示0筆符合的搜尋結果");
                }
                return false;
            }
        }

        /// <summary>
        /// Appends items to VideoList in rows: the first item on an empty list gets a row of its
        /// own with singleMode set. For each later item, a new row starts when the last row is
        /// single or its second slot is visible; otherwise the item becomes that row's second slot.
        /// With A, B, C and D on an empty list, A is the single row and B opens a new row. C fills
        /// B's second slot if that slot was still hidden, and D then opens another row.
        /// </summary>
        private async Task<bool> SetupVideos(List<IC_O_VideoData> dataList)
        {
            try
            {
                foreach (IC_O_VideoData s in dataList)
                {
                    if (!VideoList.Any())
                    {
                        VideoList.Add(new IC_O_VideoViewData { isVisible = true, singleMode = true, categoryName = s.categoryName, date = s.date, link = s.link, title = s.title, videoMaskVisible = s.videoMaskVisible });
                    }
                    else
                    {
                        IC_O_VideoViewData lastData = VideoList.LastOrDefault();
                        if (lastData != null)
                        {
                            if (lastData.singleMode || lastData.secondDatum.isVisible)
                            {
                                VideoList.Add(new IC_O_VideoViewData { isVisible = true, singleMode = false, categoryName = s.categoryName, date = s.date, link = s.link, title = s.title, videoMaskVisible = s.videoMaskVisible });
                            }
                            else
                            {
                                lastData.secondDatum = new IC_O_VideoViewData { isVisible = true, singleMode = false, categoryName = s.categoryName, date = s.date, link = s.link, title = s.title, videoMaskVisible = s.videoMaskVisible };
                            }
                        }
                    }
                }
                // When only the first single row exists, a hidden placeholder row is added. The
                // nested initializer sets isVisible on the secondDatum instance the field
                // initializer already created, rather than assigning a new one.
                if (VideoList.Count == 1)
                {
                    VideoList.Add(new IC_O_VideoViewData { isVisible = false, secondDatum = { isVisible = false } });
                }
            }
            catch (Exception e)
            {
                // Rows added before the exception stay in VideoList.
                return false; 
            }
            return true;
        }
    }
    public class IC_O_VideoViewData : IC_O_VideoData
    {
        public IC_O_VideoViewData()
        {

        }

        /// <summary>
        /// Set only on the first row of a list, which holds a single item.
        /// </summary>
        public bool singleMode { get; set; }
        /// <summary>
        /// Starts as an empty item, so a new row's second slot can be checked before anything is
        /// assigned; SetupVideos replaces it through the setter when it fills the slot.
        /// </summary>
        private IC_O_VideoData _secondDatum = new IC_O_VideoData();
        public IC_O_VideoData secondDatum
        {
            get => _secondDatum;
            set => SetProperty(ref _secondDatum, value);
        }
    }
}
