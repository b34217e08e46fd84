/*
 * Sways an object along a diagonal around its Awake position; EnterActions, called by its owner,
 * advances the phase.
 */
using UnityEngine;

public class ItemWaveRow : MonoBehaviour
{
    public float rotationSpeed;
    public float rotationAmplitude;

    Vector3 _defaultPosition;

    float _timeValue;

    void Awake()
    {
        _defaultPosition = transform.position;
    }

    public void Activate(float timeV)
    {
        _timeValue = timeV;
    }

    public void EnterActions()
    {
        _timeValue += Time.deltaTime * rotationSpeed;
        float value = Mathf.Cos(_timeValue) * rotationAmplitude;
        // Both offsets share one cosine, so the vertical offset is 0.4 of the horizontal one:
        // amplitude 1 swings x by ±1 and y by ±0.4.
        float valueHeight = Mathf.Cos(_timeValue) * rotationAmplitude * 0.4f;
        transform.position = new Vector3(_defaultPosition.x + value, _defaultPosition.y + valueHeight, _defaultPosition.z);
    }
}
