/*
 * Timing choices for notifications: inexact, exact, or exact while idle, with Inexact as the zero
 * default.
 */
namespace Assets.SimpleAndroidNotifications
{
    public enum NotificationExecuteMode
    {
        Inexact,
        Exact,
        ExactAndAllowWhileIdle
    }
}
