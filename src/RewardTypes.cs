/// <summary>
/// Reward kinds grouped as random drops, boosts, specific items, unlock-all bundles and chest, then
/// ad removal and PERMANENT.
/// </summary>
public enum RewardTypes
{
    RandChar,
    RandWand,
    RandSpell,
    RandCoins,
    RandCrystals,

    Boost,
    Boost_X2,
    Boost_BIGWAND,
    Boost_SHIELD,
    Boost_POWERSHOT,

    ItemChar,
    ItemWand,
    ItemSpell,

    AllLocation,
    AllChars,
    AllSpells,
    ItemChest,

    REMOVE_ADS,
    PERMANENT
}
