/*
 * The request only overrides the inherited memberToken and deviceUid so they start empty. The
 * reply returns profile fields, including name and an image data type, all defaulting to empty
 * strings.
 */
namespace PelbeNia.Models
{
    public class IC_O_38 : IC_O_00
    {
        public override string memberToken { get; set; } = "";
        public override string deviceUid { get; set; } = "";
    }

    public class IC_O_38R : IC_O_00R
    {
        public string name { get; set; } = "";
        public string imageDataType { get; set; } = "";
        public string image { get; set; } = "";
        public string email { get; set; } = "";
        public string mobile { get; set; } = "";
        public string birthday { get; set; } = "";
        public string gender { get; set; } = "";
    }
}
