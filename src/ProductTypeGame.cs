/// <summary>
/// Product categories in the game: location, char, wand, spell and chest.
/// </summary>
public enum ProductTypeGame
{
    Location,
    Char,
    Wand,
    Spell,
    Chest
}
