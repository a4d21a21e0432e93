namespace PelbeNia.Models
{
    /// <summary>
    /// Sign-in with ID number and password.
    /// </summary>
    public class IC_O_02 : IC_O_00_LOGIN
    {
        //身分證號
        public string idno { get; set; } = "";
        //登入密碼
        public string pwd { get; set; } = "";
    }

    public class IC_O_02R : IC_O_00R
    {
        //會員TOKEN
        public string memberToken { get; set; } = "";
        //H5綁定TOKEN
        public string h5Token { get; set; } = "";
    }
}
