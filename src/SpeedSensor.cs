using UnityEngine;

public class SpeedSensor : BaseSensor
{
    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }


    // we return the rotation speed in degrees per second
    public override float[] GetValue()
    {
        Rigidbody rigidbody = GetComponent<Rigidbody>();
        // angularVelocity magnitude is unsigned, so the sign comes from the requested value; 0
        // counts as positive.
        float direction = Mathf.Sign(GetComponent<EngineTires>().requireValue);
        return new float[] { rigidbody.angularVelocity.magnitude * Mathf.Rad2Deg * direction };
    }
}
