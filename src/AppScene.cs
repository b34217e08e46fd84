/// <summary>
/// Menu screens and the game. NONE is 0, the default, so no screen is current before the menu
/// opens one. The names are also the tab labels (ButtonTab upper-cases them).
/// </summary>
public enum AppScene
{
    NONE,
    QUIZ,
    LOCATIONS,
    HEROES,
    WANDS,
    SPELLS,
    CHESTS,
    BOOSTS,
    BANK,
    GAME
}
