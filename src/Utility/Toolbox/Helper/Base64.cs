/*
 * Turns a Base64 string into its bytes; Convert.FromBase64String throws on null or malformed
 * input.
 */
using System;

namespace Utility.Toolbox.Helper
{
    /// <summary>
    /// Base64 轉換
    /// </summary>
    public static class Base64
    {
        public static byte[] ConvertBase64ToByte(string base64)
        {
            return Convert.FromBase64String(base64);
        }
    }
}
