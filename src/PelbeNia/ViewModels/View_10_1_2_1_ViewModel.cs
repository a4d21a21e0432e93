/*
 * Loads the reward history through Request63 and keeps only entries with a non-empty image. It
 * sets EmptyVisible when no entries remain.
 */
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using PelbeNia.Models;
using PRISALIN.Support;
using Prism.Navigation;
using Prism.Services;
using Xamarin.Forms;

namespace PelbeNia.ViewModels
{
    public class View_10_1_2_1_ViewModel : Page_Base_ViewModel
    {
        private bool _emptyVisible;
        public bool EmptyVisible
        {
            get => _emptyVisible;
            set { SetProperty(ref _emptyVisible, value); }
        }
        /// <summary>
        /// Stays null until Request63 succeeds; each success replaces it with a new collection.
        /// </summary>
        private ObservableCollection<IC_O_63R_Datum> _rewards;
        public ObservableCollection<IC_O_63R_Datum> Rewards
        {
            get => _rewards;
            set { SetProperty(ref _rewards, value); }
        }

        public View_10_1_2_1_ViewModel(INavigationService navigationService, IPageDialogService pageDialogService, IDependencyService dependencyService)
        {
            NavigationService = navigationService;
            PageDialogService = pageDialogService;
            DependencyService = dependencyService;
        }

        public async Task<bool> Request63()
        {
            IC_O_63R response = await ApiCentre.GetInstance().Request63();
            if (await VerifyResponse(response, true))
            {
                
                // Entries whose image equals "" are dropped; for example, three items with one
                // blank image yield two.
                Rewards = new ObservableCollection<IC_O_63R_Datum>(response.dataList.Where(arg => arg.image != ""));
                // EmptyVisible follows the filtered count, not the raw dataList count.
                if(Rewards.Count > 0)
                {
                    EmptyVisible = false;
                }
                else
                {
                    EmptyVisible = true;
                }
                return true;
            }
            // When verification fails, Rewards and EmptyVisible keep their earlier values.
            return false;
        }
    }
}
