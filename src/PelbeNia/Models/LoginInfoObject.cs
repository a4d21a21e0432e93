namespace PelbeNia.Models
{
    /// <summary>
    /// The signed-in member's profile. LoginType starts as NonMember, which means "not yet known":
    /// the account page then asks the server for it.
    /// </summary>
    public class LoginInfoObject
    {
        public LoginTypeEnum LoginType { get; set; } = LoginTypeEnum.NonMember;
        public string Name { get; set; } = "";
        //檔名或base64，見ImageDataType
        public string Image { get; set; } = "";
        //"0" 檔名、"1" base64
        public string ImageDataType { get; set; } = "";
        //yyyy/MM/dd
        public string Birthday { get; set; } = "";
        public string Mobile { get; set; } = "";
        public string Email { get; set; } = "";
        //"M" 男、"F" 女
        public string Gender { get; set; } = "";

        public bool IsMale => Gender == "M";

        /// <summary>
        /// Whether the ask-for-profile popup may still show in this session.
        /// </summary>
        public bool ShowInfoEntry { get; set; } = true;
    }
}
