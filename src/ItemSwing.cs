/*
 * Bobs targetTransform up and down by sin(time) times swingPower around its starting local y while
 * isOn, advancing time by swingSpeed per second.
 */
using UnityEngine;

public class ItemSwing : MonoBehaviour
{
    public bool isOn;

    public float swingSpeed;
    public float swingPower;
    public float swingStart;
    public Transform targetTransform;

    Vector3 _positionStart;

    float _timeValue;

    void Awake()
    {
        _positionStart = targetTransform.localPosition;
        // swingStart sets the phase, so pieces with different starts move out of step; π/2 starts
        // raised by swingPower.
        _timeValue = swingStart;
        float value = Mathf.Sin(_timeValue) * swingPower;
        targetTransform.localPosition = new Vector3(_positionStart.x, _positionStart.y + value, _positionStart.z);
    }

    void Update()
    {
        if (isOn)
        {
            _timeValue += Time.deltaTime * swingSpeed;
            float value = Mathf.Sin(_timeValue) * swingPower;
            targetTransform.localPosition = new Vector3(targetTransform.localPosition.x, _positionStart.y + value, _positionStart.z);
        }
    }
}
