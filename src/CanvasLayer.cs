/*
 * Keeps the latest awakened instance so SetLayer can put that object's Canvas on the "Game"
 * sorting layer at a given order.
 */
using UnityEngine;
using UnityEngine.UI;

public class CanvasLayer : MonoBehaviour
{
    private static CanvasLayer _instance;
    public static CanvasLayer Instance
    {
        get { return _instance; }
    }

    //--------------------------------------------------------------------------
    void Awake()
    {
        _instance = this;
    }

    //--------------------------------------------------------------------------
    public static void SetLayer(int sortIndex)
    {
        // Throws if no instance has awoken yet.
        Canvas c = _instance.gameObject.GetComponent<Canvas>();

        c.sortingLayerName = "Game";
        c.sortingOrder = sortIndex;
    }
}
