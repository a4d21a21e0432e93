/*
 * The category request adds no fields to IC_O_00; its reply lists categories as id and name pairs,
 * an empty list when none come back.
 */
using System.Collections.Generic;

namespace PelbeNia.Models
{
    /// <summary>
    /// Video categories.
    /// </summary>
    public class IC_O_31 : IC_O_00 { }

    public class IC_O_31R : IC_O_00R
    {
        public List<IC_O_31RData> dataList { get; set; } = new List<IC_O_31RData>();
    }

    public class IC_O_31RData
    {
        public string id { get; set; } = "";
        public string name { get; set; } = "";
    }
}
