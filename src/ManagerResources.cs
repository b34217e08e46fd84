using UnityEngine;

/// <summary>
/// Sprites by id from Resources/Sprites: Chests/chest_1..9, Chars/<Chars>, Wands/<Wands>,
/// Spells/<Spells>, Locations/<locationID> and Other/<name> (card and tag backgrounds).
/// </summary>
public class ManagerResources : MonoBehaviour
{
	// INSTANCE MODULE
	private static ManagerResources _instance = null;
	public static ManagerResources Instance { get { return _instance; } }

	// MONO MODULE
	void Awake()
	{
		if (_instance == null)
		{
			_instance = this;
		}
	}

	public Sprite GetSprite_Chest(string name)
	{
		return Resources.Load<Sprite>("Sprites/Chests/" + name);
	}

	public Sprite GetSprite_Char(Chars charID)
	{
		return Resources.Load<Sprite>("Sprites/Chars/" + charID);
	}

	public Sprite GetSprite_Wand(Wands wandID)
	{
		return Resources.Load<Sprite>("Sprites/Wands/" + wandID);
	}

	public Sprite GetSprite_Spell(Spells spellID)
	{
		return Resources.Load<Sprite>("Sprites/Spells/" + spellID);
	}

	public Sprite GetSprite_Location(string locationID)
	{
		return Resources.Load<Sprite>("Sprites/Locations/" + locationID);
	}

	public Sprite GetSprite_Other(string name)
	{
		return Resources.Load<Sprite>("Sprites/Other/" + name);
	}
}
