using UnityEngine;

/// <summary>
/// Moves value toward requireValue under limited acceleration, braking early enough to stop at the
/// target.
/// </summary>
public class EngineAcc : EngineBase
{
    public bool active = true;

    public float acceleration = 10.0f;
    public float speed = 0.0f;
    public float maxSpeed = 0.0f;   // maximalna rychlost, a aby nerychlil donekonecna, aj tak by sa toci v limite

    // Update is called once per frame
    void Update()
    {
        if (!active)
        {
            return;
        }

        // zmena rychlosti dozadu
        float sign = Mathf.Sign(requireValue - value);
        float lastSpeed = speed;

        // zrychlenie -> 1/2 * a * x^2 = v^2
        // spomalenie -> 1/2 * s * x^2 = v^2  ->  x^2 = (2 * v^2)/s

        // Brakes only while moving toward the target; moving away, the speed slows and turns back
        if (speed * sign > 0 && 0.5f * speed * speed / acceleration >= Mathf.Abs(requireValue - value))
        {
            speed -= sign * acceleration * Time.deltaTime;
        }
        else if(speed * sign < maxSpeed)
        {
            speed += sign * acceleration * Time.deltaTime;
        }
        else
        {
            speed = maxSpeed * sign;
        }

        float newValue = value + speed * Time.deltaTime;

        if(newValue > maximum)
        {
            newValue = maximum;
            speed = 0.0f;
        }

        if (newValue < minimum)
        {
            newValue = minimum;
            speed = 0.0f;
        }

        // tato fca zmenu smeru rychlosti: stops at the target once it is passed, or once braking
        // turns the speed back before it
        if (sign != Mathf.Sign(requireValue - newValue) || (sign != Mathf.Sign(newValue - value) && sign == Mathf.Sign(lastSpeed)))
        {
            newValue = requireValue;
            speed = 0.0f;
        }

        value = newValue;

        base.Update();
    }
}
