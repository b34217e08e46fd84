/*
 * Scrolls layered parallax rows of ItemBack pieces sideways and runs per-frame actions for
 * subclasses. InitContent fits the sky, bricks, particles and decorations to the camera width. It
 * must run before Move, because it sets the scroll direction and the left edge used for recycling.
 * EnterFrame runs EnterActions while actions is set and Move while moving is set.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class DataParalaxRow
{
	public float speedScale;
	public List<ItemBack> arrayBackgrounds;
}

public class BaseBackground : MonoBehaviour
{
	public bool moving;
	public bool actions;

	public List<GameObject> arrayPrefabEnemyStand;
	public List<GameObject> arrayPrefabPlayerStand;

	public bool active;
	public float speedMove;

	/// <summary>
	/// Each row scrolls at speedMove times its own speedScale. Each row needs at least one piece,
	/// because Move reads its first element.
	/// </summary>
	public List<DataParalaxRow> arrayParalaxRows;

	public SpriteRenderer Sky;
	public SpriteRenderer BricksCover;
	public ItemBack Decorations;

	public List<ParticleSystem> arrayParticles;

	protected float _cameraLeftX;
	protected float _direction;
	protected float _timeValue;

	public virtual void InitContent()
	{
		if (Sky != null) {
			Sky.size = new Vector2 (ManagerParams.CameraHalfWidth * 2.0f, Sky.size.y);
		}
		if (BricksCover != null) {
			BricksCover.size = new Vector2 (ManagerParams.CameraHalfWidth * 2.0f, BricksCover.size.y);
		}

		// Only the first particle system is recentred, but every system's emitter shape is
		// stretched to the full camera width.
		if (0 < arrayParticles.Count) {
			arrayParticles[0].transform.localPosition = new Vector3 (ManagerParams.CameraHalfWidth, arrayParticles[0].transform.localPosition.y, 0);
			for (int i = 0; i < arrayParticles.Count; i++) {
				ParticleSystem.ShapeModule shape = arrayParticles[i].shape;
				shape.scale = new Vector3 (ManagerParams.CameraHalfWidth * 2.0f, shape.scale.y, shape.scale.z);
			}
		}

		_direction = -1;
		_cameraLeftX = ManagerParams.LeftX1;

		Decorations.SetXValue (_cameraLeftX + ManagerParams.CameraHalfWidth);
	}

	public virtual void StartMove()
	{
		moving = true;
	}

	public virtual void StopMove()
	{
		moving = false;
	}

	public virtual void ActivateActions()
	{
		actions = true;

		_timeValue = 0;
	}

	public virtual void StopActions()
	{
		actions = false;
	}

	public virtual void EnterActions()
	{
	}

	public virtual void Move()
	{
		ItemBack item = null;

		for (int i = 0; i < arrayParalaxRows.Count; i++) {
			DataParalaxRow dataParalaxRow = arrayParalaxRows [i];

			// Example: speedMove 4, direction -1, deltaTime 0.02 and speedScale 0.5 give a shift
			// of -0.04 this frame.
			float newDeltaMove = speedMove * _direction * Time.deltaTime * dataParalaxRow.speedScale;

			// Pieces shift from last to first, so afterwards item holds the row's first piece,
			// which the check below tests.
			for (int k = dataParalaxRow.arrayBackgrounds.Count - 1; k >= 0; k--) {
				item = dataParalaxRow.arrayBackgrounds [k];

				item.SetXValue (item.xValue + newDeltaMove);
			}

			// Once the leftmost piece is a tenth of its width past the left edge, it moves to the
			// end of the list and is placed right after the last piece. Example with width 10 at
			// -31, -21, -11 and left edge -20: -31 + 11 <= -20, the list becomes -21, -11, moved,
			// and nextX = -21 + 10 + 10 = -1. At most one piece per row is recycled each frame.
			if (item.xValue + item.width * 1.1f <= _cameraLeftX) {
				dataParalaxRow.arrayBackgrounds.RemoveAt (0);
				dataParalaxRow.arrayBackgrounds.Add (item);

				item = dataParalaxRow.arrayBackgrounds [0];
				float nextX = item.xValue + item.width;

				for (int j = 1; j < dataParalaxRow.arrayBackgrounds.Count - 1; j++) {
					nextX += dataParalaxRow.arrayBackgrounds [j].width;
				}

				item = dataParalaxRow.arrayBackgrounds [dataParalaxRow.arrayBackgrounds.Count - 1];
				item.SetXValue (nextX);
			}
		}
	}

	public virtual void EnterFrame()
	{
		if (actions) {
			EnterActions ();
		}

		if (moving) {
			Move ();
		}
	}
}
