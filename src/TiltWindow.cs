using UnityEngine;

/// <summary>
/// Tilts the object slightly following the mouse position.
/// </summary>
public class TiltWindow : MonoBehaviour
{
	/// <summary>
	/// Cached transform.
	/// </summary>
	private Transform mTrans;
	/// <summary>
	/// Start rotation.
	/// </summary>
	private Quaternion mStart;

	/// <summary>
	/// The range.
	/// </summary>
	public Vector2 range = new Vector2(5f, 3f);
	/// <summary>
	/// The smoothed pointer offset, where each axis runs from -1 to 1.
	/// </summary>
	private Vector2 mRot = Vector2.zero;
	
	/// <summary>
	/// Raises the start event.
	/// </summary>
	void Start ()
	{
		mTrans = transform;
		mStart = mTrans.localRotation;
	}

	/// <summary>
	/// Raises the update event.
	/// </summary>
	void Update()
	{
		Vector3 mp = Input.mousePosition;
		float halfWidth = Screen.width * 0.5f;
		float halfHeight = Screen.height * 0.5f;
		// The pointer is mapped to -1..1 from the screen centre and clamped, so a pointer outside
		// the window gives no extra tilt.
		float x = Mathf.Clamp((mp.x - halfWidth) / halfWidth, -1f, 1f);
		float y = Mathf.Clamp((mp.y - halfHeight) / halfHeight, -1f, 1f);
		// Each frame moves about 5*deltaTime of the way toward the target, which eases the tilt
		// toward it.
		mRot = Vector2.Lerp(mRot, new Vector2(x, y), Time.deltaTime * 5f);
		// Pitch comes from the vertical offset and yaw from the horizontal one. For example, the
		// right edge with range.x 5 gives a 5 degree yaw once settled.
		mTrans.localRotation = mStart * Quaternion.Euler(-mRot.y * range.y, mRot.x * range.x, 0f);
	}
}
