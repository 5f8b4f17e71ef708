/*
 * Aims the virtual mast at Target in two steps. The top turns about its local z axis by the
 * horizontal angle between its -up direction and the target. The head then pitches to the target's
 * elevation as seen from the head origin.
 */
using UnityEngine;

public class CamMastController : MonoBehaviour
{
    public Transform Target;

    public Transform VirtualHeadOrigin;
    public Transform VirtualTopOrigin;
    public Transform BodyOrigin;

    void Start()
    {
        
    }

    void Update()
    {
        
    }

    public void CalculateAngles()
    {
        // calculate top view angles

        Vector3 vectorToTarget = Target.position - VirtualTopOrigin.position;
        Vector2 vectorToTargetTopView = new Vector2(vectorToTarget.x, vectorToTarget.z);

        float angle = -Vector2.SignedAngle(new Vector2(-VirtualTopOrigin.up.x, -VirtualTopOrigin.up.z), vectorToTargetTopView);

        // The turn is added to the current z angle, so each call corrects from wherever the top
        // already points.
        VirtualTopOrigin.localRotation = Quaternion.Euler(0, 0, angle + VirtualTopOrigin.localRotation.eulerAngles.z);

        // calculate side view angles
        Vector3 vectorToTargetSideView = Target.position - VirtualHeadOrigin.position;

        var horizontalDistance = Mathf.Sqrt(Mathf.Pow(vectorToTargetSideView.x, 2.0f) + Mathf.Pow(vectorToTargetSideView.z, 2.0f));
        float headAngle = Mathf.Atan2(vectorToTargetSideView.y, horizontalDistance) * Mathf.Rad2Deg;

        VirtualHeadOrigin.localRotation = Quaternion.Euler(-headAngle, 0, 0);
    }
}
