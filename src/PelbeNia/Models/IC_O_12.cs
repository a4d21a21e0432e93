using System.Collections.Generic;

namespace PelbeNia.Models
{
    /// <summary>
    /// Stock-picking modules (模組選股), all of them and the member's favourites.
    /// </summary>
    public class IC_O_12 : IC_O_00 { }

    public class IC_O_12R : IC_O_00R
    {
        public List<IC_O_12RData> dataList { get; set; } = new List<IC_O_12RData>();
        public List<IC_O_12RData> favoriteList { get; set; } = new List<IC_O_12RData>();
    }

    public class IC_O_12RData
    {
        public string moduleId { get; set; } = "";
        public string img { get; set; } = "";
        public bool IsFavorite { get; set; }
        //模組已過期，不可進入
        public bool ExpiredBlock { get; set; }
    }
}
