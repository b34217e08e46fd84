/// <summary>
/// Catalogue of purchasable items, each member tagged with an InAppValue attribute holding four or
/// five strings. NONE has four empty strings, and REVIVE_PURCHASE1 is the only other four-string
/// entry; the rest add a fifth, Shop for the six gem packs and PopUp otherwise. Outside NONE, the
/// second string is Consumable or NonConsumable, spelled like InAppType members, and the third is a
/// dotted identifier, distinct per member, sharing one prefix. The fourth groups entries as
/// GemPack, Special, Boost, Other or CoinPack. Reordering members shifts their ordinals but not
/// these strings.
/// </summary>
public enum InAppProduct
{
    [InAppValue("", "", "", "")] NONE,
    [InAppValue("Gems 1","Consumable", "com.prilaria.elfinsmh2x.gem_pack1", "GemPack", "Shop")] ITEM_GEMS1,
    [InAppValue("Gems 2", "Consumable", "com.prilaria.elfinsmh2x.gem_pack2", "GemPack", "Shop")] ITEM_GEMS2,
    [InAppValue("Gems 3", "Consumable", "com.prilaria.elfinsmh2x.gem_pack3", "GemPack", "Shop")] ITEM_GEMS3,
    [InAppValue("Gems 4", "Consumable", "com.prilaria.elfinsmh2x.gem_pack4", "GemPack", "Shop")] ITEM_GEMS4,
    [InAppValue("Gems 5", "Consumable", "com.prilaria.elfinsmh2x.gem_pack5", "GemPack", "Shop")] ITEM_GEMS5,
    [InAppValue("Gems 6", "Consumable", "com.prilaria.elfinsmh2x.gem_pack6", "GemPack", "Shop")] ITEM_GEMS6,
    [InAppValue("Special Gems 1", "NonConsumable", "com.prilaria.elfinsmh2x.special_gems1", "Special", "PopUp")] PACK_SPECIAL_GEMS1,
    [InAppValue("Special All Locations", "NonConsumable", "com.prilaria.elfinsmh2x.special_all_locs", "Special", "PopUp")] PACK_SPECIAL_ALLLOCATIONS,
    [InAppValue("Special All Chars", "NonConsumable", "com.prilaria.elfinsmh2x.special_all_chars", "Special", "PopUp")] PACK_SPECIAL_ALLCHARS,
    [InAppValue("Special All Spells", "NonConsumable", "com.prilaria.elfinsmh2x.special_all_spells", "Special", "PopUp")] PACK_SPECIAL_ALLSPELLS,
    [InAppValue("Special Premium Boosts", "NonConsumable", "com.prilaria.elfinsmh2x.special_prm_bsts", "Special", "PopUp")] PACK_SPECIAL_PRMBSTS,
    [InAppValue("Special hrqdch", "NonConsumable", "com.prilaria.elfinsmh2x.special_hrqdch", "Special", "PopUp")] PACK_SPECIAL_HRQDCH,
    [InAppValue("Permanent 2X", "NonConsumable", "com.prilaria.elfinsmh2x.permaboost_2x", "Boost", "PopUp")] Permanent_2X,
    [InAppValue("Permanent Big Wand", "NonConsumable", "com.prilaria.elfinsmh2x.permaboost_bigwand", "Boost", "PopUp")] Permanent_BIGWAND,
    [InAppValue("Permanent Shield", "NonConsumable", "com.prilaria.elfinsmh2x.permaboost_shield", "Boost", "PopUp")] Permanent_SHIELD,
    [InAppValue("Permanent PowerShoot", "NonConsumable", "com.prilaria.elfinsmh2x.permaboost_power", "Boost", "PopUp")] Permanent_POWERSHOOT,
    [InAppValue("Coins Gems Remove Ads", "NonConsumable", "com.prilaria.elfinsmh2x.gems_ads_coins", "Other", "PopUp")] PACK_REMOVEADS,
    [InAppValue("REMOVE ADS + COINS + INSTANT REVIVE", "NonConsumable", "com.prilaria.elfinsmh2x.ads_rev_coins", "Other")] REVIVE_PURCHASE1,
    [InAppValue("COINS + INSTANT REVIVE", "Consumable", "com.prilaria.elfinsmh2x.rev_coins", "Other", "PopUp")] REVIVE_PURCHASE2,
    [InAppValue("COINS", "Consumable", "com.prilaria.elfinsmh2x.boost_coins", "CoinPack", "PopUp")] REVIVE_PURCHASECOINS,
}
