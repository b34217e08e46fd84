/*
 * Extends BaseBackground with drifting clouds. InitContent starts each cloud from its placed
 * position, and EnterActions moves them, sending any that pass _cameraLeftX back to
 * Point_CloudsMin's x at a random height between Point_CloudsMin and Point_CloudsMax.
 */
using System.Collections.Generic;
using UnityEngine;

public class QuidditchBackground : BaseBackground
{
    public List<ItemCloud> arrayItemClouds;

    public Transform Point_CloudsMin;
    public Transform Point_CloudsMax;

    public override void InitContent()
    {
        base.InitContent();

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
            // Each cloud moves before the check, so respawning tests this frame's position.
            ic.EnterFrame();
            if (ic.transform.position.x < _cameraLeftX)
            {
                float valueY = UnityEngine.Random.Range(Point_CloudsMin.position.y, Point_CloudsMax.position.y);
                ic.Activate(new Vector3(Point_CloudsMin.position.x, valueY, Point_CloudsMin.position.z));
            }
        }
    }
}
