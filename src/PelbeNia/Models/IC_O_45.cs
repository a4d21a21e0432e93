/*
 * Requests by stock code. The reply's seven string properties have no defaults and stay null when
 * the reply omits them.
 */
namespace PelbeNia.Models
{
    public class IC_O_45 : IC_O_00
    {
        public string stock { get; set; } = ""; 
    }
    
    public class IC_O_45R : IC_O_00R
    {
        public string day30 { get; set; }
        public string day90 { get; set; }
        public string day180 { get; set; }
        public string year { get; set; }
        public string yearCount { get; set; }
        public string firstDayOfYear { get; set; }
        public string count { get; set; }
    }
}
