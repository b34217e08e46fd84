/*
 * Icon choices for notifications: twenty-one named entries, with Chest first and therefore the
 * zero default value.
 */
namespace Assets.SimpleAndroidNotifications
{
    public enum NotificationIcon
    {
        Chest,
        Bell,
        Biohazard,
        Clock,
        Cloud,
        Coin,
        Crown,
        Diamond,
        Dollar,
        Event,
        Gear,
        Heart,
        Message,
        Power,
        Return,
        Save,
        Search,
        Skull,
        Star,
        Sync,
        Wrench,
    }
}
