/// <summary>
/// Three coin tiers for the shop, with COINS1 at zero.
/// </summary>
public enum ShopCoins
{
    COINS1,
    COINS2,
    COINS3
}
