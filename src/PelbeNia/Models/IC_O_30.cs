using System.Collections.Generic;

namespace PelbeNia.Models
{
    /// <summary>
    /// Featured videos, one page at a time, optionally by keyword.
    /// </summary>
    public class IC_O_30 : IC_O_00
    {
        public string pageIndex { get; set; } = "";
        public string pageSize { get; set; } = "";
        public string categoryId { get; set; } = "";
        public string keyword { get; set; } = "";
    }

    public class IC_O_30R : IC_O_00R
    {
        public string totalPages { get; set; } = "";
        public string totalCount { get; set; } = "";
        public string pageIndex { get; set; } = "";
        public List<IC_O_30RData> dataList { get; set; } = new List<IC_O_30RData>();
    }

    /// <summary>
    /// youtubeId is the bare video id; the caller puts the embed address before it.
    /// </summary>
    public class IC_O_30RData
    {
        public string title { get; set; } = "";
        public string date { get; set; } = "";
        public string categoryName { get; set; } = "";
        public string youtubeId { get; set; } = "";
    }
}
