/*
 * Moves an object leftward at trainSpeed while isOn, with y and z fixed at the activation
 * position.
 */
using UnityEngine;

public class ItemTrain : MonoBehaviour
{
    public Transform Point_Start;
    public Transform Point_End;

    public bool isOn;

    public float trainSpeed;

    Vector3 _positionStart;

    public void Activate(Vector3 position)
    {
        // Shifts by Point_Start's local x so that Point_Start, not the pivot, lands on the given
        // x.
        position = new Vector3(position.x - Point_Start.localPosition.x, position.y, position.z);
        transform.position = position;
        _positionStart = position;
        isOn = true;
    }

    public void EnterFrame()
    {
        if (isOn)
        {
            transform.position = new Vector3(transform.position.x - trainSpeed * Time.deltaTime, _positionStart.y, _positionStart.z);
        }
    }
}
