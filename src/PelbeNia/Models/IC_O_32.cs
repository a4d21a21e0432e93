/*
 * Request and response models for a paged list. The request sends a category, a keyword and paging
 * values, all as strings defaulting to empty. The response echoes the paging values, adds page and
 * item totals, and holds a list of items.
 */
using System.Collections.Generic;

namespace PelbeNia.Models
{
    public class IC_O_32 : IC_O_00
    {
        public string categoryId { get; set; } = "";
        public string keyword { get; set; } = "";
        public string pageIndex { get; set; } = "";
        public string pageSize { get; set; } = "";
    }

    public class IC_O_32R : IC_O_00R
    {
        public string totalPages { get; set; } = "";
        public string totalCount { get; set; } = "";
        public string pageIndex { get; set; } = "";
        public string pageSize { get; set; } = "";
        public List<IC_O_32RData> dataList { get; set; } = new List<IC_O_32RData>();
    }

    public class IC_O_32RData
    {
         public string id { get; set; } = "";
        public string title { get; set; }  = "";
        public string date { get; set; }  = "";
        public string categoryId { get; set; }  = "";
        /// <summary>
        /// Defaults to a fixed non-empty prefix rather than an empty string, so an item whose value
        /// is never set still holds that prefix.
        /// </summary>
        public string youtubeId { get; set; } = "https://www.youtube.com/embed/";
    }
}
