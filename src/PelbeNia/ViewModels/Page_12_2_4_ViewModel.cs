/*
 * Builds the rows for a subscription message and adds each stock's market price and spread.
 * CreateItems first turns every stock into a row carrying its code, name, 申購價 and 申購期間. It then
 * makes one Request33 call for all codes and writes Price and Spread onto each row whose code
 * matches a quote. A failed quote request is caught, and the rows come back without prices.
 * StockInfoCommand opens the tapped row's stock using the V10 code and V11 name stored here.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using PelbeNia.Models;
using PRISALIN.Support;
using PRISALIN.Support.Extensions;
using Prism.Commands;
using Prism.Navigation;
using Prism.Services;
using Utility.Toolbox.Extensions;
using Xamarin.Forms;

namespace PelbeNia.ViewModels
{
    /// <summary>
    /// 訊息內容：新股申購（G03），列出申購個股與其市價。
    /// </summary>
    public class Page_12_2_4_ViewModel : Page_12_2_0_Base_ViewModel<StockLotteryObject>
    {
        public Page_12_2_4_ViewModel(INavigationService navigationService, IPageDialogService pageDialogService, IDependencyService dependencyService)
            : base(navigationService, pageDialogService, dependencyService)
        {
            StockInfoCommand = new DelegateCommand<StockLotteryObject>(async (stock) =>
            {
                await OpenStock(stock.G03Data.V10, stock.G03Data.V11);
            });
        }

        protected override async Task<List<StockLotteryObject>> CreateItems(List<IC_O_53R_Data> stocks)
        {
            var items = stocks.Select(s => new StockLotteryObject()
            {
                G03Data = new StockLotteryObject.G03Datum() { V2 = s.id + " " + s.name, V10 = s.id, V11 = s.name, 申購價 = s.申購價, 申購期間 = s.申購期間 }
            }).ToList();

            // 市價隨漲跌著色，差價（市價減申購價）隨正負著色；報價失敗時清單仍顯示，只是沒有市價與差價
            try
            {
                // Codes are converted with GetStockFullCodeByCode and deduplicated, so a stock
                // listed twice is requested once; the request carries one ';'-joined string.
                var quotes = await ApiCentre.GetInstance().Request33(string.Join(";", stocks.Select(s => s.id.GetStockFullCodeByCode()).Distinct()));
                foreach (var quote in quotes.dataList)
                {
                    // The sign of PriceDiff picks the price colour: above zero takes the
                    // colorStockRed resource, below zero colorStockGreen, and exactly zero white.
                    var color = quote.PriceDiff > 0 ? GetStaticResourceColor("colorStockRed") : quote.PriceDiff < 0 ? GetStaticResourceColor("colorStockGreen") : Color.White;
                    // Every row with the quoted code is updated, so duplicate stocks in the
                    // message all get the same price and spread.
                    foreach (var item in items.Where(f => f.G03Data.V10 == quote.ID))
                    {
                        item.Price = new FormattedString() { Spans = { new Span() { Text = "市價 " }, new Span() { Text = quote.PFormate, TextColor = color } } };
                        // The quoted P is divided by 100 before 申購價 is subtracted. For example, P
                        // "5250" with 申購價 "50" gives 52.50 - 50 = 2.50, which is shown as "2.50"
                        // in red.
                        var spread = quote.P.GetDouble() / 100 - item.G03Data.申購價.GetDouble();
                        var spreadColor = spread > 0 ? GetStaticResourceColor("colorStockRed") : spread < 0 ? GetStaticResourceColor("colorStockGreen") : Color.White;
                        item.Spread = new FormattedString() { Spans = { new Span() { Text = "差價 " }, new Span() { Text = spread.ToString("0.00"), TextColor = spreadColor } } };
                    }
                }
            }
            catch (Exception)
            {
            }
            // A row whose code matched no quote keeps Price and Spread unset.
            return items;
        }
    }
}
