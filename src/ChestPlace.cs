/// <summary>
/// Places tagged as the source of a chest, with GAME as the zero default.
/// </summary>
public enum ChestPlace
{
    GAME,
    OPEN_CHEST,
    OPEN_CHEST_CARD,
    SHOP_LIST,
    LINE,
    AD_BUTTON,
    LOCATION_TASK
}
