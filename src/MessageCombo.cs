/*
 * Puts the text mesh on the UI sorting layer at order 10 and fixes timing and offsets at start.
 */
using UnityEngine;
using DG.Tweening;
using TMPro;

public class MessageCombo : MonoBehaviour
{
    public float time;
    public float diffX;
    public float diffY;
    public MeshRenderer meshRenderer;
    public TextMeshPro Text_Message; 

    void Start()
    {
        meshRenderer.sortingLayerName = "UI";
        meshRenderer.sortingOrder = 10;
        // These replace any inspector values.
        time = 5.2f;
        diffX = -0.5f;
        diffY = 1.2f;
    }

    public void Message(Vector3 p, string text)
    {

    }
}
