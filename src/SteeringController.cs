/*
 * Each frame, while automaticSteer is on, converts steerRadius into target steering angles for the
 * four corner wheels. It writes them to each wheel's EngineBase.requireValue. A radius of 2.5 or
 * more, or below -2.5, gets geometric angles with the inner wheels turned more sharply. Any other
 * radius, including 0 and the default 2.3, gets the fixed ±45° pattern. An exact -2.5 also falls
 * into the ±45° case.
 */
using UnityEngine;

public class SteeringController : MonoBehaviour
{
    public GameObject frontRightWheel;
    public GameObject frontLeftWheel;
    public GameObject rearRightWheel;
    public GameObject rearLeftWheel;

    public GameObject frontRightTire;
    public GameObject frontLeftTire;
    public GameObject middleRightTire;
    public GameObject middleLeftTire;
    public GameObject rearRightTire;
    public GameObject rearLeftTire;

    public bool automaticSteer = true;
    public float steerRadius = 2.3f;

    void Start()
    {
    
    }

    /// <summary>
    /// GetComponent is called for each wheel on every frame rather than cached.
    /// </summary>
    void Update()
    {
        if (automaticSteer)
        {
            if (steerRadius >= 2.5f || steerRadius < -2.5f)
            {
                //+-1.06 Offsets WHEEL angles because they should depend on CENTER of their axis

                //Tire angle in Degrees
                if (steerRadius > 0)
                {
                    // The ±1.06 term shifts the radius to each wheel's side. 1.057 (rear) and 1.2
                    // (front) are used as the axle offsets; for example, radius 3 gives the rear
                    // right wheel -asin(1.057/√(1.057² + 1.94²)) ≈ -28.6°.
                    rearRightWheel.GetComponent<EngineBase>().requireValue = -Mathf.Asin(1.057f / Mathf.Sqrt(1.057f * 1.057f + Mathf.Pow(steerRadius - 1.06f, 2))) * Mathf.Rad2Deg;
                    rearLeftWheel.GetComponent<EngineBase>().requireValue = -Mathf.Asin(1.057f / Mathf.Sqrt(1.057f * 1.057f + Mathf.Pow(steerRadius + 1.06f, 2))) * Mathf.Rad2Deg;
                    // The front wheels use 1.2 instead of 1.057. With radius 3, the front right
                    // wheel gets asin(1.2/√(1.44+1.94²)) ≈ 31.7° and the front left wheel
                    // asin(1.2/√(1.44+4.06²)) ≈ 16.5°.
                    frontRightWheel.GetComponent<EngineBase>().requireValue = Mathf.Asin(1.2f / Mathf.Sqrt(1.2f * 1.2f + Mathf.Pow(steerRadius - 1.06f, 2))) * Mathf.Rad2Deg;
                    frontLeftWheel.GetComponent<EngineBase>().requireValue = Mathf.Asin(1.2f / Mathf.Sqrt(1.2f * 1.2f + Mathf.Pow(steerRadius + 1.06f, 2))) * Mathf.Rad2Deg;
                }
                // A negative radius mirrors the positive case: every sign flips and the ±1.06
                // offset swaps sides. Radius -3 gives the front left wheel about -31.7°.
                if (steerRadius < 0)
                {
                    rearRightWheel.GetComponent<EngineBase>().requireValue = Mathf.Asin(1.057f / Mathf.Sqrt(1.057f * 1.057f + Mathf.Pow(Mathf.Abs(steerRadius) + 1.06f, 2))) * Mathf.Rad2Deg;
                    rearLeftWheel.GetComponent<EngineBase>().requireValue = Mathf.Asin(1.057f / Mathf.Sqrt(1.057f * 1.057f + Mathf.Pow(Mathf.Abs(steerRadius) - 1.06f, 2))) * Mathf.Rad2Deg;
                    frontRightWheel.GetComponent<EngineBase>().requireValue = -Mathf.Asin(1.2f / Mathf.Sqrt(1.2f * 1.2f + Mathf.Pow(Mathf.Abs(steerRadius) + 1.06f, 2))) * Mathf.Rad2Deg;
                    frontLeftWheel.GetComponent<EngineBase>().requireValue = -Mathf.Asin(1.2f / Mathf.Sqrt(1.2f * 1.2f + Mathf.Pow(Mathf.Abs(steerRadius) - 1.06f, 2))) * Mathf.Rad2Deg;

                }
            }

            //Wheels rotate 45 degree for maximum body rotation
            else
            {
                // Opposite corners share a sign, which sets the wheels diagonally; the body's own
                // rotation is started elsewhere.
                rearRightWheel.GetComponent<EngineBase>().requireValue = 45f;
                rearLeftWheel.GetComponent<EngineBase>().requireValue = -45f;
                frontRightWheel.GetComponent<EngineBase>().requireValue = -45f;
                frontLeftWheel.GetComponent<EngineBase>().requireValue = 45f;
            }
        }
    }
}
