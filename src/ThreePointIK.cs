using UnityEngine;


//two link inverse kinematics in the plane of the arm, the three points are the shoulder, the elbow and the end of the arm
public class ThreePointIK : MonoBehaviour
{
	//first joint of the chain, it turns about its local y axis
	public Transform shoulder;
	//second joint of the chain, a child of the shoulder that turns about its local y axis too
	public Transform elbow;
	//end point of the chain, a child of the elbow
	public Transform end;
	//target in the plane of the chain
	public Transform target;

	/// <summary>
	/// Turns the shoulder and the elbow about their local y axes so that the end reaches the target;
	/// a target out of reach gets the chain stretched straight at it.
	/// </summary>
	public void UpdateIK()
	{
		//both joints turn about this axis, the normal of the plane of the chain
		Vector3 axis = shoulder.up;
		float upperLength = Vector3.Distance(shoulder.position, elbow.position);
		float lowerLength = Vector3.Distance(elbow.position, end.position);
		Vector3 toTarget = Vector3.ProjectOnPlane(target.position - shoulder.position, axis);
		//the distance is kept between the closest and the farthest point the links can reach
		float distance = Mathf.Clamp(toTarget.magnitude, Mathf.Abs(upperLength - lowerLength), upperLength + lowerLength);

		//law of cosines for the inner angle at the elbow, the elbow then bends by the rest to 180
		float cosInner = (upperLength * upperLength + lowerLength * lowerLength - distance * distance) / (2 * upperLength * lowerLength);
		float bend = 180f - Mathf.Acos(Mathf.Clamp(cosInner, -1f, 1f)) * Mathf.Rad2Deg;
		float currentBend = Vector3.SignedAngle(elbow.position - shoulder.position, end.position - elbow.position, axis);
		elbow.localRotation = elbow.localRotation * Quaternion.AngleAxis(bend - currentBend, Vector3.up);

		//the shoulder turns the whole chain until the end lies on the line to the target
		float turn = Vector3.SignedAngle(end.position - shoulder.position, toTarget, axis);
		shoulder.localRotation = shoulder.localRotation * Quaternion.AngleAxis(turn, Vector3.up);
	}
}
