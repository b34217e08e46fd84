/*
 * Keeps one shared instance that holds the location and the player's and enemy's character, wand
 * and spell choices.
 */
using UnityEngine;

public class GameParams : MonoBehaviour
{
    private static GameParams instance = null;
    public bool usingParams;

    public string locationID;

    public Chars playerCharID;
    public Wands playerWandID;
    public Spells playerSpellID;

    public Chars enemyCharID;

    public static GameParams Instance
    {
        get { return instance; }
    }

    void Awake()
    {
        // A second copy destroys its whole GameObject, so the first to wake stays the instance.
        if (instance != null && instance != this)
        {
            Destroy(this.gameObject);
            return;
        }

        instance = this;
    }
}
