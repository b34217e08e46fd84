/*
 * Shows a count by making the first sprites in a row fully visible and the rest invisible, or
 * hides the whole object.
 */
using UnityEngine;

public class WandTarget : MonoBehaviour
{
    public SpriteRenderer[] arrayPoints;
    public float distanceFromTop;

    void Start()
    {

    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }

    public void SetSize(int count)
    {
        gameObject.SetActive(true);
        for (int i = 0; i < arrayPoints.Length; i++)
        {
            Color color = arrayPoints[i].color;
            // For example, with 5 points and a count of 3, points 0 to 2 get alpha 1 and points 3
            // and 4 get alpha 0. Each sprite keeps its own colour.
            if (i < count)
            {
                arrayPoints[i].color = new Color(color.r, color.g, color.b, 1);
            }
            else
            {
                arrayPoints[i].color = new Color(color.r, color.g, color.b, 0);
            }
        }
    }
}
