/*
 * Declares Google login, which reports back through a callback taking a GoogleUser and a string,
 * together with Logout.
 */
using PelbeNia.Models;
using System;

namespace Toolbox.Interface
{
    public interface IGoogleManager
    {
        void Login(Action<GoogleUser, string> OnLoginComplete);
        void Logout();
    }
}
