/*
 * Drifts an object leftward at a speed drawn between speedMin and speedMax on each Activate,
 * holding y and z at the activation point.
 */
using UnityEngine;

public class ItemCloud : MonoBehaviour
{
    public bool isOn;

    public float speedMin;
    public float speedMax;

    public float speed;

    Vector3 _positionStart;
    float _timeValue;

    void Start()
    {

    }

    public void Activate(Vector3 position)
    {
        transform.position = position;
        _positionStart = position;

        speed = Random.Range(speedMin, speedMax);
        isOn = true;
        _timeValue = 0f;
    }

    public void EnterFrame(float speedScale = 1f)
    {
        if (isOn)
        {
            // speedScale multiplies the drift; the default 1 keeps the drawn speed.
            transform.position = new Vector3(transform.position.x - speed * Time.deltaTime * speedScale, _positionStart.y, _positionStart.z);
        }
    }
}
