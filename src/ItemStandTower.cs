/*
 * Stand that stretches its column sprite down toward ManagerParams.YValue, less the column offset
 * and columnYCut, and places the bottom piece at the column's lower end.
 */
using UnityEngine;

public class ItemStandTower : ItemStand
{
    public Transform Top;
    public Transform Ring;
    public SpriteRenderer Column;
    public Transform Bottom;

    public float columnYCut;

    public override void Activate(Vector3 position)
    {
        this.defaultPosition = position;

        transform.position = position;
        _height = Mathf.Abs(ManagerParams.YValue - defaultPosition.y);

        float columnYCut = this.columnYCut;

        _xValue = position.x;

        // Example: a gap of 5, a column offset of -1 and a cut of 0.5 give a height of 3.5, and
        // Bottom sits at y -4.5.
        _height -= Mathf.Abs(Column.transform.localPosition.y);
        _height -= columnYCut;

        Column.size = new Vector2(Column.size.x, _height);
        Bottom.localPosition = new Vector3(Bottom.localPosition.x, -(Mathf.Abs(Column.transform.localPosition.y) + _height), 0 );
    }

    public override void Hit()
    {

    }

    public override Vector3 TargetPoint { get { return transform.position; } }

    public override void SetXValue(float x)
    {
        transform.position = new Vector3(x, defaultPosition.y, defaultPosition.z);
    }
}
