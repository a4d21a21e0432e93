/*
 * Request by moduleId; the reply gives the module's name, description and its filters, each field
 * starting empty so a missing one reads as empty rather than null.
 */
using System.Collections.Generic;

namespace PelbeNia.Models
{
    /// <summary>
    /// A module's detail and its strategies (filters).
    /// </summary>
    public class IC_O_13 : IC_O_00
    {
        public string moduleId { get; set; } = "";
    }

    public class IC_O_13R : IC_O_00R
    {
        public string moduleName { get; set; } = "";
        public string description { get; set; } = "";
        public List<IC_O_13RData> dataList { get; set; } = new List<IC_O_13RData>();
    }

    public class IC_O_13RData
    {
        public string filterId { get; set; } = "";
        public string filterName { get; set; } = "";
        /// <summary>
        /// Starts false when the reply carries no value for it.
        /// </summary>
        public bool IsFavorite { get; set; }
        //列表底色交替
        public bool AlternatingType { get; set; }
    }
}
