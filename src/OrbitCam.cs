/*
 * Orbits the camera around a target under right-mouse drag and scroll-wheel zoom, running in
 * LateUpdate after other updates. Yaw x and pitch y start from the camera's own Euler angles; each
 * frame the mouse movement since the previous frame changes them, and the camera is placed
 * distance units behind the target along that rotation. Sliders can set the distance and the
 * speeds through SliderChange.
 */
using UnityEngine;
using UnityEngine.UI;

public class OrbitCam : MonoBehaviour
{
	// The target we are following
	public Transform target;
	// The distance in the x-z plane to the target
	public float distance = 5f;
	public float xSpeed = 120f;
	public float ySpeed = 120f;
	private Rigidbody rigidbody;
	public float wheelSpeed = 120f;

	public float yMinLimit = -20f;
	public float yMaxLimit = 80f;
	public float distanceMin = .5f;
	public float distanceMax = 15f;
	private Vector2 mousePos = Vector2.zero;

	private float x = 0.0f;
	private float y = 0.0f;
	private bool init = true;

	public Slider[] camSliders;

	// Use this for initialization
	void Start()
	{
		Vector3 angles = transform.eulerAngles;
		x = angles.y;
		y = angles.x;

		rigidbody = GetComponent<Rigidbody>();
		// Make the rigid body not change rotation
		if (rigidbody != null)
		{
			rigidbody.freezeRotation = true;
		}
	}

	void LateUpdate()
	{
		if (target)
		{
			// The first frame with a target only records the mouse position, so the first drag
			// delta is not measured from (0, 0).
			if (!init)
			{
				if (Input.GetMouseButton(1))
				{
					Vector2 deltaXY = (Vector2)Input.mousePosition - mousePos;
					// Unscaled delta time keeps the orbit and zoom moving while Time.timeScale is
					// 0.
					x += deltaXY.x * xSpeed * Time.unscaledDeltaTime;
					y -= deltaXY.y * ySpeed * Time.unscaledDeltaTime;
					y = ClampAngle(y, yMinLimit, yMaxLimit);
				}

				Quaternion rotation = Quaternion.Euler(y, x, 0);


				distance = Mathf.Clamp(distance - Input.mouseScrollDelta.y * wheelSpeed * Time.unscaledDeltaTime, distanceMin, distanceMax);

				Vector3 negDistance = new Vector3(0.0f, 0.0f, -distance);
				Vector3 position = rotation * negDistance + target.position;

				transform.rotation = rotation;
				transform.position = position;
			}

			mousePos = Input.mousePosition;
			init = false;
		}
	}

	public static float ClampAngle(float angle, float min, float max)
	{
		// Takes off at most one turn before clamping; for example, 370 becomes 10, which is then
		// clamped into min..max.
		if (angle < -360)
			angle += 360;
		if (angle > 360)
			angle -= 360;
		return Mathf.Clamp(angle, min, max);
	}

	// slider callback function
	public void SliderChange(int index)
	{
		switch (index)
		{
			case 0: // distance
				this.distance = camSliders[index].value;
				break;
			case 1: // Xspeed
				this.xSpeed = camSliders[index].value;
				break;
			case 2: // Yspeed
				this.ySpeed = camSliders[index].value;
				break;
			case 3: // Wheels speed
				this.wheelSpeed = camSliders[index].value;
				break;
			default:
				break;
		}
	}
}
