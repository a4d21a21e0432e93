/*
 * Builds the related-stock rows for this message kind and opens a stock's page when its row is
 * tapped. CreateItems copies the message's stocks straight into rows with no quote request, and
 * StockInfoCommand hands the tapped row's id and name to OpenStock.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using PelbeNia.Models;
using Prism.Commands;
using Prism.Navigation;
using Prism.Services;

namespace PelbeNia.ViewModels
{
    /// <summary>
    /// 訊息內容：股務（G02），列出訊息的相關個股。
    /// </summary>
    public class Page_12_2_2_ViewModel : Page_12_2_0_Base_ViewModel<IC_O_54R_StockData>
    {
        public Page_12_2_2_ViewModel(INavigationService navigationService, IPageDialogService pageDialogService, IDependencyService dependencyService)
            : base(navigationService, pageDialogService, dependencyService)
        {
            // The command receives the tapped row itself, so its id and name are the ones
            // CreateItems copied from the message.
            StockInfoCommand = new DelegateCommand<IC_O_54R_StockData>(async (stock) =>
            {
                await OpenStock(stock.id, stock.name);
            });
        }

        protected override Task<List<IC_O_54R_StockData>> CreateItems(List<IC_O_53R_Data> stocks)
        {
            // Nothing here waits, so Task.FromResult returns the list at once; each row keeps the
            // stock's id, name, TagText and color unchanged.
            return Task.FromResult(stocks.Select(s => new IC_O_54R_StockData() { id = s.id, name = s.name, TagText = s.TagText, color = s.color }).ToList());
        }
    }
}
