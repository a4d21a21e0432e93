namespace PelbeNia.Models
{
    /// <summary>
    /// Binds a sign-in method to the signed-in member.
    /// </summary>
    public class IC_O_65 : IC_O_00
    {
        //LoginTypeEnum 的 Code
        public string bindType { get; set; } = "";
        //會員帳號登入的會員TOKEN，或 LINE 的使用者 ID
        public string bindId { get; set; } = "";
    }

    public class IC_O_65R : IC_O_00R { }
}
