// One test for each job reached through the UI's buttons, sliders and dropdowns.
using System.IO;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using static Sim;

/// <summary>
/// Every test starts with Sim.Load, which clears the static state that earlier tests leave and runs
/// the scene's first frame. The test then drives the UI through Sim's helpers and checks the scene
/// objects it finds by name.
/// </summary>
public class UiJobTests
{
    /// <summary>
    /// Sorting the maze generator's child names lets two mazes be compared as sets, whatever order
    /// the walls were created in.
    /// </summary>
    static string[] Walls() => Get<MazeGenerator>().transform.Cast<Transform>().Select(t => t.name).OrderBy(n => n).ToArray();

    [Fact]
    public void SettingsFileRestoresJointsPoseSceneAndMaze()
    {
        Load(2);
        Click("GenerateMaze");
        EngineHost.Step(0.02f);
        string[] walls = Walls();
        // The joint is set to 20 before saving and changed to -10 afterwards, so reading 20 back
        // proves the value came from the file.
        Type("engine FrontRightWheel 20");
        Transform body = Find("Body").transform;
        body.position = new Vector3(6, 2.2f, 7);
        body.rotation = Quaternion.Euler(0, 90, 0);
        string path = TempFile(".json");
        // Answer queues the path on standard input before the click, because the dialog reads its
        // path from there while the button runs.
        Answer(path);
        Click("SaveSettings");
        Assert.Contains("\"Scene\":2", File.ReadAllText(path));

        Type("engine FrontRightWheel -10");
        body.position = Vector3.zero;
        Answer(path);
        Click("LoadSettings");
        // Two frames are stepped so the scene named in the file has loaded. Find is then called
        // again rather than reusing body, because body was taken before the load.
        EngineHost.Step(0.02f);
        EngineHost.Step(0.02f);
        Assert.Equal(2, SceneManager.GetActiveScene().buildIndex);
        Assert.True(Find("Body").transform.position == new Vector3(6, 2.2f, 7));
        Assert.Equal(90, Find("Body").transform.eulerAngles.y, 3);
        Assert.Equal(20, Get<EngineAcc>("FrontRightWheel").value);
        Assert.Equal(20, Get<Slider>("FrontRightWheelSlider").value);
        // The walls must equal the ones recorded before saving, so the settings file also restores
        // the maze.
        Assert.Equal(walls, Walls());

        Find("Body").transform.position = Vector3.zero;
        // Settle waits for the reloaded scene's UDP server to bind its port before Stop tears the
        // scene down. Without it, the next scene's server could fail on a port that is still
        // taken.
        Settle();
        Click("Stop");
        EngineHost.Step(0.02f);
        EngineHost.Step(0.02f);
        // Stop puts the body back at the pose from the loaded file, not at the zero position set
        // just before.
        Assert.True(Find("Body").transform.position == new Vector3(6, 2.2f, 7));
    }

    [Fact]
    public void TimeControlsPausePlayAndRestart()
    {
        Load(1);
        Click("Pause");
        Assert.Equal(0, Time.timeScale);
        Get<Slider>("TimeSlider").value = 3.7f;
        Click("Play");
        // A slider value of 3.7 gives a time scale of 3, so the fraction is dropped.
        Assert.Equal(3, Time.timeScale);
        Click("NormalSpeed");
        Assert.Equal(1, Time.timeScale);
        EngineController before = Get<EngineController>();
        Type("engine FrontRightWheel 30");
        Click("Stop");
        EngineHost.Step(0.02f);
        // After Stop and one frame, a new EngineController exists and the typed requirement of 30
        // is back to 0, so the scene was reloaded.
        Assert.NotSame(before, Get<EngineController>());
        Assert.Equal(0, Get<EngineAcc>("FrontRightWheel").requireValue);
    }

    [Fact]
    public void MazeGeneratesWallsAndSavesThem()
    {
        Load(2);
        // With SpawnChance at 1 every candidate wall spawns. Clicking twice checks that a second
        // generation replaces the first rather than adding to it.
        Get<MazeGenerator>().SpawnChance = 1;
        Click("GenerateMaze");
        Click("GenerateMaze");
        EngineHost.Step(0.02f);
        Assert.Equal(168, Walls().Length);
        Assert.DoesNotContain("Wall [0, 12]", Walls());
        // The cell indices map to world positions four units apart, with walls raised to 4: cell
        // [3, 5] sits at x = 3 × 4 = 12, z = 5 × 4 = 20.
        Assert.True(Get<MazeGenerator>().transform.Find("Wall [3, 5]").position == new Vector3(12, 4, 20));
        string path = TempFile(".txt");
        Answer(path);
        Click("SaveMaze");
        string[] lines = File.ReadAllLines(path);
        // The saved file has one "x,y" line per wall, so its line count matches the 168 walls.
        Assert.Equal(168, lines.Length);
        Assert.Contains("3,5", lines);
        Assert.DoesNotContain("0,12", lines);
    }

    [Fact]
    public void GridRaisesEdgesAndPlacesTiles()
    {
        Load(1);
        Vector3[] roots() => UnityEngine.Object.FindObjectsOfType<BoxCollider>().Where(b => b.transform.parent == null).Select(b => b.transform.position).ToArray();
        Vector3[] edges = roots();
        // The 56 unparented colliders form a ring 15 positions wide from -4 to 52 in steps of 4: 4
        // × 15 − 4 corners counted twice = 56.
        Assert.Equal(56, edges.Length);
        Assert.All(edges, p => Assert.Equal(4, p.y));
        Assert.Contains(new Vector3(-4, 4, -4), edges);
        Assert.Contains(new Vector3(52, 4, 52), edges);
        GridManager grid = Get<GridManager>();
        grid.GenerateMap(8, 12);
        // Tiles are counted as the colliders beyond the 56 edge blocks. GenerateMap(8, 12) adds 6
        // at height 0, and Spiral(8, 8) then brings the total to 15.
        Assert.Equal(6, roots().Length - 56);
        Assert.Contains(new Vector3(4, 0, 8), roots());
        grid.Spiral(8, 8);
        Assert.Equal(15, roots().Length - 56);
        Assert.Contains(new Vector3(-4, 0, -4), roots());
    }

    [Fact]
    public void JointsFileSetsAxesLimitsAndSpeeds()
    {
        Load(1);
        EngineAcc wheel = Get<EngineAcc>("FrontRightWheel");
        Assert.True(wheel.axis == Vector3.up);
        Assert.Equal((-90f, 90f, 90f, 45f), (wheel.minimum, wheel.maximum, wheel.acceleration, wheel.maxSpeed));
        EngineAcc mastTop = Get<EngineAcc>("MastTop");
        Assert.True(mastTop.axis == Vector3.forward);
        Assert.Equal((-180f, 180f), (mastTop.minimum, mastTop.maximum));
        Assert.True(Get<EngineAcc>("Turret").axis == Vector3.right);
        Assert.False(Get<ReaderController>().active);

        ReaderController reader = Get<ReaderController>();
        string path = TempFile(".txt");
        // The copy changes the tab-separated limits on one row from -90 to -80 and appends a
        // tab-indented MastBase line. Setting active makes the reader load it on the next frame
        // and switch itself off.
        File.WriteAllText(path, File.ReadAllText(reader.path).Replace("\t-90\t0\t60", "\t-80\t0\t60") + "\n\tMastBase\n");
        reader.path = path;
        reader.active = true;
        EngineHost.Step(0.02f);
        Assert.False(reader.active);
        Assert.Equal(-80, Get<EngineAcc>("MastBase").minimum);
    }

    [Fact]
    public void PanelsOpenCloseCollapseAndFollowTheDropdown()
    {
        Load(1);
        Click("WheelsButton");
        Assert.True(Find("WheelsPanel").transform.localScale == Vector3.one);
        // An open panel's button keeps its pressed color as its normal color. After the panel
        // closes, the color goes back to white.
        Assert.Equal(Get<Button>("WheelsButton").colors.pressedColor, Get<Button>("WheelsButton").colors.normalColor);
        Assert.Equal(50, Find("ArmPanel").transform.position.x);
        Click("ArmButton");
        Click("ConsoleButton");
        // Opening Arm and Console closes Wheels, which is scaled to zero width, while both new
        // panels stay open.
        Assert.True(Find("WheelsPanel").transform.localScale == new Vector3(0, 1, 1));
        Assert.Equal(Color.white, Get<Button>("WheelsButton").colors.normalColor);
        Assert.True(Find("ArmPanel").transform.localScale == Vector3.one);
        Assert.True(Find("ConsolePanel").transform.localScale == Vector3.one);
        // Escape pressed during one frame collapses every panel listed in UIButtons.
        Input.keysDown.Add(KeyCode.Escape);
        EngineHost.Step(0.02f);
        Assert.All(Get<UIButtons>().UIPanels, p => Assert.True(p.transform.localScale == new Vector3(0, 1, 1)));

        Click("SteeringCollapse");
        Assert.True(Find("SteeringBlock").transform.Find("Content").localScale == new Vector3(1, 0, 1));
        Assert.Equal(270, Find("SteeringBlock").transform.Find("Icon").eulerAngles.z, 3);
        Click("SteeringCollapse");
        Assert.True(Find("SteeringBlock").transform.Find("Content").localScale == Vector3.one);

        Get<TMP_Dropdown>("SensorDropdown").value = 2;
        // Dropdown value 2 leaves only the third of the panel's first five children active.
        Assert.Equal(new[] { false, false, true, false, false }, Find("SensorsPanel").transform.Cast<Transform>().Take(5).Select(t => t.gameObject.activeSelf));
    }

    [Fact]
    public void SliderFieldTooltipAndHelp()
    {
        Load(1);
        Get<Slider>("DistanceSlider").value = 7;
        Assert.Equal("7", Get<InputField>("DistanceField").text);
        Get<InputField>("DistanceField").text = "9";
        // Slider and field mirror each other both ways, and the value also reaches OrbitCam.
        Assert.Equal(9, Get<Slider>("DistanceSlider").value);
        Assert.Equal(9, Get<OrbitCam>().distance);

        GameObject tooltip = Find("Canvas").transform.Find("Tooltip").gameObject;
        Assert.False(tooltip.activeSelf);
        Get<TooltipsTexts>("Help").OnPointerEnter(new PointerEventData(EventSystem.current));
        Assert.True(tooltip.activeSelf);
        Assert.Equal("Help", tooltip.transform.Find("Text").GetComponent<TMP_Text>().text);
        // The tooltip background is sized to its text; for "Help" that is 48 by 28.
        Assert.Equal(new Vector2(48, 28), tooltip.transform.Find("Background").GetComponent<RectTransform>().sizeDelta);
        Get<TooltipsTexts>("Help").OnPointerExit(null);
        Assert.False(tooltip.activeSelf);

        StringWriter log = new StringWriter();
        TextWriter stderr = System.Console.Error;
        System.Console.SetError(log);
        Click("Help");
        // Standard error is restored before the asserts, so a failing assert leaves it as it was.
        System.Console.SetError(stderr);
        string manual = Path.Combine(Application.streamingAssetsPath, "ManualDP.pdf");
        Assert.Contains(manual, log.ToString());
        Assert.True(File.Exists(manual));
    }

    [Fact]
    public void MainMenuDimsStartsScenesAndQuits()
    {
        Load(0);
        Click("Start");
        Assert.True(Find("StartMenuPanel").activeSelf);
        Assert.Equal(0.5f, Get<CanvasGroup>("MenuBackgroundImage").alpha);
        Click("Back");
        Assert.Equal(1f, Get<CanvasGroup>("MenuBackgroundImage").alpha);
        // The panel is expected to be gone after Back; GameObject.Find also returns null for an
        // inactive object.
        Assert.Null(Find("StartMenuPanel"));
        Click("Quit");
        int frames = 0;
        EngineHost.Run(() => ++frames < 100);
        // After Quit, Run never calls its condition, so no frame runs.
        Assert.Equal(0, frames);
        Click("Start");
        Click("Maze");
        EngineHost.Step(0.02f);
        Assert.Equal(2, SceneManager.GetActiveScene().buildIndex);
        Assert.NotNull(Get<SaveMaze>());
    }

    [Fact]
    public void ViewCamerasOrbitZoomAndFollow()
    {
        Load(1);
        Transform body = Find("Body").transform;
        OrbitCam orbit = Get<OrbitCam>();
        Get<Slider>("DistanceSlider").value = 8;
        EngineHost.Step(0.02f);
        Assert.Equal(8, Vector3.Distance(orbit.transform.position, body.position), 3);
        Input.mouseButtons.Add(1);
        Input.mousePosition = new Vector3(10, 0, 0);
        EngineHost.Step(0.1f);
        Input.mouseButtons.Clear();
        Input.mousePosition = Vector3.zero;
        Assert.Equal(120, orbit.transform.eulerAngles.y, 2);
        Input.mouseScrollDelta = new Vector2(0, 1);
        EngineHost.Step(0.01f);
        // One scroll step up brings the camera from 8 to 6.8 units from the body.
        Assert.Equal(6.8, Vector3.Distance(orbit.transform.position, body.position), 3);

        Get<CameraController>().mainDropdown.value = 1;
        Input.mouseScrollDelta = new Vector2(0, -1);
        EngineHost.Step(0.02f);
        EngineHost.Step(0.02f);
        Input.mouseScrollDelta = Vector2.zero;
        // With the dropdown at 1, the top view camera is active. Two frames of scrolling down put
        // it at (0, 5, 48).
        Assert.True(Get<TopViewCamera>().transform.position == new Vector3(0, 5, 48));
    }

    [Fact]
    public void AutomaticSteeringFollowsItsRadius()
    {
        Load(1);
        SteeringController steering = Get<SteeringController>();
        steering.automaticSteer = true;
        steering.steerRadius = 5;
        EngineHost.Step(0.02f);
        Assert.Equal(16.94, Get<EngineAcc>("FrontRightWheel").requireValue, 2);
        // At radius 5 the front and rear wheels turn in opposite directions, by 16.94 and -15.02.
        Assert.Equal(-15.02, Get<EngineAcc>("RearRightWheel").requireValue, 2);
        steering.steerRadius = 2;
        EngineHost.Step(0.02f);
        // At radius 2 the angles are exactly 45 in size, with their signs reversed from radius 5.
        Assert.Equal(-45, Get<EngineAcc>("FrontRightWheel").requireValue);
        Assert.Equal(45, Get<EngineAcc>("RearRightWheel").requireValue);
    }
}
