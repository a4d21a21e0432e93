/*
 * Shows the stocks that match one strategy and keeps their prices current. OnNavigatedTo takes the
 * IC_O_13RData passed as "data" and uses its filterName as the title. It then calls
 * RequestPageData, which fetches Request_14 for the filterId, builds DataList from the returned
 * field names and values, and calls RefreshStockTick for a first set of prices. A 10-second timer
 * started in the constructor repeats RefreshStockTick while this page is current, and it stops
 * once Destroy sets Destroyed. RefreshStockTick requests Request33 for the listed stocks and
 * writes price and change values onto the existing items.
 */
using PelbeNia.Models;
using PelbeNia.Support;
using PelbeNia.Toolbox.Interface;
using PRISALIN.Support;
using PRISALIN.Support.Extensions;
using Prism.Commands;
using Prism.Navigation;
using Prism.Services;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Utility.Toolbox.Extensions;
using Xamarin.Forms;

namespace PelbeNia.ViewModels
{
    public class Page_4_1_3_ViewModel : Page_Base_ViewModel, INavigatedAware, IDestructible
    {
        public string FilterDescription
        {
            get { return _FilterDescription; }
            set { SetProperty(ref _FilterDescription, value); }
        }
        string _FilterDescription = string.Empty;

        public string FilterCountDescription
        {
            get { return _FilterCountDescription; }
            set { SetProperty(ref _FilterCountDescription, value); }
        }
        string _FilterCountDescription = string.Empty;

        public ObservableCollection<IC_O_14Data> DataList { get { return _dataList; } set { SetProperty(ref _dataList, value); } }
        ObservableCollection<IC_O_14Data> _dataList = new ObservableCollection<IC_O_14Data>();

        public ICommand SelectItemCommand { get; set; }

        public ICommand FavoriteCommand { get; set; }

        /// <summary>
        /// Set by Destroy once the page has left the navigation; the refresh timer then stops.
        /// </summary>
        private bool Destroyed { get; set; }

        public Page_4_1_3_ViewModel(INavigationService navigationService,
            IPageDialogService pageDialogService,
            IDependencyService dependencyService)
        {
            NavigationService = navigationService;
            PageDialogService = pageDialogService;
            DependencyService = dependencyService; Title = "";
            SelectItemCommand = new DelegateCommand<IC_O_14Data>(async (obj) =>
            {
                NavigationParameters param = new NavigationParameters();
                // The title combines name and code; for example, name "ABC" and stock "1234" give
                // "ABC 1234". The code alone is passed as stockId.
                param.Add("title", $"{obj.name} {obj.stock}");
                param.Add("stockId", obj.stock);
                await NavigationService.NavigateAsync("Page_3_3_1", param);
            });
            FavoriteCommand = new DelegateCommand<object>(async (obj) =>
            {
                var param = new NavigationParameters();
                param.Add("Position", 1);
                await NavigationService.NavigateAsync("Page_4_2_1", param);
            });

            // The timer runs until the view model is destroyed; IsCurrentPage only decides whether
            // a request is made.
            Device.StartTimer(TimeSpan.FromSeconds(10), () =>
            {
                if (IsCurrentPage)
                {
                    RefreshStockTick();
                }
                // Returning false tells Device.StartTimer to stop. The check runs only when a tick
                // fires, so the timer ends on the first tick after Destroy.
                return !Destroyed;
            });
        }

        private async void RequestPageData(IC_O_13RData data)
        {
            await ShowLoading();
            var response = await ApiCentre.GetInstance().Request_14(data.filterId);

            if (response != null)
            {
                if (response.result == "0")
                {
                    FilterDescription = response.description;
                    FilterCountDescription = $"{response.count}則符合檔數";

                    // If either list is empty, DataList keeps its previous contents, which start
                    // as an empty collection.
                    if (response.fieldNameList.Any() && response.fieldValueList.Any())
                    {
                        response.SetData(response.fieldNameList, response.fieldValueList);
                        DataList = response.DataList.ToObservableCollection();
                    }
                }
            }
            // This call runs on every path, even after a null or failed response; with an empty
            // DataList it does nothing.
            RefreshStockTick();
            await HideLoading();
        }

        public async void RefreshStockTick()
        {
            try
            {
                if (DataList.Any())
                {
                    // The codes are converted with GetStockFullCodeByCode, deduplicated and joined
                    // with ";" into a single request.
                    var response33 = await ApiCentre.GetInstance().Request33(string.Join(";", DataList.Select(s => s.stock.GetStockFullCodeByCode()).Distinct()));
                    foreach (var data in DataList)
                    {
                        // Items are matched on the plain stock code, not the full code sent in the
                        // request, and items with no match keep their old values.
                        var same = response33.dataList.FirstOrDefault(f => f.ID == data.stock);
                        if (same != null)
                        {
                            // With GetDouble giving P = 10500 and PC = 10000, the results are
                            // prickTick "105", prickTickDiffValue 0.05 and prickTickDiff "5.00 %".
                            // If PC is 0, the double division yields Infinity or NaN instead of
                            // throwing.
                            data.prickTick = (same.P.GetDouble() / 100).ToString();
                            data.prickTickDiffValue = (same.P.GetDouble() - same.PC.GetDouble()) / same.PC.GetDouble() ;
                            data.prickTickDiff = $"{(((same.P.GetDouble() - same.PC.GetDouble()) / same.PC.GetDouble()) * 100).ToString("0.00")} %";
                         
                        }
                    }
                }
            }
            catch (Exception error)
            {

            }
        }

        private async Task<IC_O_04R> GetOptionStock()
        {
            return await ApiCentre.GetInstance().Request04();
        }

        public void OnNavigatedFrom(NavigationParameters parameters)
        {
        }

        /// <summary>
        /// Prism calls this when the page is destroyed; it only sets the flag that the timer reads.
        /// </summary>
        public void Destroy()
        {
            Destroyed = true;
        }

        public void OnNavigatedTo(NavigationParameters parameters)
        {
            if (parameters.ContainsKey("data"))
            {
                // The cast expects the IC_O_13RData that Page_4_1_2's SelectItemCommand sends.
                var data = (IC_O_13RData)parameters["data"];
                Title = data.filterName;
                RequestPageData(data);
            }
        }
    }
}
