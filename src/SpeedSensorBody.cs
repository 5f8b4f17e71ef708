using UnityEngine;

public class SpeedSensorBody : BaseSensor
{

    // we return the speed of the body
    public override float[] GetValue()
    {
        Rigidbody rigidbody = GetComponent<Rigidbody>();
        // Unsigned speed in units per second.
        return new float[] { rigidbody.velocity.magnitude };
    }
}
