using UnityEngine;


//the component for the targets
public class RobotArmController : MonoBehaviour
{

	//target of the IK
	public Transform target;
	/// <summary>
	/// The target rotated about Y onto the plane z = 0, where the IK is solved.
	/// </summary>
	public Transform targetInPlane;

	//target is the origin of the real shoulder
	public Transform armOriginReal;
	//the virtual origin will make the calculation for the IK easier
	public Transform armOriginVirtual;
	//IK computing objects
	public Transform shoulderAzimuthVirtual;
	public Transform shoulderElevationVirtual;
	public Transform elbowVirtual;

	// Start is called before the first frame update
	public void Start()
	{
		//with this would translate the target into a better position on the plane
		targetInPlane.position = GetPositionInPlaneZ(
			armOriginReal.transform.InverseTransformPoint(target.position)
			);
		
	}
	//Data format for the angle data
	public struct RobotArmData
	{
		public float shoulderAzimuthAngle;
		public float shoulderElevationAngle;
		public float elbowAngle;
	}
	/// <summary>
	/// targetInPlane must be placed before UpdateIK, and the joint angles are read after it. A
	/// ThreePointIK is needed on this object.
	/// </summary>
	public RobotArmData ComputeRequirmentValue(Vector3 targetPosition)
	{
		//calculate the angle for the shoulder for the further computation
		float angleShoulderAzimuth = GetDegAngleToPlaneZ(targetPosition);
		//translate the target pos into the x-y plane
		targetInPlane.position = GetPositionInPlane(targetPosition, angleShoulderAzimuth);
		//get the 2d components to request a solution 
		GetComponent<ThreePointIK>().UpdateIK();
		RobotArmData data;
		//build a structure for the values
		data.shoulderAzimuthAngle = angleShoulderAzimuth;
		// Local Euler angles read here lie in [0,360).
		data.shoulderElevationAngle = shoulderElevationVirtual.transform.localEulerAngles.y;
		data.elbowAngle = elbowVirtual.transform.localEulerAngles.y;
		//return the struct
		return data;
	}
	//calculate the angle from the plane Zero
	public float GetDegAngleToPlaneZ(Vector3 localPosition)
	{
		//apply the leftish one of the IK lecture
		return Mathf.Atan2(localPosition.z, localPosition.x) * Mathf.Rad2Deg;
	}
	//based on the localposition of the target and the component structure it caluclate the position of the target in the plane
	public Vector3 GetPositionInPlaneZ(Vector3 localPosition)
	{
		//uses the angle to be projected into the plane
		float degAngleToPlaneZ = GetDegAngleToPlaneZ(localPosition);
		//returns the value in the form of the matrix multiplication in the IK part 
		return GetPositionInPlane(localPosition, degAngleToPlaneZ);
	}
	//The values in the plane is calculated by this function
	public Vector3 GetPositionInPlane(Vector3 localPosition, float angle)
	{
		//the virtual orgin position moved by the multiplcated Quaterion of this angle to the local target position
		return armOriginVirtual.transform.position +
			Quaternion.Euler(0, angle, 0) * localPosition;
	}
	//not used I wanted to secure angles because of the inverted kinematic if this method is not used the ik works with another solution, C# log the value i it is not working
	public RobotArmData TranformRobotArmDataToAngleRanges(RobotArmData data)
	{
		//transform angle range to max of rotation and min based on lerp purely because of C#
		data.shoulderAzimuthAngle = Mathf.LerpAngle(0.0f, 90.0f, data.shoulderAzimuthAngle);
		data.shoulderElevationAngle = Mathf.LerpAngle(-45.0f, 45.0f,data.shoulderElevationAngle);
		data.elbowAngle = Mathf.LerpAngle(-290.0f, 0.0f, data.elbowAngle);
		return data;
	}
}
