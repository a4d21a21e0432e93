/*
 * Request by stockId and reply as a list of title and content pairs; every field starts empty
 * rather than null when the reply leaves it out.
 */
using System.Collections.Generic;

namespace PelbeNia.Models
{
    /// <summary>
    /// A stock's basic data, as titled entries.
    /// </summary>
    public class IC_O_07 : IC_O_00
    {
        public string stockId { get; set; } = "";
    }

    public class IC_O_07R : IC_O_00R
    {
        public List<IC_O_07R_Setup> IC_O_07R_Datums { get; set; } = new List<IC_O_07R_Setup>();
    }

    public class IC_O_07R_Setup
    {
        public string Title { get; set; } = "";
        public string Content { get; set; } = "";
    }
}
