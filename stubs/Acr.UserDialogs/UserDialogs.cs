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

    public class ToastConfig
    {
        public ToastConfig(string message) => Message = message;

        public string Message { get; }
        public Color BackgroundColor { get; private set; }
        public Color MessageTextColor { get; private set; }
        public TimeSpan Duration { get; private set; }
        public ToastPosition Position { get; private set; }
        public string Icon { get; private set; }
        public ToastAction Action { get; private set; }

        public ToastConfig SetBackgroundColor(Color color) { BackgroundColor = color; return this; }
        public ToastConfig SetMessageTextColor(Color color) { MessageTextColor = color; return this; }
        public ToastConfig SetDuration(TimeSpan duration) { Duration = duration; return this; }
        public ToastConfig SetPosition(ToastPosition position) { Position = position; return this; }
        public ToastConfig SetIcon(string icon) { Icon = icon; return this; }
        public ToastConfig SetAction(Func<ToastAction, ToastAction> build) { Action = build(new ToastAction()); return this; }
    }

    /// <summary>The button on a toast; it is not shown here, so its action never runs.</summary>
    public class ToastAction
    {
        public string Text { get; private set; }
        public Color TextColor { get; private set; }
        public Action Action { get; private set; }

        public ToastAction SetText(string text) { Text = text; return this; }
        public ToastAction SetTextColor(Color color) { TextColor = color; return this; }
        public ToastAction SetAction(Action action) { Action = action; return this; }
    }
}
