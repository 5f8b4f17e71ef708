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

    /// <summary>
    /// Rotates the virtual top about its z axis toward the target in the horizontal plane, then
    /// tilts the head by the target's elevation.
    /// </summary>
    public void CalculateAngles()
    {
        // calculate top view angles

        Vector3 localPos = VirtualTopOrigin.InverseTransformPoint(BodyOrigin.position);

        Vector3 vectorToTarget = Target.position - VirtualTopOrigin.position;
        Vector2 vectorToTarget2 = new Vector2(vectorToTarget.x, vectorToTarget.z);

        float sign = Mathf.Sign(Vector2.SignedAngle(new Vector2(-VirtualTopOrigin.up.x, -VirtualTopOrigin.up.z), vectorToTarget2));
        float angle = -Vector2.SignedAngle(new Vector2(-VirtualTopOrigin.up.x, -VirtualTopOrigin.up.z), vectorToTarget2);

        // The angle is relative, so it is added to the current rotation rather than replacing it.
        VirtualTopOrigin.localRotation = Quaternion.Euler(0, 0, angle + VirtualTopOrigin.localRotation.eulerAngles.z);

        // calculate side view angles
        Vector3 vectorToTarget3 = Target.position - VirtualHeadOrigin.position;

        var zzz = Mathf.Sqrt(Mathf.Pow(vectorToTarget3.x, 2.0f) + Mathf.Pow(vectorToTarget3.z, 2.0f));
        // Elevation from the vertical offset against horizontal distance; for example 1 up and 1
        // across gives 45 degrees.
        float angle2 = Mathf.Atan2(vectorToTarget3.y, zzz) * Mathf.Rad2Deg;

        VirtualHeadOrigin.localRotation = Quaternion.Euler(-angle2, 0, 0);
    }
}
