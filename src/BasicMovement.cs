/*
 * Drives the rover through turns in place and straight runs, using values typed into input fields.
 * Each public Start method launches a coroutine, and the shared finished flag lets only one act at
 * a time, because its check and reset run before the first yield. A coroutine sets rotating or
 * moving. FixedUpdate watches that motion every physics step and raises rotationFinished or
 * moveFinished, and the waiting coroutine clears the flag and tidies up. Motors are driven through
 * the slider and requireValue fields of the EngineBase entries in Wheels and Tires.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BasicMovement : MonoBehaviour
{
    public EngineBase[] Wheels;
    public EngineBase[] Tires;
    public EngineController finder;
    /// <summary>
    /// Cleared by a coroutine as it starts and set again on each of its return paths, including a
    /// failed parse, so the next command can run.
    /// </summary>
    public bool finished = true;

    int speed = 100;

    private float actAngle;
    public InputField angle;
    public float finishAngle;
    public float startAngle;
    public InputField maxDistanceText;
    public float maxDistance;

    private Vector3 startPosition;

    private bool rotating = false;
    private bool moving = false;
    private bool rotationFinished = false;
    private bool moveFinished = false;
    private int rotDir;

    private void FixedUpdate()
    {
        if (rotating)
        {
            Compass compass = this.gameObject.GetComponent<Compass>();
            actAngle = compass.GetValue()[0];

            // Holds the body at the position recorded when the turn began, so it only spins while
            // the tires push.
            this.transform.localPosition = startPosition;
            Rigidbody rigidbody = GetComponent<Rigidbody>();
            // Predicts the yaw one physics step ahead: current yaw plus angular velocity,
            // converted from radians to degrees, times the step length. The turn stops once the
            // shortest way to finishAngle points against rotDir. Example: rotDir 1, finishAngle 90
            // and predicted 91 give DeltaAngle -1, so sign -1 ends the turn before overshooting.
            if (Mathf.RoundToInt(Mathf.Sign(Mathf.DeltaAngle(rigidbody.rotation.eulerAngles.y + rigidbody.angularVelocity.y * Mathf.Rad2Deg * Time.fixedDeltaTime, finishAngle))) != rotDir)
            {
                rotationFinished = true;
                rotating = false;
            }
        }

        if (moving)
        {
            // Measured in world space from the start stored by the move coroutines, against four
            // times the magnitude of the parsed distance, so -2 and 2 both stop at 8 units.
            if (Vector3.Distance(this.transform.position, startPosition) >= Mathf.Abs(maxDistance * 4.0f))
            {
                foreach (EngineBase engine in Tires)
                {
                    engine.slider.value = 0.0f;
                }
                moveFinished = true;
                moving = false;
            }
        }
    }

    // funkcie
    public void StartRotateRover()
    {
        StartCoroutine(RotateRover());
    }

    public void StartMovingRover()
    {
        StartCoroutine(MoveRoverOneStep());
    }

    public void StartMovingRoverDistance()
    {
        StartCoroutine(MoveRoverDistance());
    }

    IEnumerator RotateRover()
    {
        if (!finished) yield break;
        finished = false;

        Rigidbody rigidbody = this.GetComponent<Rigidbody>();

        Compass compass = this.gameObject.GetComponent<Compass>();

        float requiredAngle = 0;
        if (!float.TryParse(angle.text, out requiredAngle))
        {
            finished = true;
            yield break;
        }


        float actRot = compass.GetValue()[0];
        startAngle = actRot;

        // Target heading rounded to whole degrees: from 10.4 with 90 requested it is 100.
        finishAngle = Mathf.RoundToInt(actRot + requiredAngle);
        startPosition = this.transform.localPosition;

        // A request that wraps to no change, such as 360, releases finished and does nothing.
        if (Mathf.RoundToInt(Mathf.DeltaAngle(startAngle, finishAngle)) == 0)
        {
            finished = true;
            yield break;
        }

        // DeltaAngle takes the shorter way round, so from 0 a request of 270 gives -90 and rotDir
        // -1.
        rotDir = Mathf.RoundToInt(Mathf.Sign(Mathf.DeltaAngle(startAngle, finishAngle)));

        // Wheels get fixed values, opposite in sign within the 0/1 and 2/3 pairs, and slider and
        // requireValue are set together.
        Wheels[0].slider.value = -48.544765f;
        Wheels[0].requireValue = -48.544765f;

        Wheels[1].slider.value = 48.544765f;
        Wheels[1].requireValue = 48.544765f;

        Wheels[2].slider.value = -44.918808f;
        Wheels[2].requireValue = -44.918808f;

        Wheels[3].slider.value = 44.918808f;
        Wheels[3].requireValue = 44.918808f;

        // Tires start only after the sensor named FrontRightWheelPos reads exactly the value given
        // to Wheels[0].
        yield return new WaitUntil(() => finder.FindSensor("FrontRightWheelPos").GetValue()[0] == -48.544765f);

        rigidbody.constraints = RigidbodyConstraints.None;

        Tires[0].slider.value = speed * -rotDir;
        Tires[0].requireValue = speed * -rotDir;

        Tires[1].slider.value = speed * rotDir;
        Tires[1].requireValue = speed * rotDir;

        Tires[2].slider.value = -speed * rotDir * 0.7401048f;
        Tires[2].requireValue = -speed * rotDir * 0.7401048f;

        Tires[3].slider.value = speed * rotDir * 0.7401048f;
        Tires[3].requireValue = speed * rotDir * 0.7401048f;

        Tires[4].slider.value = -speed * rotDir * 0.93493444f;
        Tires[4].requireValue = -speed * rotDir * 0.93493444f;

        Tires[5].slider.value = speed * rotDir * 0.93493444f;
        Tires[5].requireValue = speed * rotDir * 0.93493444f;

        var pos = transform.localPosition;

        rotating = true;
        yield return new WaitUntil(() => rotationFinished);
        rotationFinished = false;

        rigidbody.constraints = RigidbodyConstraints.FreezeRotationY;

        // Snaps yaw to the unrounded target, removing drift and the whole-degree rounding of
        // finishAngle.
        this.transform.rotation = Quaternion.Euler(this.transform.rotation.eulerAngles.x, actRot + requiredAngle, this.transform.rotation.eulerAngles.z);
        this.transform.localPosition = pos;

        foreach (EngineBase tire in Tires)
        {
            tire.slider.value = 0.0f;
        }

        foreach (EngineBase wheel in Wheels)
        {
            wheel.slider.value = 0.0f;
        }

        // The body stays kinematic while the wheels return, so physics cannot move it until the
        // sensor reads 0.
        rigidbody.isKinematic = true;
        yield return new WaitUntil(() => finder.FindSensor("FrontRightWheelPos").GetValue()[0] == 0);
        rigidbody.isKinematic = false;

        finished = true;
    }

    IEnumerator MoveRoverOneStep()
    {
        if (!finished) yield break;
        finished = false;

        if (!float.TryParse(maxDistanceText.text, out maxDistance))
        {
            finished = true;
            yield break;
        }

        // Mathf.Sign returns 1 for 0, so a distance of 0 drives forward, but FixedUpdate stops it
        // on its first check.
        float sign = Mathf.Sign(maxDistance);

        Rigidbody rigidbody = GetComponent<Rigidbody>();

        rigidbody.constraints = RigidbodyConstraints.FreezeRotationY;

        startPosition = this.transform.position;
        var localStartPosition = this.transform.localPosition;
        var startRotY = this.transform.rotation.eulerAngles.y;

        foreach (EngineBase tire in Tires)
        {
            tire.slider.value = sign * speed;
        }

        moving = true;
        // Checked every frame until moveFinished. It pins the local coordinate across the dominant
        // horizontal axis of forward to its start value and restores the start yaw, keeping the
        // path straight.
        yield return new WaitUntil(() =>
        {
            if (Mathf.Abs(this.transform.forward.z) > Mathf.Abs(this.transform.forward.x))
            {
                this.transform.localPosition = new Vector3(localStartPosition.x, this.transform.localPosition.y, this.transform.localPosition.z);
            }
            else
            {
                this.transform.localPosition = new Vector3(this.transform.localPosition.x, this.transform.localPosition.y, localStartPosition.z);
            }

            this.transform.rotation = Quaternion.Euler(new Vector3(this.transform.rotation.eulerAngles.x, startRotY, this.transform.rotation.eulerAngles.z));

            return moveFinished;
        });
        moveFinished = false;

        // After stopping, the body is snapped onto the exact end point along whichever world axis
        // forward mostly points. Example: forward (0.1, 0, -0.99) picks (0, 0, -1), and with
        // distance 2 the end is the start plus (0, 0, -8).
        Vector3 axisDirection;
        if (Mathf.Abs(this.transform.forward.z) > Mathf.Abs(this.transform.forward.x))
        {
            axisDirection = new Vector3(0, 0, 1) * Mathf.Sign(this.transform.forward.z);
        }
        else
        {
            axisDirection = new Vector3(1, 0, 0) * Mathf.Sign(this.transform.forward.x);
        }

        this.transform.position = new Vector3(startPosition.x, this.transform.position.y, startPosition.z) + axisDirection * maxDistance * 4.0f;

        rigidbody.constraints = RigidbodyConstraints.None;

        finished = true;
    }

    /// <summary>
    /// Same drive and stop as MoveRoverOneStep, but with no constraint change, no path correction
    /// and no final snap, so the rover ends wherever FixedUpdate halted it.
    /// </summary>
    IEnumerator MoveRoverDistance()
    {
        if (!finished) yield break;
        finished = false;

        if (!float.TryParse(maxDistanceText.text, out maxDistance))
        {
            finished = true;
            yield break;
        }

        float sign = Mathf.Sign(maxDistance);

        startPosition = this.transform.position;

        foreach (EngineBase tire in Tires)
        {
            tire.slider.value = sign * speed;
        }

        moving = true;
        yield return new WaitUntil(() => moveFinished);
        moveFinished = false;

        finished = true;
    }

}
