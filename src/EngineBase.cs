/*
 * Applies a joint value to the transform each frame: value is clamped to [minimum, maximum], then
 * used as a distance along axis or as degrees about axis.
 */
using UnityEngine;
using UnityEngine.UI;

public class EngineBase : MonoBehaviour
{
    public string name;
    public MoveType moveType;
    public Vector3 axis;
    public float minimum;
    public float maximum;
    public float value;
    public float requireValue;
    public Slider slider;

    public void Update()
    {
        value = Mathf.Clamp(value, minimum, maximum);

        if (moveType == MoveType.translation)
        {
            // Example: value 2 with axis (0, 1, 0) sets localPosition to (0, 2, 0).
            this.transform.localPosition = value * axis;
        }

        if (moveType == MoveType.rotation)
        {
            this.transform.localRotation = Quaternion.AngleAxis(value, axis);
        }
    }
}
