/*
 * Runs a keyword search over the news feed. SearchCommand and the page's appearing both rerun the
 * query with the current SearchText and no category, and selecting an item opens it in Page_5_1_2.
 * Results are marked read using the same saved record that Page_5_1_2 updates.
 */
using PelbeNia.Models;
using PRISALIN.Support;
using Prism.Commands;
using Prism.Navigation;
using Prism.Services;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using Utility.Toolbox.Extensions;

namespace PelbeNia.ViewModels
{
    public class Page_5_1_3_ViewModel : Page_Base_ViewModel
    {
        ObservableCollection<IC_O_27RData> _NewsList = new ObservableCollection<IC_O_27RData>();

        public ObservableCollection<IC_O_27RData> NewsList
        {
            get { return _NewsList; }
            set { SetProperty(ref _NewsList, value); }
        }

        string _searchText = string.Empty;

        public string SearchText
        {
            get { return _searchText; }
            set { SetProperty(ref _searchText, value); }
        }
        public ICommand SelectItemCommand { get; set; }
        public ICommand DoSearchCommand { get; set; }
        public ICommand SearchCommand { get; set; }

        public Page_5_1_3_ViewModel(INavigationService navigationService, IPageDialogService pageDialogService,
            IDependencyService dependencyService)
        {
            NavigationService = navigationService;
            PageDialogService = pageDialogService;
            DependencyService = dependencyService;
            Title = "即時新聞";

            SearchCommand = new DelegateCommand<object>(async (obj) =>
            {
                // RefreshNewsList is async void, so the command returns at once and does not
                // observe exceptions from it.
                RefreshNewsList();
            });

            SelectItemCommand = new DelegateCommand<object>(async (obj) =>
            {
                NavigationParameters paratemers = new NavigationParameters();
                // Only data is passed, so the detail page receives no Title parameter.
                paratemers.Add("data", obj);
                await NavigationService.NavigateAsync("Page_5_1_2", paratemers);
            });

            AppearingCommand = new DelegateCommand<object>(async (obj) =>
            {
                RefreshNewsList();
            });
        }

        async void RefreshNewsList()
        {
            await ShowLoading();

            var result = await ApiCentre.GetInstance().Request27(SearchText, "");
            // A null or non-"0" result leaves the previous NewsList in place and shows no toast,
            // and the loader is still hidden.
            if (result != null && result.result == "0")
            {
                // Items whose trimmed key id appears in the semicolon-separated read record get
                // the read icon before the list is published.
                var readRecord = Settings.NewsReadRecord.Split(';').ToList();
                foreach (var item in result.dataList)
                {
                    if (readRecord.Contains(item.keyidTrim))
                    {
                        item.image = "icon_eye";
                    }
                }

                NewsList = result.dataList.ToObservableCollection();
                // The toast reports how many items the search returned.
                DependencyService.Get<global::Toolbox.Interface.IDevice>().ToastMessage($"顯示 {result.dataList.Count} 筆符合的搜尋結果");
            }

            await HideLoading();
        }
    }
}
