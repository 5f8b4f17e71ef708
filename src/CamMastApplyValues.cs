/*
 * Turns a target typed as Cartesian or spherical coordinates into head and top slider angles for
 * the camera mast. Both Move methods return early unless RealBase.value is -90. They place Target
 * at the typed offset from RealTop's position, expressed in this object's local space, and write
 * the converted form into the other set of fields. The CamMastController on VirtualMast then aims
 * the virtual head and top at Target, and their local angles are copied onto the Head and Top
 * sliders. MastOpen and MastClose only set slider values.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class CamMastApplyValues : MonoBehaviour
{
    public Slider Head;
    public Slider Top;
    public GameObject VirtualMast;
    public Transform VirtualHead;
    public Transform VirtualTop;

    public Slider MastBaseSlider;

    public EngineBase RealHead;
    public EngineBase RealTop;
    public EngineBase RealBase;

    public InputField[] InputCoordinates;
    public InputField[] InputSphericalCoordinates;

    public Transform Target;

    void Start()
    {
        
    }
    void Update()
    {
        
    }

    public void MoveTargetSpherical()
    {
        if(RealBase.value != -90f)
        {
            Debug.LogError("Wrong position - Mast Base needs to be at -90");
            return;
        }

        float polar;
        float elevation;
        if (float.TryParse(InputSphericalCoordinates[0].text, out polar) && float.TryParse(InputSphericalCoordinates[1].text, out elevation))
        {
            Vector3 RealTopPos = this.transform.InverseTransformPoint(RealTop.gameObject.transform.position);
            // Radius is fixed at 1, so the Cartesian fields receive a unit direction.
            Vector3 Vec = SphericalToCartesian(1, polar, elevation);
            Target.localPosition = Vec + RealTopPos;

            InputCoordinates[0].text = Math.Round(Vec.x, 3).ToString();
            InputCoordinates[1].text = Math.Round(Vec.y, 3).ToString();
            InputCoordinates[2].text = Math.Round(Vec.z, 3).ToString();
        }
        else
        {
            Debug.LogError("Wrong input type");
            return;
        }

        // Runs after Target is placed, since the virtual angles are read back right after it.
        VirtualMast.GetComponent<CamMastController>().CalculateAngles();

        var virtualHeadAngle = VirtualHead.localRotation.eulerAngles.x;
        // Euler angles come back in [0, 360); values above 180 are shifted, so 350 becomes -10 for
        // the slider.
        virtualHeadAngle = virtualHeadAngle > 180.0f ? virtualHeadAngle - 360.0f : virtualHeadAngle;
        Head.value = virtualHeadAngle;

        var virtualTopAngle = VirtualTop.localRotation.eulerAngles.z;
        virtualTopAngle = virtualTopAngle > 180.0f ? virtualTopAngle - 360.0f : virtualTopAngle;
        Top.value = virtualTopAngle;
    }

    public void MoveTarget()
    {
        if (RealBase.value != -90f)
        {
            Debug.LogError("Wrong position - Mast Base needs to be at -90");
            return;
        }

        float x;
        float y;
        float z;
        if (float.TryParse(InputCoordinates[0].text, out x) && float.TryParse(InputCoordinates[1].text, out y) && float.TryParse(InputCoordinates[2].text, out z))
        {
            Vector3 Vec = new Vector3(x, y, z);
            Vector3 RealTopPos = this.transform.InverseTransformPoint(RealTop.gameObject.transform.position);
            Target.localPosition = Vec + RealTopPos;

            Vector3 Sph = CartesianToSpherical(Vec);
            // Angles come back in radians and are shown in degrees, rounded to three places.
            InputSphericalCoordinates[0].text = Math.Round(Sph.y * Mathf.Rad2Deg, 3).ToString();
            InputSphericalCoordinates[1].text = Math.Round(Sph.z * Mathf.Rad2Deg, 3).ToString();

        }
        else
        {
            Debug.LogError("Wrong input type");
            return;
        }

        VirtualMast.GetComponent<CamMastController>().CalculateAngles();

        var virtualHeadAngle = VirtualHead.localRotation.eulerAngles.x;
        virtualHeadAngle = virtualHeadAngle > 180.0f ? virtualHeadAngle - 360.0f : virtualHeadAngle;
        Head.value = virtualHeadAngle;

        var virtualTopAngle = VirtualTop.localRotation.eulerAngles.z;
        virtualTopAngle = virtualTopAngle > 180.0f ? virtualTopAngle - 360.0f : virtualTopAngle;
        Top.value = virtualTopAngle;
    }

    public void MastOpen()
    {
        MastBaseSlider.value = -90.0f;
    }

    public void MastClose()
    {
        MastBaseSlider.value = 0.0f;
        Top.value = 0.0f;
        Head.value = 0.0f;
    }

    public Vector3 SphericalToCartesian(float radius, float polar, float elevation)
    {
        Vector3 outCart;
        float a = radius * Mathf.Cos(elevation * Mathf.Deg2Rad);
        // Polar is offset by 90 degrees, so polar 0 with elevation 0 gives (0, 0, 1), and
        // elevation 90 gives (0, 1, 0).
        outCart.x = a * Mathf.Cos((polar + 90f) * Mathf.Deg2Rad);
        outCart.y = radius * Mathf.Sin(elevation * Mathf.Deg2Rad);
        outCart.z = a * Mathf.Sin((polar + 90f) * Mathf.Deg2Rad);
        return outCart;
    }

    public Vector3 CartesianToSpherical(Vector3 cartCoords)
    {
        float radius = cartCoords.magnitude;
        // Inverse of SphericalToCartesian, in radians: (0, 0, 1) gives theta atan2(1, 0) - π/2 =
        // 0. For the zero vector the radius is 0 and phi is NaN.
        float theta = -0.5f * Mathf.PI + Mathf.Atan2(cartCoords.z, cartCoords.x);
        float phi = Mathf.Asin(cartCoords.y / radius);

        return new Vector3(radius, theta, phi);
    }
}
