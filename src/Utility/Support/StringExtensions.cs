namespace Utility.Support
{
    /// <summary>
    /// 字串擴充方法, in Utility.Support so the converters beside it see them.
    /// </summary>
    public static class StringExtensions
    {
        public static string FormatWith(this string format, params object[] args)
        {
            return string.Format(format, args);
        }

        /// <summary>
        /// Puts insert before every occurrence of find.
        /// </summary>
        public static string InsertStringBefore(this string s, string find, string insert)
        {
            return s.Replace(find, insert + find);
        }

        /// <summary>
        /// Puts insert after every occurrence of find.
        /// </summary>
        public static string InsertStringAfter(this string s, string find, string insert)
        {
            return s.Replace(find, find + insert);
        }
    }
}
