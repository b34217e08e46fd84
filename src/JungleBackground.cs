/*
 * Extends BaseBackground with recycled clouds and a bobbing moon. InitContent starts each cloud
 * where it stands and records the moon's rest position, and EnterActions steps both on each call.
 */
using System.Collections.Generic;
using UnityEngine;

public class JungleBackground : BaseBackground
{
    public float speedMoon;
    public float moonPower;

    public Transform Moon;

    Vector3 _defaultMoonPosition;

    public List<ItemCloud> arrayItemClouds;

    public Transform Point_CloudsMin;
    public Transform Point_CloudsMax;

    public override void InitContent()
    {
        base.InitContent();

        _defaultMoonPosition = Moon.localPosition;

        ItemCloud ic;

        for (int i = 0; i < arrayItemClouds.Count; i++)
        {
            ic = arrayItemClouds[i];
            ic.Activate(ic.transform.position);
        }
    }

    public override void EnterActions()
    {
        ItemCloud ic;

        for (int i = 0; i < arrayItemClouds.Count; i++)
        {
            ic = arrayItemClouds[i];
            ic.EnterFrame();
            // A cloud past the camera's left edge returns at Point_CloudsMin's x, at a random
            // height between the two points, with a freshly drawn speed.
            if (ic.transform.position.x < _cameraLeftX)
            {
                float valueY = UnityEngine.Random.Range(Point_CloudsMin.position.y, Point_CloudsMax.position.y);
                ic.Activate(new Vector3(Point_CloudsMin.position.x, valueY, Point_CloudsMin.position.z));
            }
        }

        Moon.localPosition = new Vector3(_defaultMoonPosition.x, _defaultMoonPosition.y + Mathf.Sin(_timeValue) * moonPower, _defaultMoonPosition.z);
        // The phase advances after use, so the first call uses the inherited starting _timeValue.
        _timeValue += Time.deltaTime * speedMoon;
    }

}
