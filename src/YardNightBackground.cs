/*
 * Extends BaseBackground with a moon that bobs around its recorded rest position by
 * sin(_timeValue) times moonPower, with the phase growing by speedMoon per second.
 */
using UnityEngine;

public class YardNightBackground : BaseBackground
{
    public float speedMoon;

    public float moonPower;

    public Transform Moon;

    Vector3 _defaultMoonPosition;

    public override void InitContent()
    {
        base.InitContent();

        _defaultMoonPosition = Moon.localPosition;
    }

    public override void EnterActions()
    {
        Moon.localPosition = new Vector3(_defaultMoonPosition.x, _defaultMoonPosition.y + Mathf.Sin(_timeValue) * moonPower, _defaultMoonPosition.z);
        _timeValue += Time.deltaTime * speedMoon;
    }
}
