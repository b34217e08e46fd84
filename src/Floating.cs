using UnityEngine;

/// <summary>
/// Idle bob of a shop preview: moves the object up and down around the local position it has on
/// its first frame. Added at run time, so the values below are its settings.
/// </summary>
public class Floating : MonoBehaviour
{
	public float amplitude = 10f;
	public float period = 2f;

	private Vector3 _startPosition;
	private float _time;

	private void Start()
	{
		_startPosition = transform.localPosition;
	}

	private void Update()
	{
		_time += Time.deltaTime;
		float offset = Mathf.Sin(_time * Mathf.PI * 2f / period) * amplitude;
		transform.localPosition = _startPosition + new Vector3(0, offset, 0);
	}
}
