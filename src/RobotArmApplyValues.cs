/*
 * Moves the arm target from either Cartesian or spherical text input, fills the other set of
 * fields with the converted coordinates, asks RobotArmController for joint angles, and writes
 * those angles into each joint's EngineBase and slider. Both apply methods end the same way:
 * angles above 180 are shifted down by 360 before they are applied. Spherical fields are in
 * degrees, while CartesianToSpherical returns radians, which are converted for display.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
//class serves as a interface between the numreical input/slider input and the robot arm component
public class RobotArmApplyValues : MonoBehaviour
{
	public Transform target;
	public Transform armOrigin;
	public GameObject shoulderAzimuth,shoulderElevation,elbow;
	public Slider azimuthSlider;
	public Slider elevationSlider;
	public Slider elbowSlider;
	public InputField xInput;
	public InputField yInput;
	public InputField zInput;	
	public InputField alphaInput;
	public InputField betaInput;
	public InputField radiusInput;
	public RobotArmController armController;
	// Start is called before the first frame update
	void Start()
	{
	}

	// Update is called once per frame
	void Update()
	{
		
	}
	//apply values to components
	public void ApplyArmValues()
	{
		// All three fields must parse; otherwise an error is logged and nothing changes.
		if (!(float.TryParse(xInput.text, out float x) && float.TryParse(yInput.text, out float y) && float.TryParse(zInput.text, out float z)))
		{
			Debug.LogError("Wrong input");
			return;
		}
		Vector3 localTargetPosition = new Vector3(x, y, z);
		// Input is relative to the arm origin, so the origin's local position is added to place
		// the target.
		target.localPosition = localTargetPosition + armOrigin.localPosition;
		Vector3 spherical = CartesianToSpherical(localTargetPosition);
		alphaInput.text = Math.Round(spherical.y * Mathf.Rad2Deg, 3).ToString();
		betaInput.text = Math.Round(spherical.z * Mathf.Rad2Deg, 3).ToString();
		radiusInput.text = Math.Round(spherical.x, 3).ToString();
		//computing the result requiremnt values
		RobotArmController.RobotArmData data = armController.ComputeRequirmentValue(
			armOrigin.InverseTransformPoint(target.position)
			);
		//when apply values are triggered the values gets inverted and are between 0 and 360 else
		float azimutReqVal = data.shoulderAzimuthAngle;
		float elevReqVal = data.shoulderElevationAngle;
		float elbowReqVal = data.elbowAngle;

		// Example: 270 becomes -90, while 180 itself stays 180.
		azimutReqVal = azimutReqVal > 180 ? azimutReqVal - 360 : azimutReqVal;
		elevReqVal = elevReqVal > 180 ? elevReqVal - 360 : elevReqVal;
		elbowReqVal = elbowReqVal > 180 ? elbowReqVal - 360 : elbowReqVal;
		
		shoulderAzimuth.GetComponent<EngineBase>().requireValue = azimutReqVal;
		shoulderElevation.GetComponent<EngineBase>().requireValue = elevReqVal;
		elbow.GetComponent<EngineBase>().requireValue = elbowReqVal;
		
		azimuthSlider.value = azimutReqVal;
		elevationSlider.value = elevReqVal;
		elbowSlider.value = elbowReqVal;
	}
	public void ApplyArmValuesSpherical()
	{
		if (!(float.TryParse(alphaInput.text, out float alpha) && float.TryParse(betaInput.text, out float beta) && float.TryParse(radiusInput.text, out float radius)))
		{
			Debug.LogError("Wrong input");
			return;
		}
		// SphericalToCartesian already adds the arm origin's local position, so its result is used
		// directly and the origin is subtracted again to fill the x, y and z fields.
		target.localPosition = SphericalToCartesian(radius, alpha, beta);
		//computing the result requiremnt values
		Vector3 localTargetPosition = target.localPosition - armOrigin.localPosition;
		xInput.text = Math.Round(localTargetPosition.x, 3).ToString();
		yInput.text = Math.Round(localTargetPosition.y, 3).ToString();
		zInput.text = Math.Round(localTargetPosition.z, 3).ToString();

		RobotArmController.RobotArmData data = armController.ComputeRequirmentValue(
			armOrigin.InverseTransformPoint(target.position)
			);
		//when apply values are triggered the values gets inverted and are between 0 and 360 else
		float azimutReqVal = data.shoulderAzimuthAngle;
		float elevReqVal = data.shoulderElevationAngle;
		float elbowReqVal = data.elbowAngle;

		azimutReqVal = azimutReqVal > 180 ? azimutReqVal - 360 : azimutReqVal;
		elevReqVal = elevReqVal > 180 ? elevReqVal - 360 : elevReqVal;
		elbowReqVal = elbowReqVal > 180 ? elbowReqVal - 360 : elbowReqVal;

		shoulderAzimuth.GetComponent<EngineBase>().requireValue = azimutReqVal;
		shoulderElevation.GetComponent<EngineBase>().requireValue = elevReqVal;
		elbow.GetComponent<EngineBase>().requireValue = elbowReqVal;

		azimuthSlider.value = azimutReqVal;
		elevationSlider.value = elevReqVal;
		elbowSlider.value = elbowReqVal;
	}

	/// <summary>
	/// Alpha is offset by 90 degrees so that alpha 0 points along +z: radius 2, alpha 0 and
	/// elevation 0 give the origin plus (0, 0, 2).
	/// </summary>
	public Vector3 SphericalToCartesian(float radius, float polar, float elevation)
	{
		Vector3 outCart;
		float a = radius * Mathf.Cos(elevation * Mathf.Deg2Rad);
		outCart.x = armOrigin.localPosition.x + (a * Mathf.Cos((polar + 90) * Mathf.Deg2Rad));
		outCart.y = armOrigin.localPosition.y + (radius * Mathf.Sin(elevation * Mathf.Deg2Rad));
		outCart.z = armOrigin.localPosition.z + (a * Mathf.Sin((polar + 90) * Mathf.Deg2Rad));

		return outCart;

	}
	/// <summary>
	/// Returns (radius, azimuth, elevation) in radians, with azimuth shifted by -pi/2 to match the
	/// +90 offset above; the point (0, 0, 2) gives (2, 0, 0).
	/// </summary>
	public Vector3 CartesianToSpherical(Vector3 cartCoords)
	{
		float r = cartCoords.magnitude;
		float azimuth = (-(Mathf.PI / 2)) + Mathf.Atan2(cartCoords.z, cartCoords.x);
		float elevation = Mathf.Asin(cartCoords.y / r);
		return new Vector3(r, azimuth, elevation);	
	}
}
