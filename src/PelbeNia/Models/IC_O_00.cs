using System;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using PRISALIN.Models;

namespace PelbeNia.Models
{
    /// <summary>
    /// Base of every request. memberToken and deviceUid identify the member and the phone.
    /// </summary>
    public abstract class IC_O_00
    {
        public virtual string memberToken { get; set; }
        public virtual string deviceUid { get; set; }

        /// <summary>
        /// Filled by GenerateChecksum.
        /// </summary>
        public string checksum { get; set; }

        /// <summary>
        /// SHA-256, in lower-case hex, of every other property as "name=value", ordered by name
        /// (ordinal) and joined with "&amp;". A null value counts as empty. For example, an IC_O_44
        /// with deviceUid "d", keyid "k" and no token hashes "deviceUid=d&amp;keyid=k&amp;memberToken=".
        /// Call it after the fields are set.
        /// </summary>
        public void GenerateChecksum()
        {
            var text = string.Join("&", GetType().GetProperties()
                .Where(p => p.Name != nameof(checksum))
                .OrderBy(p => p.Name, StringComparer.Ordinal)
                .Select(p => p.Name + "=" + p.GetValue(this)));
            using (var sha = SHA256.Create())
            {
                checksum = string.Concat(sha.ComputeHash(Encoding.UTF8.GetBytes(text)).Select(b => b.ToString("x2")));
            }
        }
    }

    /// <summary>
    /// Requests that are also sent before sign-in, so the phone is known by deviceUid alone.
    /// </summary>
    public abstract class IC_O_00_LOGIN : IC_O_00 { }

    /// <summary>
    /// Base of every response.
    /// </summary>
    public class IC_O_00R : ResponseBase
    {
        /// <summary>
        /// When this response was made, which for a reply is when it was read.
        /// </summary>
        private readonly DateTime _createdTime = DateTime.Now;

        public bool ApiSuccess => result == "0";

        /// <summary>
        /// Post-processing after the JSON is read. Nothing by default.
        /// </summary>
        public virtual void Setup() { }

        /// <summary>
        /// True when this response is more than the given seconds old, i.e. due for a refresh.
        /// </summary>
        public bool CheckDelayTime(int seconds)
        {
            return (DateTime.Now - _createdTime).TotalSeconds > seconds;
        }
    }
}
