/*
 * Extends BaseBackground: it places Mountain at CameraHalfWidth on x at start, then on each call
 * passes sin(_timeValue) times mountainPower to itemBackMountain.Swing and advances the phase by
 * speedMountain per second.
 */
using UnityEngine;

public class SwampBackground : BaseBackground
{
    public float speedMountain;

    public float mountainPower;

    public ItemBack itemBackMountain;

    public Transform Mountain;

    public override void InitContent()
    {
        base.InitContent();
        Mountain.localPosition = new Vector3(ManagerParams.CameraHalfWidth, Mountain.localPosition.y, 0f);
    }

    public override void EnterActions()
    {
        itemBackMountain.Swing(Mathf.Sin(_timeValue) * mountainPower);
        _timeValue += Time.deltaTime * speedMountain;
    }
}
