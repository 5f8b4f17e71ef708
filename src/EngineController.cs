/*
 * Reads a multi-line program from an input field and runs each line as a command. It prints a
 * timestamped reply for each line to a console text, with error replies shown in red.
 * ProcessCommand splits a line into words and dispatches on the first word. Each command writes
 * values into the UI fields or components of scene objects (engines, sensors, rover body, arm,
 * turret, camera mast, cameras, spawn) and then starts an action on them. The UDP processor also
 * calls ProcessCommand, DecorateText and ScrollToBottomCoroutine, and appends to consoleText
 * through the static instance, so both paths share one console.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using System.Text.RegularExpressions;
using System.Text;
using System.Globalization;

public class EngineController : MonoBehaviour
{
    /// <summary>
    /// Holds the program text; Run splits it into lines and then clears it, so each program runs
    /// once.
    /// </summary>
    public TMP_InputField program;
    public TMP_Text consoleText;
    /// <summary>
    /// Must carry a ScrollRect, which Run and the coroutine fetch with GetComponent on every use.
    /// </summary>
    public GameObject scrollView;
    /// <summary>
    /// These objects are only hosts: ProcessCommand fetches UISettings from UI, BasicMovement from
    /// Body, RobotArmApplyValues and TurretApplyValues from Arm, CamMastApplyValues from Mast,
    /// CameraController from Camera and SetSpawn from Spawn.
    /// </summary>
    public GameObject UI;
    public GameObject Body;
    public GameObject Arm;
    public GameObject Mast;
    public GameObject Spawn;
    public GameObject Camera;
    /// <summary>
    /// Its option texts act as the camera names for startcamera and getpicture, compared
    /// case-insensitively.
    /// </summary>
    public TMP_Dropdown CamDropdown;

    /// <summary>
    /// Assigned in Start, so it is null until this component has started; the UDP processor checks
    /// for null before writing to the console.
    /// </summary>
    public static EngineController instance;

    /// <summary>
    /// A new NumberFormatInfo has culture-independent defaults, so only the separator is set
    /// explicitly. All float parsing here goes through it, so "1.5" parses as 1.5 on any machine
    /// locale. "1,5" fails because NumberStyles.Float does not allow group separators.
    /// </summary>
    public static NumberFormatInfo GetCustomNumberFormat()
    {
        NumberFormatInfo customFormat = new NumberFormatInfo();
        customFormat.NumberDecimalSeparator = ".";  // Use '.' as decimal separator
        return customFormat;
    }

    //Start Function
    void Start()
    {
        // Publishes this component so other scripts can reach its console and helpers through the
        // static field.
        instance = this;
    }

    //Main Function
    public void Run()
    {
        // Covers all three line-ending styles; RemoveEmptyEntries drops blank lines so they
        // produce no output, but a line of only spaces still reaches ProcessCommand as an empty
        // first word and gets the unknown-command reply.
        string[] newLineChars = { "\n", "\r\n", "\r" };
        string[] programLines = program.text.Split(newLineChars, StringSplitOptions.RemoveEmptyEntries);

        //String of time get, time format, append to consoleText
        string timeString = (DateTime.Now.ToString("HH:mm:ss"));
        // Starts from the current console text so new replies append; the result is written back
        // once after the loop, not per line.
        var consoleBuilder = new StringBuilder(consoleText.text);

        //All lines for loop
        for (int i = 0; i < programLines.Length; i++)
        {
            // Each line passes through ProcessCommand, then DecorateText, and gets the single
            // timestamp taken before the loop, so all lines of one run share the same time.
            consoleBuilder.AppendLine($"{timeString} {DecorateText(ProcessCommand(programLines[i]))}");
        }
        consoleText.text = consoleBuilder.ToString();

        // Auto scroll to bottom
        ScrollRect scrollRect = scrollView.GetComponent<ScrollRect>();
        // normalizedPosition.y and verticalNormalizedPosition read the same axis, so this follows
        // new output only when the view rests at the bottom (about 0) or the top (1); a view
        // scrolled midway keeps its position.
        if (scrollRect.normalizedPosition.y <= 0.001f || scrollRect.verticalNormalizedPosition == 1)
        {
            // The jump is deferred to a coroutine because the appended text has not been laid out
            // yet in this frame.
            StartCoroutine(ScrollToBottomCoroutine());
        }

        //Input field manipulation
        program.Select();
        // Select refocuses the field before it is cleared, so the next program can be typed right
        // away.
        program.text = "";
    }


    //Auto scroll coroutine
    public IEnumerator ScrollToBottomCoroutine()
    {
        // Waiting until the end of the frame lets the content size include the new text; setting
        // the position earlier would scroll to the old bottom.
        yield return new WaitForEndOfFrame();
        ScrollRect scrollRect = scrollView.GetComponent<ScrollRect>();
        scrollRect.normalizedPosition = new Vector2(0, 0);
    }

    //Whole proccessing command function
    public string ProcessCommand(string command)
    {
        // Split the command into different parts using whitespace separators
        string[] programLinesData = Regex.Split(command.Trim(), @"\s+");
        // Starts empty; the collisions case appends to it and later tests for "" to detect no
        // matches.
        string returnOutputString = "";

        //Components
        UISettings uiSettings = UI.GetComponent<UISettings>();
        // Components are looked up on every call, before the switch, whether or not the command
        // uses them.
        BasicMovement bodySettings = Body.GetComponent<BasicMovement>();
        RobotArmApplyValues robotArmSettings = Arm.GetComponent<RobotArmApplyValues>();
        CamMastApplyValues camMastSettings = Mast.GetComponent<CamMastApplyValues>();
        CameraController camSetting = Camera.GetComponent<CameraController>();

        //Input Type float variables
        float inputFloatValue;
        // Declared at method scope because all switch cases share one scope, so same-named locals
        // in different cases would clash.
        float steerRadius;
        float roverSpeed;
        float getX, getY, getZ;
        float getAlpha, getBeta, getRadius;
        float RealWatsonX, RealWatsonY, RealWatsonZ;
        float RealWatsonAlpha;
        float MastX, MastY, MastZ;
        float MastAlpha, MastBeta;


        //Input Type Integer variables
        int inputIntegerValue;
        int camIndex;


        // Only the command word is lowercased; arguments keep their case, so each case lowercases
        // names itself where matching must ignore case.
        switch (programLinesData[0].ToLower())
        {
            case "engine":
                // Needs a name and a value; words after the third are ignored. For example,
                // "engine Left 2.5" finds the engine named "left" in any case and sets it to 2.5.
                if (programLinesData.Length > 2 && float.TryParse(programLinesData[2], NumberStyles.Float, GetCustomNumberFormat(), out inputFloatValue))
                {
                    EngineBase engine = FindEngine(programLinesData[1]);
                    if (engine != null)
                    {
                        // The value is applied through the engine's slider rather than a field on
                        // the engine.
                        engine.slider.value = inputFloatValue;
                        returnOutputString = $"Engine {engine.name} {inputFloatValue.ToString()}";
                    }
                    else returnOutputString = $"[ERROR](Engine) - Engine \"" + programLinesData[1] + "\" not found ";
                }
                else
                    returnOutputString = $"[ERROR](Engine) - Input type has to be float";
                break;


            case "sensor":
                // Without this check, reading programLinesData[1] would throw for a bare "sensor".
                if (programLinesData.Length < 2)
                {
                    returnOutputString = $"[ERROR](Sensor) - Enter sensor name";
                    break;
                }
                // The reply text comes from the sensor itself through GetValueText.
                BaseSensor sensor = FindSensor(programLinesData[1].ToLower());

                if (sensor != null)
                {
                    returnOutputString = $"Sensor {sensor.name} {sensor.GetValueText()}";
                }
                else
                    returnOutputString = $"[ERROR](Sensor) - Sensor \"" + programLinesData[1] + "\" not found ";
                break;
            case "collisions":
                // With no argument, one line is added for each non-null slot; for example, slots 0
                // and 3 occupied give "Collision Body" and "Collision MiddleRightTire", each
                // ending in a newline.
                if (programLinesData.Length == 1)
                {
                    for (int i = 0; i < CollisionDetect.collision.Length; i++)
                    {
                        if (CollisionDetect.collision[i] != null)
                        {
                            returnOutputString += "Collision " + GetCollisionName(i) + "\n";
                        }

                    }
                }
                // With a name, the name is compared case-insensitively with each slot's name; with
                // three or more words neither branch runs and the reply is "No collisions".
                if (programLinesData.Length == 2)
                {
                    for (int i = 0; i < CollisionDetect.collision.Length; i++)
                    {
                        string buffer = GetCollisionName(i);
                        if (programLinesData[1].ToLower() == buffer.ToLower() && CollisionDetect.collision[i] != null)
                            returnOutputString = buffer + " collide";
                    }
                }
                if (returnOutputString == "")
                    returnOutputString = "No collisions";
                break;


            case "turningradius":
                // Exactly two arguments, radius then speed; any other count stops before touching
                // the UI.
                if (programLinesData.Length != 3)
                {
                    returnOutputString = $"[ERROR](TurningRadius) - Required 2 inputs";
                    break;
                }
                // A parsed radius is written back in its float ToString form, not as typed.
                if (float.TryParse(programLinesData[1], NumberStyles.Float, GetCustomNumberFormat(), out steerRadius))
                {
                    uiSettings.steerRadius.text = steerRadius.ToString();
                }
                else
                {
                    // When float parsing fails, only "inf" or "infinity" (any case) are accepted,
                    // and they are copied into the field as typed.
                    if (programLinesData[1].ToLower() == "inf" || programLinesData[1].ToLower() == "infinity")
                    {
                        uiSettings.steerRadius.text = programLinesData[1];
                    }
                    else
                    {
                        returnOutputString = $"[ERROR](TurningRadius) - Input type for radius has to be float";
                        break;
                    }
                }
                // The radius field has already been updated when the speed is checked, so a bad
                // speed leaves the new radius text in place.
                if (float.TryParse(programLinesData[2], NumberStyles.Float, GetCustomNumberFormat(), out roverSpeed))
                {
                    uiSettings.roverSpeed.text = roverSpeed.ToString();
                }
                else
                {
                    returnOutputString = $"[ERROR](TurningRadius) - Input type for speed has to be float ";
                    break;
                }
                // Runs only after both fields hold accepted text.
                uiSettings.AutomaticWheel();
                // The reply is read back from the UI fields; for example, "turningradius 3 50"
                // gives "Radius 3 Speed 50%".
                returnOutputString = $"Radius " + uiSettings.steerRadius.text + " Speed " + uiSettings.roverSpeed.text + "%";
                break;

            case "rotate":
                if (programLinesData.Length > 1 && float.TryParse(programLinesData[1], NumberStyles.Float, GetCustomNumberFormat(), out inputFloatValue))
                {
                    // The angle is handed over through the body's text field before the rotation
                    // starts.
                    bodySettings.angle.text = inputFloatValue.ToString();
                    bodySettings.StartRotateRover();
                    // DeltaAngle gives the signed shortest difference in -180..180, rounded to
                    // whole degrees; for example, start 350 and finish 10 report "Rotate 20°".
                    returnOutputString = $"Rotate " + Mathf.RoundToInt(Mathf.DeltaAngle(bodySettings.startAngle, bodySettings.finishAngle)) + "°";
                }
                else
                {
                    returnOutputString = $"[ERROR](Rotate) - Input type has to be float ";
                    break;
                }
                break;

            case "movemeters":
                if (programLinesData.Length > 1 && float.TryParse(programLinesData[1], NumberStyles.Float, GetCustomNumberFormat(), out inputFloatValue))
                {
                    // The distance goes through the same maxDistanceText field that movetile uses;
                    // the reply echoes the argument as typed.
                    bodySettings.maxDistanceText.text = inputFloatValue.ToString();
                    bodySettings.StartMovingRoverDistance();
                    returnOutputString = $"Move " + programLinesData[1] + " m";
                }
                else
                {
                    returnOutputString = $"[ERROR](Move) - Input type has to be float ";
                    break;
                }
                break;

            case "movetile":
                // Takes whole tiles only; "2.5" is rejected with the integer error.
                if (programLinesData.Length > 1 && int.TryParse(programLinesData[1], out inputIntegerValue))
                {
                    bodySettings.maxDistanceText.text = inputIntegerValue.ToString();
                    bodySettings.StartMovingRover();
                    // Unlike movemeters, the reply reads maxDistance back from the body after the
                    // move has started.
                    returnOutputString = $"Move " + bodySettings.maxDistance.ToString() + " tile";
                }
                else
                {
                    returnOutputString = $"[ERROR](MoveTile) - Input type has to be integer ";
                    break;
                }
                break;

            case "startcamera":
                if (programLinesData.Length < 2)
                {
                    returnOutputString = $"[ERROR](Camera) - Enter camera name";
                    break;
                }
                // Case-insensitive match on the option text; FindIndex yields -1 when no option
                // matches.
                camIndex = CamDropdown.options.FindIndex(option => option.text.ToLower() == programLinesData[1].ToLower());
                if (camIndex == -1)
                {
                    returnOutputString = $"[ERROR](Camera) - Input \"" + programLinesData[1] + "\" not found";
                    break;
                }
                CamDropdown.value = camIndex;
                // The reply reads the chosen option back, so it shows the dropdown's own
                // capitalisation.
                returnOutputString = $"Camera " + CamDropdown.options[CamDropdown.value].text + " is on";
                break;

            case "teleport":
                // Fetched before validation, so it is looked up even when the arguments are
                // rejected.
                SetSpawn spawn = Spawn.GetComponent<SetSpawn>();

                // Only a single letter a-z that the dropdown lists is accepted as the column; the
                // dropdown is then matched against the uppercase letter.
                if (programLinesData.Length > 1 && new Regex("^[a-z]$").IsMatch(programLinesData[1].ToLower())
                    && spawn.alphDropDown.options.Exists(option => option.text == programLinesData[1].ToUpper()))
                {
                    //Dropdown.options returns full text, untill it is found or not in the list
                    spawn.alphDropDown.value = spawn.alphDropDown.options.FindIndex(
                    option => option.text == programLinesData[1].ToUpper());

                    // The row has to be an integer from 1 to 26 that the dropdown lists. The dropdown
                    // is matched on the number, so "05" finds row 5.
                    if (programLinesData.Length > 2 && int.TryParse(programLinesData[2], out _) && int.Parse(programLinesData[2]) <= 26 && int.Parse(programLinesData[2]) > 0
                        && spawn.numDropDown.options.Exists(option => option.text == int.Parse(programLinesData[2]).ToString()))
                    {
                        // The same parsed number selects the option; for example, "teleport c 05"
                        // selects column C and row option "5".
                        spawn.numDropDown.value = spawn.numDropDown.options.FindIndex(option => option.text == int.Parse(programLinesData[2]).ToString());
                        // spawn.check is read right after SpawnRover to decide between success and
                        // the blocked-position error.
                        spawn.SpawnRover();

                        if (spawn.check)
                        {
                            // Echoes the row as typed, so "05" stays "05" in the reply.
                            returnOutputString = $"Teleport to " + programLinesData[1].ToUpper() + " " + programLinesData[2];
                        }
                        else
                        {
                            returnOutputString = $"[ERROR](Teleport) - Something in the way";
                            break;
                        }
                    }
                    else
                    {
                        returnOutputString = $"[ERROR](Teleport) - Wrong second input, try number 1-26";
                        break;
                    }
                }
                else
                {
                    returnOutputString = $"[ERROR](Teleport) - Wrong first input, try a-z";
                    break;
                }
                break;

            case "armxyz":
                if (programLinesData.Length > 3 && float.TryParse(programLinesData[1], NumberStyles.Float, GetCustomNumberFormat(), out getX)
                    && float.TryParse(programLinesData[2], NumberStyles.Float, GetCustomNumberFormat(), out getY)
                    && float.TryParse(programLinesData[3], NumberStyles.Float, GetCustomNumberFormat(), out getZ))
                {
                    // Coordinates go through the arm's input fields, then ApplyArmValues is
                    // called.
                    robotArmSettings.xInput.text = getX.ToString();
                    robotArmSettings.yInput.text = getY.ToString();
                    robotArmSettings.zInput.text = getZ.ToString();
                    robotArmSettings.ApplyArmValues();
                    returnOutputString = $"Arm moved to: [ " + getX.ToString() + ", " + getY.ToString() + ", " + getZ.ToString() + " ]";
                }
                else
                {
                    returnOutputString = $"[ERROR](ArmXYZ) - Wrong input -> (float, float, float)";
                    break;
                }
                break;

            case "armspherical":
                if (programLinesData.Length > 3 && float.TryParse(programLinesData[1], NumberStyles.Float, GetCustomNumberFormat(), out getAlpha)
                    && float.TryParse(programLinesData[2], NumberStyles.Float, GetCustomNumberFormat(), out getBeta)
                    && float.TryParse(programLinesData[3], NumberStyles.Float, GetCustomNumberFormat(), out getRadius))
                {
                    // Same flow as armxyz, but with the spherical fields and
                    // ApplyArmValuesSpherical.
                    robotArmSettings.alphaInput.text = getAlpha.ToString();
                    robotArmSettings.betaInput.text = getBeta.ToString();
                    robotArmSettings.radiusInput.text = getRadius.ToString();
                    robotArmSettings.ApplyArmValuesSpherical();
                    returnOutputString = $"Arm moved to: [ " + getAlpha.ToString() + ", " + getBeta.ToString() + ", " + getRadius.ToString() + " ]";
                }
                else
                {
                    returnOutputString = $"[ERROR](ArmSpherical) - Wrong input -> (float, float, float)";
                    break;
                }
                break;

            case "watsonxyz":
                if (programLinesData.Length > 3 && float.TryParse(programLinesData[1], NumberStyles.Float, GetCustomNumberFormat(), out RealWatsonX)
                    && float.TryParse(programLinesData[2], NumberStyles.Float, GetCustomNumberFormat(), out RealWatsonY)
                    && float.TryParse(programLinesData[3], NumberStyles.Float, GetCustomNumberFormat(), out RealWatsonZ))
                {
                    // The turret component is taken from the arm's own game object, not from a
                    // separate object.
                    TurretApplyValues turretSettings = robotArmSettings.gameObject.GetComponent<TurretApplyValues>();
                    turretSettings.InputCoordinates[0].text = RealWatsonX.ToString();
                    turretSettings.InputCoordinates[1].text = RealWatsonY.ToString();
                    turretSettings.InputCoordinates[2].text = RealWatsonZ.ToString();
                    turretSettings.MoveTarget();
                    returnOutputString = $"Watson moved to: [ " + RealWatsonX.ToString() + ", " + RealWatsonY.ToString() + ", " + RealWatsonZ.ToString() + " ]";
                }
                else
                {
                    returnOutputString = $"[ERROR](WatsonXYZ) - Wrong input -> (float, float, float)";
                    break;
                }
                break;

            case "watsonspherical":
                // Only the first spherical field is written; any other spherical fields keep their
                // current text.
                if (programLinesData.Length > 1 && float.TryParse(programLinesData[1], NumberStyles.Float, GetCustomNumberFormat(), out RealWatsonAlpha))
                {
                    TurretApplyValues turretSettings = robotArmSettings.gameObject.GetComponent<TurretApplyValues>();
                    turretSettings.InputSphericalCoordinates[0].text = RealWatsonAlpha.ToString();
                    turretSettings.MoveTargetSpherical();
                    returnOutputString = $"Watson moved to: [ " + RealWatsonAlpha.ToString() + " ]";
                }
                else
                {
                    returnOutputString = $"[ERROR](WatsonSpherical) - Wrong input -> (float)";
                    break;
                }
                break;

            case "mastxyz":
                if (programLinesData.Length > 3 && float.TryParse(programLinesData[1], NumberStyles.Float, GetCustomNumberFormat(), out MastX)
                    && float.TryParse(programLinesData[2], NumberStyles.Float, GetCustomNumberFormat(), out MastY)
                    && float.TryParse(programLinesData[3], NumberStyles.Float, GetCustomNumberFormat(), out MastZ))
                {
                    camMastSettings.InputCoordinates[0].text = MastX.ToString();
                    camMastSettings.InputCoordinates[1].text = MastY.ToString();
                    camMastSettings.InputCoordinates[2].text = MastZ.ToString();
                    camMastSettings.MoveTarget();
                    // The move is requested before the base angle is checked, so the error reply
                    // does not stop the target from changing.
                    if (camMastSettings.RealBase.value == -90)
                    {
                        returnOutputString = $"MastCam looking at: [ " + MastX.ToString() + ", " + MastY.ToString() + ", " + MastZ.ToString() + " ]";
                    }
                    else
                    {
                        returnOutputString = $"[ERROR](MastXYZ) - Wrong position - Mast Base needs to be at - 90";
                        break;
                    }
                }
                else
                {
                    returnOutputString = $"[ERROR](MastXYZ) - Wrong input -> (float, float, float)";
                    break;
                }
                break;

            case "mastspherical":
                // Takes two values, alpha and beta; the mast base is checked after the move, as in
                // mastxyz.
                if (programLinesData.Length > 2 && float.TryParse(programLinesData[1], NumberStyles.Float, GetCustomNumberFormat(), out MastAlpha)
                    && float.TryParse(programLinesData[2], NumberStyles.Float, GetCustomNumberFormat(), out MastBeta))
                {
                    camMastSettings.InputSphericalCoordinates[0].text = MastAlpha.ToString();
                    camMastSettings.InputSphericalCoordinates[1].text = MastBeta.ToString();
                    camMastSettings.MoveTargetSpherical();
                    if (camMastSettings.RealBase.value == -90)
                    {
                        returnOutputString = $"MastCam looking at: [ " + MastAlpha.ToString() + ", " + MastBeta.ToString() + " ]";
                    }
                    else
                    {
                        returnOutputString = $"[ERROR](MastSpherical) - Wrong position - Mast Base needs to be at - 90";
                        break;
                    }
                }
                else
                {
                    returnOutputString = $"[ERROR](MastSpherical) - Wrong input -> (float, float, float)";
                    break;
                }
                break;

            case "mastopen":
                // Takes no arguments; any extra words are ignored.
                camMastSettings.MastOpen();
                returnOutputString = $"MastCam opened";
                break;

            case "mastclose":
                camMastSettings.MastClose();
                returnOutputString = $"MastCam closed";
                break;

            case "getpicture":
                if (programLinesData.Length < 2)
                {
                    returnOutputString = $"[ERROR](GetPicture) - Enter camera name";
                    break;
                }
                camIndex = CamDropdown.options.FindIndex(option => option.text.ToLower() == programLinesData[1].ToLower());
                if (camIndex == -1)
                {
                    returnOutputString = $"[ERROR] (GetPicture) - Input \"" + programLinesData[1] + "\" not found";
                    break;
                }
                // Rejoining with single spaces collapses the typed spacing; the bytes go to the
                // same CameraController entry point that UDP getpicture uses, and its return value
                // is not used here.
                string newCommand = String.Join(" ", programLinesData);
                byte[] commandBytes = Encoding.UTF8.GetBytes(newCommand);
                camSetting.ProcessCommand(commandBytes);
                // Echoes the camera name as typed.
                returnOutputString = $"Picture from " + programLinesData[1] + " saved";
                break;

            case "isready":
                // Reports the body's finished flag, so a script can check whether the last move or
                // rotation is done before sending the next one.
                if (bodySettings.finished)
                {
                    returnOutputString = $"Ready";
                }
                else
                {
                    returnOutputString = $"Not Ready";
                }
                break;


            default:
                // Also reached by an empty or whitespace-only line, which yields an empty command
                // word.
                returnOutputString = $"[ERROR] Unknown command \"" + programLinesData[0] + "\"";
                break;
        }
        return returnOutputString;
    }

    /// <summary>
    /// Maps a CollisionDetect.collision slot index to a part name; indices 0 to 6 have names, and
    /// any other index returns the text "null".
    /// </summary>
    public string GetCollisionName(int index)
    {
        switch (index)
        {
            case 0:
                return "Body";
            case 1:
                return "FrontRightTire";
            case 2:
                return "FrontLeftTire";
            case 3:
                return "MiddleRightTire";
            case 4:
                return "MiddleLeftTire";
            case 5:
                return "RearRightTire";
            case 6:
                return "RearLeftTire";
            default:
                return "null";
        }
    }

    //Text manipulator
    public static string DecorateText(string text)
    {
        //Red Color for any string with ERROR in it
        if (text.Contains("ERROR"))
        {
            // TextMeshPro rich-text red; the match is case-sensitive, so "error" in lowercase is
            // not coloured.
            text = "<color=#ff0000ff>" + text + "</color>";
        }

        return text;
    }

    //Engine&Sensor Find 
    public EngineBase FindEngine(string name)
    {
        // Find all instances of Engine objects in the scene
        EngineBase[] engines = UnityEngine.Object.FindObjectsOfType<EngineBase>();

        // Only active objects are returned by FindObjectsOfType, and the first case-insensitive
        // name match wins.
        foreach (EngineBase engine in engines)
        {
            if (engine.name.ToLower() == name.ToLower())
            {
                return engine;
            }
        }
        // A null return makes ProcessCommand report the name as not found.
        return null;
    }
    public BaseSensor FindSensor (string name)
    {
        // Works like FindEngine, but for BaseSensor components.
        BaseSensor[] sensor = UnityEngine.Object.FindObjectsOfType<BaseSensor>();

        foreach(BaseSensor sens in sensor)
        {
            if(sens.name.ToLower() == name.ToLower())
            {
                return sens;
            }
        }
        return null;    
    }
}
