using System.Collections.Generic;

namespace PelbeNia.Models
{
    /// <summary>
    /// The news related to a message.
    /// </summary>
    public class IC_O_57 : IC_O_00
    {
        public string itemId { get; set; } = "";
        public string id { get; set; } = "";
    }

    public class IC_O_57R : IC_O_00R
    {
        public List<IC_O_57R_News> newsList { get; set; } = new List<IC_O_57R_News>();
    }

    /// <summary>
    /// A news item, shown like a message with its stocks; keyid opens the article.
    /// </summary>
    public class IC_O_57R_News : IC_O_52R_Msg
    {
        public string keyid { get; set; } = "";
        public string categoryName { get; set; } = "";
    }
}
