namespace PelbeNia.Models
{
    /// <summary>
    /// Sign-in with LINE: the member whose LINE is bound to this LINE user.
    /// </summary>
    public class IC_O_66 : IC_O_00_LOGIN
    {
        //LINE 的使用者 ID
        public string lineId { get; set; } = "";
    }

    public class IC_O_66R : IC_O_00R
    {
        //會員TOKEN
        public string memberToken { get; set; } = "";
        //H5綁定TOKEN
        public string h5Token { get; set; } = "";
    }
}
