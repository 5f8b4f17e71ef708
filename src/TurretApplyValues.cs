/*
 * Lets the user aim the virtual arm by typing a target either as x, y, z offsets or as polar and
 * elevation angles in degrees. Each entry places the target relative to the original wrist and
 * fills in the other set of fields. It then has the TurretController on the virtual arm compute
 * its angles and copies the turret and wrist angles onto the sliders. The two conversion methods
 * share axes, with polar 0 pointing along +z.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class TurretApplyValues : MonoBehaviour
{
    public Slider Turret, Wrist;
    public GameObject VirtualArm;
    public Transform VirtualTurret;
    public Transform VirtualWrist, OriginalWrist; 
    public InputField[] InputCoordinates;
    public InputField[] InputSphericalCoordinates;

    
    public Transform Target;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void MoveTargetSpherical()
    {
        
         if (float.TryParse(InputSphericalCoordinates[0].text, out float polar) && float.TryParse(InputSphericalCoordinates[1].text, out float elevation))
         {
            Vector3 cart = SphericalToCartesian(1f, polar, elevation);
            // Spherical input always uses radius 1, so the target lands on the unit sphere around
            // the wrist.
            Target.position = cart +OriginalWrist.transform.position;
            InputCoordinates[0].text = Math.Round(cart.x, 3).ToString();
            InputCoordinates[1].text = Math.Round(cart.y, 3).ToString();
            InputCoordinates[2].text = Math.Round(cart.z, 3).ToString();
        }
         else
         {
            Debug.LogError("Wrong input type");
            return;
         }
        VirtualArm.GetComponent<TurretController>().CalculateAngles();
        float angle = VirtualArm.GetComponent<TurretController>().angle;
        // Maps angles above 180 down by 360, so 270 becomes -90 and input from 0 to 360 lands
        // between -180 and 180 on the slider.
        angle = (angle > 180) ? angle -360 : angle;
        Turret.value = angle;
        float wristAngle = VirtualWrist.localRotation.eulerAngles.y;
        wristAngle = (wristAngle > 180) ? wristAngle - 360 : wristAngle;
        Wrist.value = wristAngle;
    }
    public void MoveTarget()
    {
        
         if (float.TryParse(InputCoordinates[0].text, out float x) && float.TryParse(InputCoordinates[1].text, out float y) && float.TryParse(InputCoordinates[2].text, out float z))
         {
            Vector3 targ = new Vector3(x,y,z);
            Target.position = targ + OriginalWrist.transform.position;
            Vector3 sph = CartesianToSpherical(targ);
            // Only polar and elevation are shown; the radius in sph.x is dropped, and the radians
            // from CartesianToSpherical are turned into degrees.
            InputSphericalCoordinates[0].text = Math.Round(sph.y * Mathf.Rad2Deg, 3).ToString(); 
            InputSphericalCoordinates[1].text = Math.Round(sph.z * Mathf.Rad2Deg, 3).ToString(); 
        }
         else
         {
            Debug.LogError("Wrong input type");
            return;
         }
        VirtualArm.GetComponent<TurretController>().CalculateAngles();
        float angle = VirtualArm.GetComponent<TurretController>().angle;
        angle = (angle > 180) ? angle -360 : angle;
        Turret.value = angle;
        float wristAngle = VirtualWrist.localRotation.eulerAngles.y;
        wristAngle = (wristAngle > 180) ? wristAngle - 360 : wristAngle;
        Wrist.value = wristAngle;
    }

    public Vector3 SphericalToCartesian(float radius, float polar, float elevation)
         {
             Vector3 outCart;
             
             float a = radius * Mathf.Cos(elevation * Mathf.Deg2Rad);
             // The +90 offset makes polar 0 point along +z: polar 0 and elevation 0 give (0, 0,
             // 1), and polar 90 gives (-1, 0, 0).
             outCart.x = a * Mathf.Cos((polar + 90) * Mathf.Deg2Rad);
             outCart.y = radius * Mathf.Sin(elevation * Mathf.Deg2Rad);
             outCart.z = a * Mathf.Sin((polar + 90) * Mathf.Deg2Rad);
     
             return outCart;
         }
     
     
     
         public Vector3 CartesianToSpherical(Vector3 cartCoords)
         {
             //Calculate the radius
             float radius = cartCoords.magnitude;
             //Calculate the polar coordinate in radians
             float polar = -Mathf.PI / 2 + Mathf.Atan2(cartCoords.z, cartCoords.x);
     
             //Calculate the elevation coordinate in radians
             float elevation = Mathf.Asin(cartCoords.y / radius);
     
             return new Vector3(radius, polar, elevation);
         }

}
