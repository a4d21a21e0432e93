/*
 * Exposes a bindable Url for one news article, built from whatever navigation passed as "data". A
 * list item (IC_O_27RData) is first recorded as read. That item and a news entry (IC_O_57R_News)
 * are both turned into a checksummed query on NewsUrl, while a plain string is used as the URL
 * directly. A "Title" parameter replaces the empty default title.
 */
using PelbeNia.Models;
using PelbeNia.Support;
using PRISALIN.Support;
using Prism.Commands;
using Prism.Navigation;
using Prism.Services;
using System.Linq;
using System.Web;

namespace PelbeNia.ViewModels
{
    class Page_5_1_2_ViewModel : Page_Base_ViewModel, INavigatedAware
    {
        public Page_5_1_2_ViewModel(INavigationService navigationService, IPageDialogService pageDialogService,
            IDependencyService dependencyService)
        {
            NavigationService = navigationService;
            PageDialogService = pageDialogService;
            DependencyService = dependencyService;
            Title = "";
        }

        string _Url;

        public string Url
        {
            get { return _Url; }
            set { SetProperty(ref _Url, value); }
        }

        public void OnNavigatedFrom(NavigationParameters parameters)
        {
        }

        public async void OnNavigatedTo(NavigationParameters parameters)
        {
            if (parameters.ContainsKey("data"))
            {
                if (parameters["data"] is IC_O_27RData data)
                {
                    // 紀錄閱讀
                    var readRecord = Settings.NewsReadRecord.Split(';').ToList();
                    // The newest id goes first and at most 999 older ids are kept, so the record
                    // holds at most 1000. Once it is full, the oldest id at the end drops off.
                    if (!readRecord.Contains(data.keyidTrim))
                    {
                        // 最多紀錄1000筆
                        var newRecord = new System.Collections.Generic.List<string>() { data.keyidTrim };
                        newRecord.AddRange(readRecord.Take(999));

                        Settings.NewsReadRecord = string.Join(";", newRecord);
                    }

                    // The request carries keyid, while the read record above stores keyidTrim.
                    var request = new IC_O_44
                    {
                        keyid = data.keyid
                    };

                    request.GenerateChecksum();
                    // 這支 API 沿用舊版，不需要 cryptoUtility
                    var content = ApiCentre.GetInstance().GenerateRegularContent(request);
                    // Each value is URL-encoded and the pairs are joined with &. For example, a
                    // pair whose value is "a b" becomes key=a+b.
                    var stringContent = string.Join("&", content.Select(s => s.Key + "=" + HttpUtility.UrlEncode(s.Value)));
                    Url = $"{ApiCentre.GetInstance().NewsUrl}?{stringContent}";
                }
                else if (parameters["data"] is IC_O_57R_News news)
                {
                    // Builds the URL the same way as the branch above, but these entries are not
                    // added to the read record.
                    var request = new IC_O_44
                    {
                        keyid = news.keyid
                    };

                    request.GenerateChecksum();
                    // 這支 API 沿用舊版，不需要 cryptoUtility
                    var content = ApiCentre.GetInstance().GenerateRegularContent(request);
                    var stringContent = string.Join("&", content.Select(s => s.Key + "=" + HttpUtility.UrlEncode(s.Value)));
                    Url = $"{ApiCentre.GetInstance().NewsUrl}?{stringContent}";
                }
                else if (parameters["data"] is string url)
                {
                    Url = url;
                }
            }

            // When no Title parameter is passed, as from Page_5_1_3, the title stays empty.
            if (parameters.ContainsKey("Title"))
            {
                if (parameters["Title"] is string data)
                {
                    Title = data;
                }
            }
        }
    }
}
