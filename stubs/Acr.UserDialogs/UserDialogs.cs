// Stand-in for Acr.UserDialogs (not served here): the toast of Page_1_1_1_ViewModel, written from
// its call. The toast prints its message to the console.
using System;
using System.Drawing;

namespace Acr.UserDialogs
{
    public enum ToastPosition { Top }

    public sealed class UserDialogs
    {
        public static UserDialogs Instance { get; } = new UserDialogs();

        public void Toast(ToastConfig config) => Console.WriteLine("[toast] " + config.Message);
    }

    /// <summary>A toast's message; its look and button are not shown here, so the setters keep nothing.</summary>
    public class ToastConfig
    {
        public ToastConfig(string message) => Message = message;

        public string Message { get; }

        public ToastConfig SetBackgroundColor(Color color) => this;
        public ToastConfig SetMessageTextColor(Color color) => this;
        public ToastConfig SetDuration(TimeSpan duration) => this;
        public ToastConfig SetPosition(ToastPosition position) => this;
        public ToastConfig SetIcon(string icon) => this;
        public ToastConfig SetAction(Func<ToastAction, ToastAction> build) => this;
    }

    /// <summary>The button on a toast; it is not shown here, so its action never runs.</summary>
    public class ToastAction
    {
        public ToastAction SetText(string text) => this;
        public ToastAction SetTextColor(Color color) => this;
        public ToastAction SetAction(Action action) => this;
    }
}
