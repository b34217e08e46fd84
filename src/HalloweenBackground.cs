/*
 * Adds a flying bat and a bobbing moon to the base background, starting and stopping the bat along
 * with the base actions.
 */
using UnityEngine;

public class HalloweenBackground : BaseBackground
{
	public float speedMoon;
	public float moonPower;
	public ItemBat Item_Bat;
	public Transform Moon;

	private Vector3 _defaultMoonPosition;
	private float _diffXDecorations;

	public override void InitContent()
	{
		base.InitContent ();

		Item_Bat.StopActions ();

		_defaultMoonPosition = Moon.localPosition;
	}

	public override void ActivateActions ()
	{
		base.ActivateActions ();
		Item_Bat.ActivateActions ();
	}

	public override void StopActions ()
	{
		base.StopActions ();
		Item_Bat.StopActions ();
	}

	public override void EnterActions ()
	{
		// The moon's y is its start height plus sin(_timeValue) * moonPower. With moonPower 0.5 it
		// peaks 0.5 higher at a phase of π/2, and ActivateActions resets the phase to 0.
		Moon.localPosition = new Vector3 (_defaultMoonPosition.x, _defaultMoonPosition.y + Mathf.Sin (_timeValue) * moonPower, _defaultMoonPosition.z);
		_timeValue += Time.deltaTime * speedMoon;
	}
}
