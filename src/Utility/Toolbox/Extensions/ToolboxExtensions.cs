using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;

namespace Utility.Toolbox.Extensions
{
    /// <summary>
    /// 擴充方法
    /// </summary>
    public static class ToolboxExtensions
    {
        /// <summary>
        /// A null, empty or non-numeric string gives 0.
        /// </summary>
        public static double GetDouble(this string s)
        {
            double.TryParse(s, NumberStyles.Any, CultureInfo.InvariantCulture, out double d);
            return d;
        }

        /// <summary>
        /// A string that is not a whole number gives def.
        /// </summary>
        public static int GetInt(this string s, int def = 0)
        {
            return int.TryParse(s, NumberStyles.Integer, CultureInfo.InvariantCulture, out int i) ? i : def;
        }

        /// <summary>
        /// 取左邊length個字; a shorter string (or null) is returned whole.
        /// </summary>
        public static string GetLeft(this string s, int length)
        {
            return s == null || s.Length <= length ? s : s.Substring(0, length);
        }

        /// <summary>
        /// 取右邊length個字; a shorter string (or null) is returned whole.
        /// </summary>
        public static string GetRight(this string s, int length)
        {
            return s == null || s.Length <= length ? s : s.Substring(s.Length - length);
        }

        /// <summary>
        /// "true" in any case gives true; anything else gives false.
        /// </summary>
        public static bool GetBool(this string s)
        {
            return bool.TryParse(s, out bool b) && b;
        }

        public static bool CheckEmail(this string s)
        {
            return s != null && Regex.IsMatch(s, @"^[^@\s]+@[^@\s]+\.[^@\s]+$");
        }

        public static bool IsNullOrEmpty(this string s)
        {
            return string.IsNullOrEmpty(s);
        }

        /// <summary>
        /// 本機資料編碼: the text is stored as Base64 of its UTF-8 bytes. Null and empty stay as they are.
        /// </summary>
        public static string GetLocalDataEncode(this string s)
        {
            return string.IsNullOrEmpty(s) ? s : Convert.ToBase64String(Encoding.UTF8.GetBytes(s));
        }

        /// <summary>
        /// 本機資料解碼, the reverse of GetLocalDataEncode.
        /// </summary>
        public static string GetLocalDataDecode(this string s)
        {
            return string.IsNullOrEmpty(s) ? s : Encoding.UTF8.GetString(Helper.Base64.ConvertBase64ToByte(s));
        }

        /// <summary>
        /// True once the date has passed.
        /// </summary>
        public static bool IsDateExpire(this DateTime date)
        {
            return date < DateTime.Now;
        }

        public static ObservableCollection<T> ToObservableCollection<T>(this IEnumerable<T> source)
        {
            return new ObservableCollection<T>(source);
        }

        /// <summary>
        /// The enum member's [Name]; null when it has none.
        /// </summary>
        public static string GetName(this Enum value) => GetAttribute<NameAttribute>(value)?.Value;

        public static string GetCode(this Enum value) => GetAttribute<CodeAttribute>(value)?.Value;

        public static string GetDescription(this Enum value) => GetAttribute<DescriptionAttribute>(value)?.Value;

        private static T GetAttribute<T>(Enum value) where T : TextAttribute
        {
            return value.GetType().GetField(value.ToString())?.GetCustomAttribute<T>();
        }
    }

    /// <summary>
    /// 列舉成員的文字屬性
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public abstract class TextAttribute : Attribute
    {
        public string Value { get; }

        protected TextAttribute(string value)
        {
            Value = value;
        }
    }

    public sealed class NameAttribute : TextAttribute
    {
        public NameAttribute(string value) : base(value) { }
    }

    public sealed class CodeAttribute : TextAttribute
    {
        public CodeAttribute(string value) : base(value) { }
    }

    public sealed class DescriptionAttribute : TextAttribute
    {
        public DescriptionAttribute(string value) : base(value) { }
    }
}
