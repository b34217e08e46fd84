using UnityEngine;

/// <summary>
/// Screen metrics in world units, read from the main camera at each access, so they follow the
/// camera of the current scene. The callers take the camera as centred on x = 0, y = 0: the
/// screen spans -CameraHalfWidth..CameraHalfWidth and -CameraHalfHeight..CameraHalfHeight.
/// X0 are the inner bounds (enemies shoot only between LeftX0 and RightX0), X1 and Y1 the screen
/// edges (a bullet past them can no longer hit), X2 and TopY2 the outer bounds (enemies turn
/// around, bullets are dropped). YValue is the ground line.
/// </summary>
public static class ManagerParams
{
	public static bool CyroviaVersion = false;

	// Scale of the chest icons on the level line.
	public static float ChestScaleOnLevelLine = 1f;

	// CanvasScaler.matchWidthOrHeight: an even blend of width and height.
	public static float CanvasScale = 0.5f;

	public static float CameraHalfHeight { get { return Camera.main.orthographicSize; } }
	public static float CameraHalfWidth { get { return Camera.main.orthographicSize * Camera.main.aspect; } }
	public static float SceneWidth { get { return CameraHalfWidth * 2f; } }

	public static float LeftX0 { get { return -CameraHalfWidth * 0.9f; } }
	public static float RightX0 { get { return CameraHalfWidth * 0.9f; } }
	public static float LeftX1 { get { return -CameraHalfWidth; } }
	public static float RightX1 { get { return CameraHalfWidth; } }
	public static float LeftX2 { get { return -CameraHalfWidth * 1.2f; } }
	public static float RightX2 { get { return CameraHalfWidth * 1.2f; } }

	public static float TopY1 { get { return CameraHalfHeight; } }
	public static float BottomY1 { get { return -CameraHalfHeight; } }
	public static float TopY2 { get { return CameraHalfHeight * 1.2f; } }

	public static float YValue { get { return -CameraHalfHeight * 0.6f; } }
}
