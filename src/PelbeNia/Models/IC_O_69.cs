namespace PelbeNia.Models
{
    /// <summary>
    /// Exchanges the stored H5 token for the ID number and a fresh token the order web page takes.
    /// </summary>
    public class IC_O_69 : IC_O_00
    {
        public string h5Token { get; set; } = "";
    }

    public class IC_O_69R : IC_O_00R
    {
        public string idno { get; set; } = "";
        public string h5Token { get; set; } = "";
    }
}
