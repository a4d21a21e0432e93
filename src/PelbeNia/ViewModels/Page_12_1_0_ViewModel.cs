/*
 * Loads the message centre's two tabs of categories from Request50 each time the page appears and
 * turns taps into navigation. Item and category taps both go through OpenMessageList, which
 * chooses the list page from the category id. UpdateNotificationStatus sends one item's switch
 * state with Request51.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using PelbeNia.Models;
using PRISALIN.Support;
using Prism.Commands;
using Prism.Navigation;
using Prism.Services;
using Utility.Toolbox.Extensions;

namespace PelbeNia.ViewModels
{
    /// <summary>
    /// 訊息中心：左欄為第一個頁籤（市場脈動）的分類，右欄為第二個頁籤（核心關注）的分類，
    /// 每個分類列出其項目、訊息數與通知開關。
    /// </summary>
    public class Page_12_1_0_ViewModel : Page_Base_ViewModel
    {
        private List<IC_O_50R_Category> _CategoryLeft = new List<IC_O_50R_Category>();
        public List<IC_O_50R_Category> CategoryLeft
        {
            get => _CategoryLeft;
            set => SetProperty(ref _CategoryLeft, value);
        }

        private List<IC_O_50R_Category> _CategoryRight = new List<IC_O_50R_Category>();
        public List<IC_O_50R_Category> CategoryRight
        {
            get => _CategoryRight;
            set => SetProperty(ref _CategoryRight, value);
        }

        public ICommand ItemTappedCommand { get; private set; }

        public ICommand CategoryTappedCommand { get; private set; }

        public Page_12_1_0_ViewModel(INavigationService navigationService,
            IPageDialogService pageDialogService,
            IDependencyService dependencyService)
        {
            NavigationService = navigationService;
            PageDialogService = pageDialogService;
            DependencyService = dependencyService;

            Title = "訊息中心";

            // 每次出現都重新取得，從清單返回時訊息數與開關為最新
            AppearingCommand = new DelegateCommand(async () =>
            {
                try
                {
                    // Any exception from the request or the assignments is swallowed, leaving the
                    // columns as last loaded.
                    var response = await ApiCentre.GetInstance().Request50();
                    if (await VerifyResponse(response, true))
                    {
                        // ElementAtOrDefault gives null for a missing tab, so a reply with only
                        // one tab leaves CategoryRight empty instead of throwing.
                        CategoryLeft = response.tabList.ElementAtOrDefault(0)?.categoryList ?? new List<IC_O_50R_Category>();
                        CategoryRight = response.tabList.ElementAtOrDefault(1)?.categoryList ?? new List<IC_O_50R_Category>();
                    }
                }
                catch (Exception) { }
            });

            // 項目：分類為項目編號的第一個字
            ItemTappedCommand = new DelegateCommand<IC_O_50R_Item>(async (item) =>
            {
                // An item id such as "G02" gives category "G", so the tap opens Page_12_1_2 on
                // that item.
                await OpenMessageList(item.id.GetLeft(1), item.id);
            });

            // 分類：空的項目編號為總覽
            CategoryTappedCommand = new DelegateCommand<IC_O_50R_Category>(async (category) =>
            {
                await OpenMessageList(category.id, "");
            });
        }

        /// <summary>
        /// 同 App 的訊息連結：L、G 開啟 Page_12_1_2，M、C 開啟 Page_12_1_1。
        /// </summary>
        private async Task OpenMessageList(string categoryId, string itemId)
        {
            NavigationParameters parameters = new NavigationParameters();
            parameters.Add("CategoryID", categoryId);
            parameters.Add("ItemID", itemId);
            parameters.Add("Title", "訊息中心");
            // The check is exact and case-sensitive: every other id, "" and a lowercase "l"
            // included, opens Page_12_1_1.
            await NavigationService.NavigateAsync(categoryId == "L" || categoryId == "G" ? "Page_12_1_2" : "Page_12_1_1", parameters);
        }

        /// <summary>
        /// 更新項目的通知開關（flag "1" 開、"0" 關）。
        /// </summary>
        public async void UpdateNotificationStatus(string id, string flag)
        {
            // As an async void method nothing can await it, so the try keeps a failed request from
            // raising an exception no caller could catch; VerifyResponse's outcome is not used
            // further.
            try
            {
                await VerifyResponse(await ApiCentre.GetInstance().Request51(id, flag), true);
            }
            catch (Exception) { }
        }
    }
}
