/*
 * Enumerates login types, each tagged with a code string, a description string holding an icon
 * key, and a display name, all through the toolbox attributes.
 */
using Utility.Toolbox.Extensions;

namespace PelbeNia.Models
{
    public enum LoginTypeEnum
    { 
        /// <summary>
        /// None has code 0 and an empty description and name.
        /// </summary>
        [CodeAttribute("0"), DescriptionAttribute(""), NameAttribute("")]
        None,

        [CodeAttribute("1"), DescriptionAttribute("icon_s_mem"), NameAttribute("會員帳號")]
        Account,

        [CodeAttribute("2"), DescriptionAttribute("icon_s_fb"), NameAttribute("Facebook")]
        FB,

        /// <summary>
        /// Google reuses the same icon key as Account.
        /// </summary>
        [CodeAttribute("3"), DescriptionAttribute("icon_s_mem"), NameAttribute("Google+")]
        Google,

        [CodeAttribute("4"), DescriptionAttribute("icon_s_line"), NameAttribute("LINE")]
        Line,

        // 登入方式尚未得知，由伺服器回覆後改為實際的方式
        [CodeAttribute("5"), DescriptionAttribute(""), NameAttribute("非會員")]
        NonMember
    }
}
