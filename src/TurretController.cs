using UnityEngine;


public class TurretController : MonoBehaviour
{
    public Transform target;
    public Transform targetInPlane;
    public Transform targetArm;
    public Transform VirtualTurretOrigin;
    public Transform VirtualWristOrigin;
    public Transform BodyOrigin;
    public Transform armOriginVirtual;
    public Transform armOriginReal;
    public RobotArmController robotArmController;

    public float angle;

    public Transform Wrist;
    // Start is called before the first frame update
    void Start()
    {
        // Projects the target, taken in the real arm's local space, onto plane Z once at start.
        targetInPlane.position = robotArmController.GetPositionInPlaneZ( armOriginReal.transform.InverseTransformPoint(target.position));
    }

    // Update is called once per frame
    void Update()
    {
    }

    /// <summary>
    /// Updates the virtual turret rotation and the public angle that TurretApplyValues reads. Call
    /// it after the target has moved.
    /// </summary>
    public void CalculateAngles() 
    {
        //make the z axes of the VirtualWristOrigin and the robotArm target point the same direction
        VirtualWristOrigin.rotation = Quaternion.Euler(90, 0, 0);

        //calculate the angle from target to the turret
        Vector3 turretPosition = target.position - Wrist.position;

        
        float turretRotation = robotArmController.GetDegAngleToPlaneZ(turretPosition);

        // The 90 degree offset lines the plane angle up with the virtual turret's rotation about
        // its local x axis.
        VirtualTurretOrigin.localRotation = Quaternion.AngleAxis(turretRotation + 90, Vector3.right);

        // angle is the negated turret rotation minus 90 plus a fixed 11.264 degrees. Callers wrap
        // it into -180..180.
        angle = - turretRotation - 90 + 11.264f;
    }
}
