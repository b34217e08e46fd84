/*
 * On Start, copies ManagerParams.CanvasScale into the sibling CanvasScaler's width/height match
 * weight.
 */
using UnityEngine;
using UnityEngine.UI;

public class CanvasScale : MonoBehaviour
{
    private void Start()
    {
        base.GetComponent<CanvasScaler>().matchWidthOrHeight = ManagerParams.CanvasScale;
    }
}
