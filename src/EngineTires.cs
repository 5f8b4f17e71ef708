using UnityEngine;

/// <summary>
/// A hinge-driven joint whose motor velocity is nudged each frame toward requireValue, measured in
/// degrees per second.
/// </summary>
public class EngineTires : EngineBase
{
    Rigidbody rb;
    HingeJoint hinge;
    JointMotor motor;

    public float acceleration = 0.5f;
    private Quaternion prevRotation = Quaternion.identity;
    private float direction;

    void Start()
    {
        rb = GetComponent<Rigidbody>();
        hinge = gameObject.GetComponent<HingeJoint>();
        motor = hinge.motor;
    }

    void Update()
    {
        //Angle turned since the previous frame
        float signedAngle = Vector3.SignedAngle(prevRotation * Vector3.up, transform.localRotation * Vector3.up, Vector3.right);

        //Prevent from aggresive invertion of tires rotation angle while the motor runs; a motor at rest starts
        if (signedAngle == 0 && requireValue != 0f && motor.targetVelocity != 0f) return;

        //Find current direction of tire rotation(1 or -1)
        direction = Mathf.Sign(signedAngle);

        //Clamp values to min and max so tires can't adopt values out of reach
        requireValue = Mathf.Clamp(requireValue, minimum, maximum);


        //Body not moving while tires rotate
        if (requireValue == 0)
        {
            motor.targetVelocity = requireValue;
            hinge.motor = motor;
            // Freezing rotation holds the body still while the target is zero.
            rb.freezeRotation = true;
        }
        //Body moving while tires rotated to require degree
        else
        {
            rb.freezeRotation = false;
            if (rb.angularVelocity.magnitude * Mathf.Rad2Deg * direction < requireValue)
            {
                motor.targetVelocity += acceleration;
            }
            //Finetunning edge cases of getting close to required rotation by minud 1 or 0.5
            else if (Mathf.Round(rb.angularVelocity.magnitude * Mathf.Rad2Deg) * direction + acceleration == requireValue
                || Mathf.Round(rb.angularVelocity.magnitude * Mathf.Rad2Deg) * direction - acceleration == requireValue
                || Mathf.Round(rb.angularVelocity.magnitude * Mathf.Rad2Deg) * direction == requireValue)
            {
                motor.targetVelocity = Mathf.Round(rb.angularVelocity.magnitude * Mathf.Rad2Deg * direction);
            }
            else if (rb.angularVelocity.magnitude * Mathf.Rad2Deg * direction > requireValue)
            { 
                motor.targetVelocity -= acceleration;
            }
        }
        //Applying
        hinge.motor = motor;
        prevRotation = transform.localRotation;
    }
}
