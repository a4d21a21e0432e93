/*
 * Loads the same 62 reward data as Page_10_1_1. It sets RewardsHeight to a fixed per-row height,
 * summed from app font-size resources, multiplied by the row count. Gamebling holds a fixed
 * two-line text.
 */
using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using PelbeNia.Models;
using PRISALIN.Support;
using Prism.Navigation;
using Prism.Services;
using Xamarin.Forms;

namespace PelbeNia.ViewModels
{
    public class View_10_1_2_2_ViewModel : Page_Base_ViewModel
    {
        private string _gamebling = @"每日登入可進行拉霸乙次" + Environment.NewLine + "試試今天的手氣吧！";
        public string Gamebling
        {
            get => _gamebling;
            set { SetProperty(ref _gamebling, value); }
        }

        /// <summary>
        /// Stays zero until Request62 succeeds, then is updated together with RewardList.
        /// </summary>
        private double _rewardsHeight = 0;
        public double RewardsHeight
        {
            get => _rewardsHeight;
            set { SetProperty(ref _rewardsHeight, value); }
        }

        private ObservableCollection<IC_O_62R_Datum> _rewardList = new ObservableCollection<IC_O_62R_Datum>();
        public ObservableCollection<IC_O_62R_Datum> RewardList
        {
            get => _rewardList;
            set { SetProperty(ref _rewardList, value); }
        }

        public View_10_1_2_2_ViewModel(INavigationService navigationService, IPageDialogService pageDialogService, IDependencyService dependencyService)
        {
            NavigationService = navigationService;
            PageDialogService = pageDialogService;
            DependencyService = dependencyService;
        }

        /// <summary>
        /// The per-row height is MediumX4 + MediumX6 + 3×MicroX0Point5 + Micro, read from App
        /// resources. For example, values 10, 20, 2 and 5 give 41 per row, so 3 rows give 123. Each
        /// resource must exist and hold a double, or the lookup or cast throws.
        /// </summary>
        private double CaculateRewardHeight(int count)
        {
            return ((double)App.Current.Resources["fontSizeMediumX4"] + (double)App.Current.Resources["fontSizeMediumX6"] + ((double)App.Current.Resources["fontSizeMicroX0Point5"] * 3 + (double)App.Current.Resources["fontSizeMicro"])) * count;
        }
        public async Task<bool> Request62()
        {
            IC_O_62R response = await ApiCentre.GetInstance().Request62();
            if (await VerifyResponse(response, true))
            {
                RewardList = new ObservableCollection<IC_O_62R_Datum>(response.dataList);
                // The height follows the new list's count, so an empty list gives 0.
                RewardsHeight = CaculateRewardHeight(RewardList.Count);
                return true;
            }
            return false;
        }
    }
}
