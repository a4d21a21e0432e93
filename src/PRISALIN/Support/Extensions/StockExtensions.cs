using System.Linq;

namespace PRISALIN.Support.Extensions
{
    /// <summary>
    /// 股票代號擴充方法, looked up in DataCentre's stock list (Request26).
    /// </summary>
    public static class StockExtensions
    {
        /// <summary>
        /// The code as Request33 asks for it: the server reads the code before the ",", and the
        /// app asks for the indices as "TSE,1;OTC,1", so "2330" gives "2330,1".
        /// </summary>
        public static string GetStockFullCodeByCode(this string code)
        {
            return $"{code},1";
        }

        public static bool IsETF(this string stockId)
        {
            return Find(stockId)?.etf ?? false;
        }

        /// <summary>
        /// The stock's name, or "" for a code not in the list.
        /// </summary>
        public static string GetStockNameByID(this string id)
        {
            return Find(id)?.name ?? "";
        }

        private static PelbeNia.Models.IC_O_26_Stock Find(string code)
        {
            return DataCentre.GetInstance().Stocks.FirstOrDefault(s => s.code == code);
        }
    }
}
