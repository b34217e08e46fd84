/*
 * Holds a serialized SpriteRenderer reference and has no behavior of its own.
 */
using UnityEngine;

public class ItemBroom : MonoBehaviour {
    [SerializeField]
    private SpriteRenderer spriteRenderer;
}
