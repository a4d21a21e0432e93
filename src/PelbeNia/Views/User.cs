/*
 * Holds a user's identity, tokens and profile; ExpiresIn is a DateTime, a point in time rather
 * than a duration, and Provider sits beside the LoggedInWithSNSAccount flag.
 */
using System;

namespace PelbeNia.Views
{
    public class User
    {
        public string Id { get; set; }
        public string Token { get; set; }
        public string RefreshToken { get; set; }
        public DateTime ExpiresIn { get; set; }

        public string Name { get; set; }
        public string LastName { get; set; }
        public string Email { get; set; }
        public string PictureUrl { get; set; }
        public bool LoggedInWithSNSAccount { get; set; }
        public SNSProvider Provider { get; set; }
    }
}
