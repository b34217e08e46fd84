/*
 * Extends BaseBackground with trains that run leftward and, once well past the left edge, restart
 * at a random x between Point_Min and Point_Max. It also places ItemTrainStatic, which is not
 * moved here.
 */
using System.Collections.Generic;
using UnityEngine;

public class StationBackground : BaseBackground
{
    public Transform Point_Min;
    public Transform Point_Max;

    public List<ItemTrain> arrayItemTrains;
    public ItemTrain ItemTrainStatic;

    public override void InitContent()
    {
        base.InitContent();

        ItemTrain it;
        for (int i = 0; i < arrayItemTrains.Count; i++)
        {
            it = arrayItemTrains[i];
            // Adding Point_Start's local offset cancels the shift that Activate subtracts: a train
            // at x 10 with Point_Start at local 3 stays at 10.
            Vector3 p = it.transform.position + it.Point_Start.localPosition;
            p.y = it.transform.position.y;
            it.Activate(p);
        }

        float xValue = UnityEngine.Random.Range(Point_Min.position.x, Point_Max.position.x);
        ItemTrainStatic.Activate(new Vector3(xValue, ItemTrainStatic.transform.position.y, ItemTrainStatic.transform.position.z));
    }

    public override void EnterActions()
    {
        ItemTrain it;
        for (int i = 0; i < arrayItemTrains.Count; i++)
        {
            it = arrayItemTrains[i];
            it.EnterFrame();
            // Respawns only when Point_End lies more than 35 units left of _cameraLeftX; the new z
            // comes from Point_Min.
            if (it.Point_End.transform.position.x < _cameraLeftX - 35f)
            {
                float xValue = UnityEngine.Random.Range(Point_Min.position.x, Point_Max.position.x);
                it.Activate(new Vector3(xValue, it.transform.position.y, Point_Min.position.z));
            }
        }

        // ItemTrainStatic gets no EnterFrame here, so only this test ever relocates it.
        if (ItemTrainStatic.Point_End.transform.position.x < _cameraLeftX - 35f)
        {
            float xValue = UnityEngine.Random.Range(Point_Min.position.x, Point_Max.position.x);
            ItemTrainStatic.Activate(new Vector3(xValue, ItemTrainStatic.transform.position.y, ItemTrainStatic.transform.position.z));
        }
    }
}
