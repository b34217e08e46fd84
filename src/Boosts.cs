/// <summary>
/// BONUSX2 (the name in the data) and X2 are the same boost. ToString gives one name for both,
/// so the pref keys Boost_*, BoostFirst_* and BoostPermanent_* agree whichever name was used.
/// </summary>
public enum Boosts
{
    X2,
    BIGWAND,
    SHIELD,
    POWERSHOT,
    BONUSX2 = X2
}
