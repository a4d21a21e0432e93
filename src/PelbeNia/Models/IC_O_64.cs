namespace PelbeNia.Models
{
    /// <summary>
    /// How the member signed in and which sign-in methods are bound.
    /// </summary>
    public class IC_O_64 : IC_O_00 { }

    public class IC_O_64R : IC_O_00R
    {
        //LoginTypeEnum 的值
        public string loginType { get; set; } = "";
        //"1" 為已綁定
        public string bindAccount { get; set; } = "";
        public string bindFb { get; set; } = "";
        public string bindLine { get; set; } = "";
    }
}
