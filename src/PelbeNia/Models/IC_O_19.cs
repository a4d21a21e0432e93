using System.Collections.Generic;

namespace PelbeNia.Models
{
    /// <summary>
    /// The conditions of one strategy category, strategyType being its name: 基本, 籌碼, 技術, 市場
    /// or 財務.
    /// </summary>
    public class IC_O_19 : IC_O_00
    {
        public string strategyType { get; set; } = "";
    }

    public class IC_O_19R : IC_O_00R
    {
        public List<IC_O_21R_Strategy> strategyList { get; set; } = new List<IC_O_21R_Strategy>();
    }
}
