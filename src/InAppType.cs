/// <summary>
/// Purchase kinds whose first two names match the InAppProduct attribute strings.
/// </summary>
public enum InAppType
{
    Consumable,
    NonConsumable,
    Subscription
}
