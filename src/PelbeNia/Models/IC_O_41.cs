/*
 * Requests one entry by id. The reply has the same fields as IC_O_40R_Datum.
 */
namespace PelbeNia.Models
{
    public class IC_O_41 : IC_O_00_LOGIN
    {
        public string id { get; set; } = "";
    }

    public class IC_O_41R : IC_O_00R
    {
        public string id { get; set; } = "";
        public string name { get; set; } = "";
        public string date { get; set; } = "";
        public string style { get; set; } = "";
        public string content { get; set; } = "";
        /// <summary>
        /// Defaults to a blank-page address rather than empty, so a reply without a link still
        /// holds a non-empty value.
        /// </summary>
        public string link { get; set; } = "about:blank";
        public string img { get; set; } = "";
    }
}
