/*
 * A request carrying image, email, mobile, birthday and gender strings, all defaulting to empty,
 * with a reply that adds nothing to the base response.
 */
namespace PelbeNia.Models
{
    public class IC_O_37 : IC_O_00
    {
        public string image { get; set; } = "";
        public string email { get; set; } = "";
        public string mobile { get; set; } = "";
        public string birthday { get; set; } = "";
        public string gender { get; set; } = "";
    }

    public class IC_O_37R : IC_O_00R
    {
    }
}
