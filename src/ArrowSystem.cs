/*
 * Toggles the BoostTarget object and sets this object's local z rotation to a given angle.
 */
using UnityEngine;

public class ArrowSystem : MonoBehaviour
{
    public GameObject BoostTarget;

    void Start()
    {
        
    }

    public void BoostTargetOn(bool bl)
    {
        BoostTarget.SetActive(bl);
    }

    public void SetAngle(float angle)
    {
        transform.localEulerAngles = new Vector3(0f, 0f, angle);
    }
}
