/*
 * Extends BaseBackground with recycling clouds, swaying wave rows, a bobbing moon and a whale on
 * its own loop. InitContent starts each of these and places sea_azkaban, and EnterActions then
 * steps clouds, rows, moon and whale in that order on each call.
 */
using System.Collections.Generic;
using UnityEngine;

public class SeaBackground : BaseBackground
{
    public List<ItemWaveRow> arrayItemRow;

    public List<ItemCloud> arrayItemClouds;

    public Transform Point_CloudsMin;
    public Transform Point_CloudsMax;

    public Transform Moon;

    public float speedMoon;
    public float moonPower;

    public ItemWhale Item_Whale;

    public Transform sea_azkaban;

    Vector3 _defaultMoonPosition;

    public override void InitContent()
    {
        base.InitContent();

        ItemCloud ic;

        for (int i = 0; i < arrayItemClouds.Count; i++)
        {
            ic = arrayItemClouds[i];
            ic.Activate(ic.transform.position);
        }

        for(int i = 0; i < arrayItemRow.Count; i++)
        {
            // Row i starts at phase i times 0.5, so row 2 begins at 1.0 and neighbouring rows sway
            // out of step.
            arrayItemRow[i].Activate(i * 0.5f);
        }

        _defaultMoonPosition = Moon.localPosition;
        Item_Whale.Activate();

        // Places sea_azkaban a quarter of the camera width to the right of its parent's origin,
        // keeping its y.
        sea_azkaban.localPosition = new Vector3(ManagerParams.CameraHalfWidth * 0.5f, sea_azkaban.localPosition.y, 0f);
    }

    public override void EnterActions()
    {
        ItemCloud ic;

        for (int i = 0; i < arrayItemClouds.Count; i++)
        {
            ic = arrayItemClouds[i];
            ic.EnterFrame();
            // Off-screen clouds return at Point_CloudsMin's x with a random height and a new
            // speed.
            if (ic.transform.position.x < _cameraLeftX)
            {
                float valueY = UnityEngine.Random.Range(Point_CloudsMin.position.y, Point_CloudsMax.position.y);
                ic.Activate(new Vector3(Point_CloudsMin.position.x, valueY, Point_CloudsMin.position.z));
            }
        }

        for (int i = 0; i < arrayItemRow.Count; i++)
        {
            arrayItemRow[i].EnterActions();
        }
        Moon.localPosition = new Vector3(_defaultMoonPosition.x, _defaultMoonPosition.y + Mathf.Sin(_timeValue) * moonPower, _defaultMoonPosition.z);
        _timeValue += Time.deltaTime * speedMoon;

        Item_Whale.EnterFrame();
    }

}
