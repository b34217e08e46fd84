/*
 * Moves one background piece along x while keeping the y and z it had in Awake. xValue holds the
 * scroll position, and Swing offsets from the start x without changing xValue.
 */
using UnityEngine;

public class ItemBack : MonoBehaviour
{
	public float width;
	public float xValue;

	private Vector3 _defaultPosition;

	private void Awake() {
		_defaultPosition = this.transform.localPosition;

		xValue = _defaultPosition.x;
	}

	public void SetXValue(float x)
	{
		xValue = x;
		this.transform.localPosition = new Vector3 (xValue, _defaultPosition.y, _defaultPosition.z);
	}

	public void Swing(float x)
	{
		this.transform.localPosition = new Vector3 (_defaultPosition.x + x, _defaultPosition.y, _defaultPosition.z);
	}
}
