using System.Collections.Generic;
using System.Linq;
using Prism.Mvvm;

namespace PelbeNia.Models
{
    /// <summary>
    /// The stocks a strategy (filter) picks.
    /// </summary>
    public class IC_O_14 : IC_O_00
    {
        public string filterId { get; set; } = "";
    }

    /// <summary>
    /// The picked stocks come as a table: fieldNameList names the columns and each entry of
    /// fieldValueList is one row. SetData turns the rows into DataList.
    /// </summary>
    public class IC_O_14R : IC_O_00R
    {
        public string description { get; set; } = "";
        public string count { get; set; } = "";
        public List<string> fieldNameList { get; set; } = new List<string>();
        public List<List<string>> fieldValueList { get; set; } = new List<List<string>>();
        public List<IC_O_14Data> DataList { get; set; } = new List<IC_O_14Data>();

        /// <summary>
        /// Takes stock from the column "代號" and name from the column "股名". For example, names
        /// ["代號", "股名"] and the row ["2330", "台積電"] give stock "2330", name "台積電". A table
        /// without either column throws.
        /// </summary>
        public void SetData(List<string> fieldNameList, List<List<string>> fieldValueList)
        {
            int stockIndex = fieldNameList.IndexOf("代號");
            int nameIndex = fieldNameList.IndexOf("股名");
            DataList = fieldValueList.Select(row => new IC_O_14Data { stock = row[stockIndex], name = row[nameIndex] }).ToList();
        }
    }

    /// <summary>
    /// A picked stock. The price fields are filled in every few seconds while it is shown.
    /// </summary>
    public class IC_O_14Data : BindableBase
    {
        private string _prickTick = "";
        private double _prickTickDiffValue;
        private string _prickTickDiff = "";

        public string stock { get; set; } = "";
        public string name { get; set; } = "";

        //成交價
        public string prickTick
        {
            get => _prickTick;
            set => SetProperty(ref _prickTick, value);
        }

        //漲跌幅，0.1 為 10%
        public double prickTickDiffValue
        {
            get => _prickTickDiffValue;
            set => SetProperty(ref _prickTickDiffValue, value);
        }

        public string prickTickDiff
        {
            get => _prickTickDiff;
            set => SetProperty(ref _prickTickDiff, value);
        }
    }
}
