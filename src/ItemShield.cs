using UnityEngine;

/// <summary>
/// The player's shield. Only referenced as a field type so far (Character, SceneGame).
/// </summary>
public class ItemShield : MonoBehaviour
{
}
