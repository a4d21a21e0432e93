/*
 * Holds what every message content page shares and leaves the item type T and how items are built
 * to subclasses. A load starts in OnNavigatedTo: the message's own text fills the header at once,
 * then Request53 fetches the related stocks and the subclass's CreateItems turns them into Items.
 * StockInfoCommand has a protected setter left for subclasses, and OpenStock gives them the
 * navigation to a stock page.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using System.Windows.Input;
using PelbeNia.Models;
using PRISALIN.Support;
using Prism.Navigation;
using Prism.Services;

namespace PelbeNia.ViewModels
{
    /// <summary>
    /// 訊息內容頁（G02 股務、G03 新股申購）的共同部分：訊息標題、日期、內容，以及由 Request53
    /// 的相關個股建立的清單 Items。
    /// </summary>
    public abstract class Page_12_2_0_Base_ViewModel<T> : Page_Base_ViewModel, INavigatedAware
    {
        /// <summary>
        /// Empty while a load runs and set once it ends, so the empty-list text never shows before
        /// the stocks have been asked for.
        /// </summary>
        private string _ListEmptyMessage = string.Empty;
        public string ListEmptyMessage
        {
            get => _ListEmptyMessage;
            set => SetProperty(ref _ListEmptyMessage, value);
        }

        private string _MsgTitle = string.Empty;
        public string MsgTitle
        {
            get => _MsgTitle;
            set => SetProperty(ref _MsgTitle, value);
        }

        private string _MsgDate = string.Empty;
        public string MsgDate
        {
            get => _MsgDate;
            set => SetProperty(ref _MsgDate, value);
        }

        private string _MsgContent = string.Empty;
        public string MsgContent
        {
            get => _MsgContent;
            set => SetProperty(ref _MsgContent, value);
        }

        private ObservableCollection<T> _Items = new ObservableCollection<T>();
        public ObservableCollection<T> Items
        {
            get => _Items;
            set => SetProperty(ref _Items, value);
        }

        /// <summary>
        /// 開啟個股資訊
        /// </summary>
        public ICommand StockInfoCommand { get; protected set; }

        protected Page_12_2_0_Base_ViewModel(INavigationService navigationService, IPageDialogService pageDialogService, IDependencyService dependencyService)
        {
            NavigationService = navigationService;
            PageDialogService = pageDialogService;
            DependencyService = dependencyService;

            Title = "訊息中心";
        }

        /// <summary>
        /// 由相關個股建立清單項目
        /// </summary>
        protected abstract Task<List<T>> CreateItems(List<IC_O_53R_Data> stocks);

        /// <summary>
        /// 開啟個股頁，標題為「代號 名稱」，同訊息清單
        /// </summary>
        protected async Task OpenStock(string stockId, string name)
        {
            NavigationParameters parameters = new NavigationParameters();
            parameters.Add("title", stockId + " " + name);
            parameters.Add("stockId", stockId);
            await NavigationService.NavigateAsync("Page_3_3_1", parameters);
        }

        public void OnNavigatedFrom(NavigationParameters parameters)
        {
        }

        /// <summary>
        /// 只有帶著 "Data"（IC_O_52R_Msg）進入時讀取；從個股頁返回時保留原內容。
        /// </summary>
        public async void OnNavigatedTo(NavigationParameters parameters)
        {
            // The pattern both checks the type and binds data, so a null or any other value stops
            // here.
            if (!(parameters["Data"] is IC_O_52R_Msg data))
                return;

            try
            {
                // Clearing first hides the empty text left from an earlier load while this one
                // runs.
                ListEmptyMessage = string.Empty;
                MsgTitle = data.title;
                MsgDate = data.date;
                MsgContent = data.content;

                var result = await ApiCentre.GetInstance().Request53(data.itemId, data.id);
                // Items is replaced whole with a new collection; if the request or CreateItems
                // throws, the catch keeps the previous Items and the header already set.
                Items = new ObservableCollection<T>(await CreateItems(result.dataList));
            }
            catch (Exception)
            {
            }
            // Runs after success and failure alike, so the text is ready for whatever Items ended
            // up holding.
            ListEmptyMessage = "此項目沒有任何訊息";
        }
    }
}
