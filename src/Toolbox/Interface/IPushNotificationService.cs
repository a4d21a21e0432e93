/*
 * Declares a single synchronous call that returns the push notification token as a string.
 */
namespace Toolbox.Interface
{
    public interface IPushNotificationService
    {
        string GetPushNotificationToken();
    }
}
