/*
 * Connects the rover's control sliders to its engine components and saves a setup. Slider
 * callbacks copy values into each EngineBase's requireValue, and AutomaticWheel derives steering
 * angles and tire speeds from a typed speed and turn radius. SaveData writes the targets, rover
 * pose, scene index and maze wall cells to JSON, and SetDataFromLoad applies such data back to
 * both engines and sliders. Two flags stop callbacks from re-entering when code sets a slider.
 */
using UnityEngine;
using AnotherFileBrowser.Windows;
using System.IO;
using UnityEngine.UI;
using System.Linq;
using TMPro;
using UnityEngine.SceneManagement;

#region  classes
public class UISettings : MonoBehaviour
{
    /// <summary>
    /// Engine arrays pair by index with the slider arrays below, so each slider array must be at
    /// least as long as its engine array.
    /// </summary>
    public EngineBase[] Tire;
    public EngineBase[] Wheel;
    public EngineBase[] Arm;
    public EngineBase[] Mast;
    public GameObject Body;
    public GameObject Maze;
    public Slider[] TireSlider;
    public Slider[] WheelSlider;
    public Slider[] ArmSlider;
    public Slider[] MastSlider;
    public InputField roverSpeed;
    public InputField steerRadius;

    bool automaticWheelReady = true;
    bool tireChangeReady = true;

    #endregion

    /// <summary>
    /// Each data array must hold at least as many entries as its engine array, since the loops
    /// index the data by the engine counts.
    /// </summary>
    public void SetDataFromLoad(UISettingsSaveData data)
    {

        Body.transform.position = data.roverPosition;
        Body.transform.rotation = data.roverRotation;
        for(int i = 0; i < Tire.Length; i++)
        {
            Tire[i].value = data.Tire[i];
            TireSlider[i].value = data.Tire[i];
            
        }

        for(int i = 0; i < Wheel.Length; i++)
        {
            Wheel[i].value = data.Wheel[i];
            WheelSlider[i].value = data.Wheel[i];
            
        }

        for(int i = 0; i < Arm.Length; i++)
        {
            Arm[i].value = data.Arm[i];
            ArmSlider[i].value = data.Arm[i];
            
        }

        for(int i = 0; i < Mast.Length; i++)
        {
            Mast[i].value = data.Mast[i];
            MastSlider[i].value = data.Mast[i];
            
        }

        Maze.GetComponent<MazeGenerator>().LoadMaze(data.Maze);

    }
    
    /// <summary>
    /// Slider values between -5 and 5 snap to 0. A false tireChangeReady blocks the re-entrant call
    /// caused by setting the slider.
    /// </summary>
    public void TireValueChange(int index)
    {      
        if(!tireChangeReady) return;
        // For example, 3 snaps to 0, while 5 or -7 pass through as the target.
        if(TireSlider[index].value >= 5 || TireSlider[index].value <= -5)
        {
            Tire[index].requireValue = TireSlider[index].value;
        }
        else
        {
            tireChangeReady = false;
            Tire[index].requireValue = 0;
            TireSlider[index].value = 0;
            tireChangeReady = true;
        }

    }
    
    public void WheelRotationChange(int index)
    {
        Wheel[index].requireValue = WheelSlider[index].value;
    }

    /// <summary>
    /// Derives steering angles and tire speeds from the speed and radius fields. A false
    /// automaticWheelReady blocks re-entry while the sliders are being set.
    /// </summary>
    public void AutomaticWheel()
    {
      if(!automaticWheelReady) return;
      automaticWheelReady = false;
      
      float radius = 0;
        
        // A failed parse leaves speed at 0; a parsed value is clamped to plus or minus 1375 and
        // written back, so 2000 shows as 1375.
        if(float.TryParse(roverSpeed.text, out float speed))
        {
            speed = Mathf.Clamp(speed, -1375f, 1375f);
            roverSpeed.text = speed.ToString();
        }
        else Debug.LogError("Wrong speed input");

        
        if(float.TryParse(steerRadius.text, out radius))
        {

            // A negative radius turns the other way: below, the radius is made positive and sign
            // mirrors the offsets, so -5 works as radius 5 with sign -1.
            float sign = Mathf.Sign(radius);
            if (radius >= 2.5f || radius <=-2.5f)
            {
                if (Mathf.Sign(radius) == -1.0f) // For not having negative values, taking abs and checking direction
                {
                    radius = Mathf.Abs(radius);
                }

                // w holds one distance per tire from the formulas below; for radius 5 with sign 1
                // they are about 4.12, 6.18, 3.82, 6.19, 4.08 and 6.15.
                float[] w = new float[6];

                w[0] = Mathf.Sqrt(1.44f + Mathf.Pow((radius - (1.06f * sign)), 2)); // Formulas for every oject depending on radius
                w[1] = Mathf.Sqrt(1.44f + Mathf.Pow((radius + (1.06f * sign)), 2));
                w[2] = radius - (1.185f * sign);
                w[3] = radius + (1.185f  * sign);
                w[4] = Mathf.Sqrt(1.1172491f + Mathf.Pow((radius - (1.06f * sign)), 2));
                w[5] = Mathf.Sqrt(1.1172491f + Mathf.Pow((radius + (1.06f * sign)), 2));
                
                // The tire with the largest w runs at the full speed percentage and the others
                // scale down in proportion; for radius 5 that is w[3], about 6.19.
                float max = w.Max(); // Max value of array -> max value wheel to value speed = 100%, other calculating as proptional to parameters of wheel 

                // Steering angles are asin of a fixed offset over w, so radius 5 gives about 16.9
                // degrees for wheel 0. Wheels 2 and 3 use w[4] and w[5] and turn the opposite way.
                Wheel[0].requireValue = sign * Mathf.Asin(1.2f / w[0]) * Mathf.Rad2Deg; // Each wheel turning
                WheelSlider[0].value = sign * Mathf.Asin(1.2f / w[0]) * Mathf.Rad2Deg ;
                Wheel[1].requireValue = sign * Mathf.Asin(1.2f / w[1]) * Mathf.Rad2Deg;
                WheelSlider[1].value = sign * Mathf.Asin(1.2f / w[1]) * Mathf.Rad2Deg;
                Wheel[2].requireValue = sign * -Mathf.Asin(1.057f / w[4]) * Mathf.Rad2Deg;
                WheelSlider[2].value = sign * -Mathf.Asin(1.057f / w[4]) * Mathf.Rad2Deg;
                Wheel[3].requireValue = sign * -Mathf.Asin(1.057f / w[5]) * Mathf.Rad2Deg;
                WheelSlider[3].value = sign * -Mathf.Asin(1.057f / w[5]) * Mathf.Rad2Deg;

                // Tire i takes w[i], so this relies on Tire having at most six entries; at speed
                // 1375 and radius 5, tire 3 gets 100 and tire 0 about 66.6.
                for (int i = 0; i < Tire.Length; i++)
                {
                    Tire[i].requireValue = (speed/1375*100 ) * w[i] / max; // Calculating all tires as a percentage of the maximum speed
                    TireSlider[i].value = Tire[i].requireValue;
                }
                
            }
            else
            {
                // For |radius| below 2.5 the wheels use fixed angles to turn in place. Tire values
                // here are the speed percentage times a ratio.
                Wheel[0].requireValue = -48.544765f; // Fixed wheel angles for turning in place
                WheelSlider[0].value = -48.544765f;
                Wheel[1].requireValue = 48.544765f;
                WheelSlider[1].value = 48.544765f;
                Wheel[3].requireValue = -44.918808f;
                WheelSlider[3].value = -44.918808f;
                Wheel[2].requireValue = 44.918808f;
                WheelSlider[2].value = 44.918808f;

                speed = speed / 1375 * 100; // As a percentage of the maximum speed
                // The two tires of each pair spin in opposite directions. Mathf.Sign(0) is 1, so
                // radius 0 spins like a small positive radius. For example, speed 687.5 becomes
                // 50, so tire 0 gets -50 and tire 2 about -37.
                Tire[0].requireValue = -speed * sign;
                Tire[1].requireValue = speed * sign;
                Tire[2].requireValue = -speed * sign * 0.7401048f;
                Tire[3].requireValue = speed * sign * 0.7401048f;
                Tire[4].requireValue = -speed * sign * 0.93493444f;
                Tire[5].requireValue = speed * sign * 0.93493444f;

                for (int i = 0; i < TireSlider.Length; i++)
                {
                    TireSlider[i].value = Tire[i].requireValue;
                }
            }
        }
        else if(steerRadius.text.ToLower() == "inf" || steerRadius.text.ToLower() == "infinity")
        {
            for(int i = 0; i < Wheel.Length; i++) // Stop Wheels
            {
                Wheel[i].requireValue = 0;
                WheelSlider[i].value = 0;
                
            }
            for(int i = 0; i < Tire.Length; i++)
            {
                // Driving straight gives every tire the same percentage; for example, speed -687.5
                // gives -50.
                Tire[i].requireValue = (speed/1375*100 ) ; // All wheels as a percentage of the maximum speed
                TireSlider[i].value = Tire[i].requireValue;
            }
        }
        else
        {
            Debug.LogError("Wrong radius input");
        } 
      // The flag is restored on every path, including the error ones, so the next call is not
      // blocked.
      automaticWheelReady = true;
    }


    public void RoboticArmChange(int index)
    {
        Arm[index].requireValue = ArmSlider[index].value;
    }
    public void MastChange(int index)
    {
        Mast[index].requireValue = MastSlider[index].value;
    }

    /// <summary>
    /// Only slider values are set here; nothing in this method writes requireValue.
    /// </summary>
    public void ResetWheels() // Stop all wheels
    {
        foreach(var slider in WheelSlider)
        {
            slider.value = 0;
        }
        foreach(var slider in TireSlider)
        {
            slider.value = 0;
        }
    }
    public void ResetArm() // Reset Values of Arm
    {
        foreach(var slider in ArmSlider)
        {
            slider.value = 0;
        }
    }
     public void ResetMast() // Reset Values of Mast
    {
        foreach(var slider in MastSlider)
        {
            slider.value = 0;
        }
    }

    public void SaveData() // Save Button 
    {
        
        var bp = new BrowserProperties();
        bp.filter = "json files (*.json)|*.json";
        bp.filterIndex = 0;

        // The data is gathered inside the callback, from the state at the time a path is handed
        // back.
        new FileBrowser().SaveFileBrowser(bp, "name", ".json", path =>
        {
            UISettingsSaveData data = new UISettingsSaveData();
           data.Tire = new float[Tire.Length];
           data.Wheel = new float[Wheel.Length];
           data.Arm = new float[Arm.Length];
           data.Mast = new float[Mast.Length];
           data.Scene = SceneManager.GetActiveScene().buildIndex;
           data.roverPosition = Body.transform.position;
           data.roverRotation = Body.transform.rotation;

           for(int i = 0; i < Tire.Length; i++) // Getting each value
           {
               data.Tire[i] = Tire[i].requireValue;
               
           }

            for(int i = 0; i < Wheel.Length; i++)
           {
               data.Wheel[i] = Wheel[i].requireValue;
               
           }

            for(int i = 0; i < Arm.Length; i++)
           {
               data.Arm[i] = Arm[i].requireValue;
               
           }

            for(int i = 0; i < Mast.Length; i++)
           {
               data.Mast[i] = Mast[i].requireValue;
               
           }
           // Only scene 2 records the maze: each cell of the 13 by 13 grid with a child named Wall
           // [i, j] is stored as (i, 0, j), so a wall at 3, 7 becomes (3, 0, 7).
           if(SceneManager.GetActiveScene().buildIndex == 2)
           {
               // Sized by the child count; entries past the last wall found keep their default
               // zero value.
               data.Maze = new Vector3[Maze.transform.childCount];
               int index = 0;
               for(int i = 0; i < 13; i++)
               {
                   for(int j= 0; j < 13; j++)
                   {
                       if(Maze.transform.Find("Wall [" + i.ToString() + ", " + j.ToString()+"]") != null)
                       {
                           data.Maze[index] = new Vector3(i, 0, j);
                           index++;
                       }
                   }
               }
           }

           // JsonUtility writes the data's serializable fields as JSON, and File.WriteAllText
           // replaces any file already at that path.
           string json = JsonUtility.ToJson(data); // Using Json to Save data 
           File.WriteAllText(path, json);
        });
       
         Debug.Log("Data saved!");
        
    }
}
