// The engine's part: the scenes, built in code as the engine would load them from its scene files
// (objects, their field values and the UI callbacks). 0: main menu, 1: rover on a 13 x 13 tile grid,
// 2: the same with the maze generator.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Builds every scene in code from plain GameObjects. Register gives SceneManager a builder per
/// scene index, and the builder runs when that scene loads. Small helpers create each object under
/// a parent at a local position, with its components, name, tag, listener or options. BuildRover
/// makes the ground grid, the rover body with its steering wheels, tires, arm, mast and cameras,
/// then the UI panels. It then wires all of these together by assigning component fields and adding
/// listeners, so each object has to exist before anything that references it. The withMaze flag
/// only adds the maze's save component and its two console buttons; the maze object and generator
/// are built in both rover scenes.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Read only when a rover scene is built, so a new value takes effect on the next load of scene
    /// 1 or 2, not on a server that already exists.
    /// </summary>
    public static int UdpPort = 8051;

    /// <summary>
    /// Must run before any of these indices is loaded, since the builders are only reachable
    /// through these registrations; scenes 1 and 2 share one builder and differ only in the flag.
    /// </summary>
    public static void Register()
    {
        SceneManager.AddScene(0, "MainMenu", BuildMenu);
        SceneManager.AddScene(1, "Rover", () => BuildRover(false));
        SceneManager.AddScene(2, "Maze", () => BuildRover(true));
    }

    /// <summary>
    /// SetParent with worldPositionStays false keeps the object's local frame, so the position set
    /// next is relative to the parent; with a null parent the object sits at the root, where local
    /// and world coordinates coincide. Omitted types give a plain object with only its transform.
    /// </summary>
    static GameObject Obj(string name, Transform parent, Vector3 position = default, params Type[] types)
    {
        GameObject go = new GameObject(name, types);
        go.transform.SetParent(parent, false);
        go.transform.localPosition = position;
        return go;
    }

    /// <summary>
    /// RectTransform is listed before T, so the UI component is added to an object that already has
    /// a rect transform; the caller gets back only the T component.
    /// </summary>
    static T Ui<T>(string name, Transform parent) where T : Component
    {
        return Obj(name, parent, default, typeof(RectTransform), typeof(T)).GetComponent<T>();
    }

    /// <summary>
    /// The object's name is what Program matches for 'click NAME' and for GameObject.Find("Run"),
    /// so button names must stay unique among the active controls; Program's search takes the first
    /// match.
    /// </summary>
    static Button Button(string name, Transform parent, UnityAction click)
    {
        Button button = Ui<Button>(name, parent);
        button.onClick.AddListener(click);
        return button;
    }

    /// <summary>
    /// The slider's float is dropped; the callback receives no value and must read the slider
    /// itself.
    /// </summary>
    static Slider Slider(string name, Transform parent, UnityAction change)
    {
        Slider slider = Ui<Slider>(name, parent);
        slider.onValueChanged.AddListener(_ => change());
        return slider;
    }

    /// <summary>
    /// Options keep the order of the array, so option index i is options[i]; Program's 'set NAME
    /// VALUE' sets that index, and assigning value raises the change callback wired here.
    /// </summary>
    static TMP_Dropdown Dropdown(string name, Transform parent, string[] options, UnityAction change)
    {
        TMP_Dropdown dropdown = Ui<TMP_Dropdown>(name, parent);
        dropdown.options = options.Select(o => new TMP_Dropdown.OptionData(o)).ToList();
        dropdown.onValueChanged.AddListener(_ => change());
        return dropdown;
    }

    /// <summary>
    /// Creates a TextMeshProUGUI but hands it back as TMP_Text; an empty string gives a label with
    /// no text yet.
    /// </summary>
    static TMP_Text Text(string name, Transform parent, string text)
    {
        TMP_Text label = Ui<TextMeshProUGUI>(name, parent);
        label.text = text;
        return label;
    }

    /// <summary>
    /// The size is the full box extent in local units, centred on the object; a 4 x 4 x 4 box at y
    /// = 0 spans y = -2 to 2.
    /// </summary>
    static BoxCollider Box(string name, Transform parent, Vector3 position, Vector3 size, string tag)
    {
        BoxCollider box = Obj(name, parent, position, typeof(BoxCollider)).GetComponent<BoxCollider>();
        box.size = size;
        box.tag = tag;
        return box;
    }

    /// <summary>
    /// One object may carry several sensors (the body gets four), and each gets its own name here.
    /// </summary>
    static T Sensor<T>(GameObject go, string name) where T : BaseSensor
    {
        T sensor = go.AddComponent<T>();
        sensor.name = name;
        return sensor;
    }

    // A joint driven by EngineAcc; its axis, limits, acceleration and top speed come from the joints file.
    static EngineAcc Joint(string name, Transform parent, Vector3 position)
    {
        // No extra component types, so the joint's object has only a transform. It sits at the
        // given local position, and every joint built this way, arm and mast included, is set to
        // rotation.
        EngineAcc joint = Obj(name, parent, position).AddComponent<EngineAcc>();
        joint.name = name;
        joint.moveType = MoveType.rotation;
        return joint;
    }

    /// <summary>
    /// Inserts a fixed rotation between a parent and a joint placed at its origin, so the joint's
    /// local axes are those of the frame; (-90, 0, 0) turns them a quarter turn about x.
    /// </summary>
    static Transform Frame(string name, Transform parent, Vector3 position, Vector3 euler)
    {
        Transform frame = Obj(name, parent, position).transform;
        frame.localRotation = Quaternion.Euler(euler);
        return frame;
    }

    /// <summary>
    /// The menu has the same shape as the rover scene: one EventSystem object, whose appearance
    /// Program uses to notice a newly built scene, and a component on the canvas that owns the
    /// panels.
    /// </summary>
    static void BuildMenu()
    {
        Transform canvas = Obj("Canvas", null, default, typeof(RectTransform)).transform;
        Obj("EventSystem", null, default, typeof(EventSystem));
        MainMenu menu = canvas.gameObject.AddComponent<MainMenu>();
        Ui<CanvasGroup>("MenuBackgroundImage", canvas);
        // The panel fields are set before any button is made, because the buttons are parented to
        // these panels' transforms.
        menu.MainMenuPanel = Obj("MainMenuPanel", canvas, default, typeof(RectTransform));
        menu.StartMenuPanel = Obj("StartMenuPanel", canvas, default, typeof(RectTransform));
        // While this panel is inactive, its Rover, Maze and Back buttons are not among the active
        // objects Program searches, so 'click Rover' fails until the panel is shown.
        menu.StartMenuPanel.SetActive(false);
        Button("Start", menu.MainMenuPanel.transform, menu.StartButton);
        Button("Quit", menu.MainMenuPanel.transform, menu.QuitApp);
        // The indices passed here must match those given to SceneManager.AddScene in Register.
        Button("Rover", menu.StartMenuPanel.transform, () => menu.StartScene(1));
        Button("Maze", menu.StartMenuPanel.transform, () => menu.StartScene(2));
        Button("Back", menu.StartMenuPanel.transform, menu.BackButton);
    }

    /// <summary>
    /// The build order matters: body, wheels and tires come first, because the steering, settings,
    /// camera and console components all take references to them.
    /// </summary>
    static void BuildRover(bool withMaze)
    {
        // Ground: 4-unit blocks whose tops lie at y = 2; the grid's edges are copies of the same block.
        BoxCollider block = Box("Block", null, Vector3.zero, new Vector3(4, 4, 4), "Ground");
        // The block itself is not in the grid: it is handed to GridManager as its Cube template,
        // while the 169 tiles below are separate boxes.
        EngineHost.MakePrefab(block.gameObject);
        GameObject spawn = Obj("Spawn", null);
        // Tile n l is centred at x = 4n, z = 4l, so centres run from 0 to 48 on both axes; for
        // example, Tile 12 3 sits at (48, 0, 12).
        for (int n = 0; n < 13; n++)
            for (int l = 0; l < 13; l++)
                Box("Tile " + n + " " + l, spawn.transform, new Vector3(4 * n, 0, 4 * l), new Vector3(4, 4, 4), "Ground");
        // The 13 x 13 here must agree with the loop bounds above and with the maze size set
        // further down.
        GridManager grid = spawn.AddComponent<GridManager>();
        grid.Cube = block.gameObject;
        grid.width = grid.height = 13;
        // SetSpawn is added now and given its body, console text and dropdowns in the spawn
        // section, once those exist.
        SetSpawn setSpawn = spawn.AddComponent<SetSpawn>();
        // The weather sensors sit on their own root object, not on the rover, so they do not move
        // with it.
        GameObject weather = Obj("Weather", null);
        Sensor<Thermometer>(weather, "Thermometer");
        Sensor<Humiditymeter>(weather, "Humiditymeter");
        Sensor<WindSpeed>(weather, "WindSpeed");

        // The rover's body stands on tile 0 12, the cell the maze keeps free.
        GameObject rover = Obj("Perseverance", null);
        // The controller goes on the rover root; its program field, console text and part
        // references are filled in by the console section.
        EngineController engine = rover.AddComponent<EngineController>();
        // The collider's centre is at y = 2.2 + 0.3 = 2.5 with a half height of 0.3, so the body's
        // underside starts at y = 2.2, 0.2 above the tile tops at y = 2; x = 0, z = 48 is tile 0
        // 12.
        GameObject body = Obj("Body", rover.transform, new Vector3(0, 2.2f, 48), typeof(Rigidbody), typeof(BoxCollider));
        body.GetComponent<BoxCollider>().center = new Vector3(0, 0.3f, 0);
        body.GetComponent<BoxCollider>().size = new Vector3(2.4f, 0.6f, 3.2f);
        ReaderController reader = body.AddComponent<ReaderController>();
        // The joints file is looked up in the application's base directory, not the working
        // directory.
        reader.path = Path.Combine(AppContext.BaseDirectory, "Joints.txt");
        reader.active = true;
        BasicMovement movement = body.AddComponent<BasicMovement>();
        Sensor<Compass>(body, "Compass");
        Sensor<GPSSensor>(body, "GPS");
        Sensor<Gyroscope>(body, "Gyroscope");
        Sensor<SpeedSensorBody>(body, "Velocity");
        // The body is collision index 0, and the six tires take 1 to 6 in tireNames order.
        body.AddComponent<CollisionDetect>().index = 0;

        // Corner wheels steer about y; tires hang under them, the middle ones under the body.
        string[] wheelNames = { "FrontRight", "FrontLeft", "RearRight", "RearLeft" };
        // Right wheels are at +x and front wheels at +z; the rear pair sits at z = -1.057, closer
        // to the centre than the front pair at 1.2.
        Vector3[] wheelPositions = { new Vector3(1.06f, -0.5f, 1.2f), new Vector3(-1.06f, -0.5f, 1.2f), new Vector3(1.06f, -0.5f, -1.057f), new Vector3(-1.06f, -0.5f, -1.057f) };
        EngineAcc[] wheels = new EngineAcc[4];
        for (int i = 0; i < 4; i++)
        {
            // The names come out as, for example, FrontRightWheel with its sensor
            // FrontRightWheelPos.
            wheels[i] = Joint(wheelNames[i] + "Wheel", body.transform, wheelPositions[i]);
            Sensor<PositionSensor>(wheels[i].gameObject, wheelNames[i] + "WheelPos");
        }
        string[] tireNames = { "FrontRightTire", "FrontLeftTire", "MiddleRightTire", "MiddleLeftTire", "RearRightTire", "RearLeftTire" };
        // Front and rear tires are children of the steering wheels so they turn with them; the
        // middle pair has no wheel and hangs from the body.
        Transform[] tireParents = { wheels[0].transform, wheels[1].transform, body.transform, body.transform, wheels[2].transform, wheels[3].transform };
        EngineTires[] tires = new EngineTires[6];
        for (int i = 0; i < 6; i++)
        {
            // Only the middle tires need an offset: i = 2 (right) goes to x = 1.185 and i = 3
            // (left) to -1.185. The others sit at their wheel's origin, which already holds the
            // corner position.
            Vector3 position = tireParents[i] == body.transform ? new Vector3(i == 2 ? 1.185f : -1.185f, -0.5f, 0) : Vector3.zero;
            // The 0.4 thin side lies along x, the axle direction that axis is set to below.
            GameObject tire = Box(tireNames[i], tireParents[i], position, new Vector3(0.4f, 0.6f, 0.6f), "Tire").gameObject;
            tire.AddComponent<Rigidbody>();
            tire.AddComponent<HingeJoint>();
            tires[i] = tire.AddComponent<EngineTires>();
            tires[i].name = tireNames[i];
            tires[i].moveType = MoveType.rotation;
            // Every tire spins about its local x, with travel limits of -100 to 100.
            tires[i].axis = Vector3.right;
            tires[i].minimum = -100;
            tires[i].maximum = 100;
            Sensor<SpeedSensor>(tire, tireNames[i] + "Vel");
            tire.AddComponent<CollisionDetect>().index = i + 1;
        }
        // The in-place turn steers Wheels[2] to -44.9 degrees, the rear-left wheel's angle.
        movement.Wheels = new EngineBase[] { wheels[0], wheels[1], wheels[3], wheels[2] };
        movement.Tires = tires;
        // The movement component gets the same EngineController that the console and the UDP
        // processor use.
        movement.finder = engine;
        SteeringController steering = body.AddComponent<SteeringController>();
        steering.automaticSteer = false;
        // The four wheels and six tires are assigned one field each, in the order of the built
        // arrays.
        steering.frontRightWheel = wheels[0].gameObject;
        steering.frontLeftWheel = wheels[1].gameObject;
        steering.rearRightWheel = wheels[2].gameObject;
        steering.rearLeftWheel = wheels[3].gameObject;
        steering.frontRightTire = tires[0].gameObject;
        steering.frontLeftTire = tires[1].gameObject;
        steering.middleRightTire = tires[2].gameObject;
        steering.middleLeftTire = tires[3].gameObject;
        steering.rearRightTire = tires[4].gameObject;
        steering.rearLeftTire = tires[5].gameObject;

        // Arm: azimuth about the vertical, then shoulder and elbow bending in the arm's vertical
        // plane (the frames turn those joints' y axes across it), links of 1 and 0.8, wrist, turret.
        GameObject arm = Obj("Arm", body.transform, new Vector3(0, 0.3f, 1.8f));
        // Every real arm joint hangs under this origin, and the arm and turret controllers take it
        // as the real arm's reference.
        Transform armOrigin = Obj("ArmOrigin", arm.transform).transform;
        // The 180 degree frame flips the azimuth joint's axes; the -90 frame then turns the
        // elevation joint's axes, as the section comment notes.
        EngineAcc azimuth = Joint("ShoulderAzimuth", Frame("AzimuthFrame", armOrigin, Vector3.zero, new Vector3(180, 0, 0)), Vector3.zero);
        EngineAcc elevation = Joint("ShoulderElevation", Frame("ElevationFrame", azimuth.transform, Vector3.zero, new Vector3(-90, 0, 0)), Vector3.zero);
        // The elbow sits 1 along the elevation joint's x and the wrist 0.8 along the elbow's x,
        // which are the two link lengths; the turret shares the wrist's origin.
        EngineAcc elbow = Joint("Elbow", elevation.transform, new Vector3(1, 0, 0));
        EngineAcc wrist = Joint("Wrist", elbow.transform, new Vector3(0.8f, 0, 0));
        EngineAcc turret = Joint("Turret", wrist.transform, Vector3.zero);
        // Both end sensors and the position sensor are on the elbow, the only arm joint with
        // sensors, which matches the Elbow title on the end sensors panel.
        Sensor<EndSensor>(elbow.gameObject, "ElbowMin").endSensorDirection = EndSensor.EndSensorDirection.minimum;
        Sensor<EndSensor>(elbow.gameObject, "ElbowMax").endSensorDirection = EndSensor.EndSensorDirection.maximum;
        Sensor<PositionSensor>(elbow.gameObject, "ElbowPos");
        // Both targets are children of the arm, so they move with the rover; they are the points
        // the arm and turret controllers are given to follow.
        Transform armTarget = Obj("ArmTarget", arm.transform).transform;
        Transform watsonTarget = Obj("WatsonTarget", arm.transform).transform;

        // The virtual arm solves the IK in world axes, away from the scene.
        GameObject virtualArm = Obj("VirtualArm", null, new Vector3(0, -50, 0));
        // The virtual chain repeats the real link offsets of 1 and 0.8, but it has no 180 degree
        // azimuth frame, and its elevation frame turns +90 rather than -90.
        Transform armOriginVirtual = Obj("ArmOriginVirtual", virtualArm.transform).transform;
        Transform azimuthVirtual = Obj("ShoulderAzimuthVirtual", armOriginVirtual).transform;
        Transform elevationVirtual = Obj("ShoulderElevationVirtual", Frame("ElevationFrameVirtual", azimuthVirtual, Vector3.zero, new Vector3(90, 0, 0))).transform;
        Transform elbowVirtual = Obj("ElbowVirtual", elevationVirtual, new Vector3(1, 0, 0)).transform;
        Transform wristVirtual = Obj("WristVirtual", elbowVirtual, new Vector3(0.8f, 0, 0)).transform;
        Transform turretVirtual = Obj("TurretVirtual", wristVirtual).transform;
        // The arm controller holds both origins, real and virtual, plus the virtual joints it
        // reads; its targetInPlane object is created here.
        RobotArmController armController = virtualArm.AddComponent<RobotArmController>();
        armController.target = armTarget;
        armController.targetInPlane = Obj("TargetInPlane", virtualArm.transform).transform;
        armController.armOriginReal = armOrigin;
        armController.armOriginVirtual = armOriginVirtual;
        armController.shoulderAzimuthVirtual = azimuthVirtual;
        armController.shoulderElevationVirtual = elevationVirtual;
        armController.elbowVirtual = elbowVirtual;
        // The IK's target is the same transform as armController.targetInPlane, so both components
        // share one object; its chain runs from the virtual elevation joint through the elbow to
        // the wrist.
        ThreePointIK ik = virtualArm.AddComponent<ThreePointIK>();
        ik.shoulder = elevationVirtual;
        ik.elbow = elbowVirtual;
        ik.end = wristVirtual;
        ik.target = armController.targetInPlane;
        // The turret controller reuses the arm target, both arm origins and the arm controller,
        // and also holds the real wrist and the body.
        TurretController turretController = virtualArm.AddComponent<TurretController>();
        turretController.target = watsonTarget;
        turretController.targetInPlane = Obj("WatsonTargetInPlane", virtualArm.transform).transform;
        turretController.targetArm = armTarget;
        turretController.VirtualTurretOrigin = turretVirtual;
        turretController.VirtualWristOrigin = wristVirtual;
        turretController.BodyOrigin = body.transform;
        turretController.armOriginVirtual = armOriginVirtual;
        turretController.armOriginReal = armOrigin;
        turretController.robotArmController = armController;
        turretController.Wrist = wrist.transform;

        // Mast: the base lifts the pole (-90 is upright), the top pans about the pole, the head tilts.
        GameObject mast = Obj("Mast", body.transform, new Vector3(0.8f, 0.6f, 1));
        // The top sits 1.5 along the base's local z and the head at the top's origin, so a base
        // rotation carries the whole pole.
        EngineAcc mastBase = Joint("MastBase", mast.transform, Vector3.zero);
        EngineAcc mastTop = Joint("MastTop", mastBase.transform, new Vector3(0, 0, 1.5f));
        EngineAcc mastHead = Joint("MastHead", mastTop.transform, Vector3.zero);
        Transform mastTarget = Obj("MastTarget", mast.transform).transform;
        // Unlike the virtual arm, the virtual mast is a child of the mast, so it moves with the
        // rover. Its top frame puts VirtualTop 1.5 up its local y, turned -90 about x.
        GameObject virtualMast = Obj("VirtualMast", mast.transform);
        Transform virtualTop = Obj("VirtualTop", Frame("VirtualTopFrame", virtualMast.transform, new Vector3(0, 1.5f, 0), new Vector3(-90, 0, 0))).transform;
        Transform virtualHead = Obj("VirtualHead", virtualTop).transform;
        CamMastController mastController = virtualMast.AddComponent<CamMastController>();
        mastController.Target = mastTarget;
        mastController.VirtualTopOrigin = virtualTop;
        mastController.VirtualHeadOrigin = virtualHead;
        mastController.BodyOrigin = body.transform;

        // Rover cameras, in CameraController.GetCamIndex order, and the two main cameras.
        string[] cameraNames = { "Navcams", "FrontRight", "FrontLeft", "RearRight", "RearLeft", "Watson" };
        // Parents line up with cameraNames by index: Navcams on the mast head, one camera per
        // steering wheel, and Watson on the turret.
        Transform[] cameraParents = { mastHead.transform, wheels[0].transform, wheels[1].transform, wheels[2].transform, wheels[3].transform, turret.transform };
        // Each camera is its own object at its parent's origin, named for example NavcamsCamera.
        Camera[] cameras = cameraNames.Select((n, i) => Obj(n + "Camera", cameraParents[i], default, typeof(Camera)).GetComponent<Camera>()).ToArray();
        // The orbit camera starts at (0, 5, 40), 8 units behind the body's z of 48 and 2.8 above
        // it.
        OrbitCam orbit = Obj("MainCamera", null, new Vector3(0, 5, 40), typeof(Camera), typeof(OrbitCam)).GetComponent<OrbitCam>();
        orbit.target = body.transform;
        TopViewCamera topView = Obj("TopViewCamera", null, default, typeof(Camera), typeof(TopViewCamera)).GetComponent<TopViewCamera>();
        topView.target = body.transform;
        // The top view starts inactive; mainCams below lists orbit first and top view second.
        topView.gameObject.SetActive(false);

        // UI
        Transform canvas = Obj("Canvas", null, default, typeof(RectTransform)).transform;
        // Program compares EventSystem.current from frame to frame to notice a freshly built
        // scene, so each scene builder makes exactly one.
        Obj("EventSystem", null, default, typeof(EventSystem));
        string[] panelNames = { "WheelsPanel", "ArmPanel", "MastPanel", "CamerasPanel", "ConsolePanel", "SensorsPanel" };
        GameObject[] panels = panelNames.Select(n => Obj(n, canvas, default, typeof(RectTransform))).ToArray();
        // A zero x scale hides the panels while keeping them active, so their controls stay
        // reachable through Program's 'click' and 'set'.
        foreach (GameObject panel in panels) panel.transform.localScale = new Vector3(0, 1, 1);
        UIButtons uiButtons = canvas.gameObject.AddComponent<UIButtons>();
        uiButtons.UIPanels = panels;
        // Button names come from the panel names, so WheelsPanel gets WheelsButton, and Buttons[i]
        // lines up with UIPanels[i]. No listener is added to them here.
        uiButtons.Buttons = panelNames.Select(n => Ui<Button>(n.Replace("Panel", "Button"), canvas)).ToArray();
        foreach (Button button in uiButtons.Buttons) button.gameObject.AddComponent<TooltipsTexts>();
        Button("Help", canvas, uiButtons.HelpButton).gameObject.AddComponent<TooltipsTexts>();
        ToolTip toolTip = Obj("Tooltip", canvas, default, typeof(RectTransform)).AddComponent<ToolTip>();
        Obj("Background", toolTip.transform, default, typeof(RectTransform));
        Text("Text", toolTip.transform, "");
        // Reflection sets the tooltip's non-public canvasRectTransform field; if that field is
        // renamed, GetField returns null and this line throws, aborting the scene build.
        typeof(ToolTip).GetField("canvasRectTransform", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(toolTip, canvas);

        // Wheels panel: settings with their sliders, the turning radius, save and load.
        Transform wheelsPanel = panels[0].transform;
        // This object is also SaveSystem's UIPanel, the engine's UI and the host of the block
        // collapser, so all of them refer to the same settings object.
        UISettings settings = Obj("UISettings", wheelsPanel, default, typeof(RectTransform)).AddComponent<UISettings>();
        settings.Tire = tires;
        settings.Wheel = wheels;
        // The arm order fixes the slider indices used below: 0 to 2 go to the arm apply component
        // and 3 and 4 to the turret's.
        settings.Arm = new EngineBase[] { azimuth, elevation, elbow, wrist, turret };
        settings.Mast = new EngineBase[] { mastBase, mastTop, mastHead };
        settings.Body = body;
        // The Select index i is captured per slider, so slider i calls TireValueChange(i); names
        // come out as, for example, FrontRightTireSlider or ShoulderAzimuthSlider.
        settings.TireSlider = tireNames.Select((n, i) => Slider(n + "Slider", wheelsPanel, () => settings.TireValueChange(i))).ToArray();
        settings.WheelSlider = wheelNames.Select((n, i) => Slider(n + "WheelSlider", wheelsPanel, () => settings.WheelRotationChange(i))).ToArray();
        settings.ArmSlider = settings.Arm.Select((e, i) => Slider(e.name + "Slider", panels[1].transform, () => settings.RoboticArmChange(i))).ToArray();
        settings.MastSlider = settings.Mast.Select((e, i) => Slider(e.name + "Slider", panels[2].transform, () => settings.MastChange(i))).ToArray();
        // The slider each joint gets matches its index in the arrays, whose lengths agree by
        // construction: 6 tires, 4 wheels, 5 arm joints and 3 mast joints.
        foreach (var (joints, sliders) in new[] { (settings.Tire, settings.TireSlider), (settings.Wheel, settings.WheelSlider), (settings.Arm, settings.ArmSlider), (settings.Mast, settings.MastSlider) })
            for (int i = 0; i < joints.Length; i++)
                joints[i].slider = sliders[i];
        settings.roverSpeed = Ui<InputField>("RoverSpeed", wheelsPanel);
        settings.steerRadius = Ui<InputField>("SteerRadius", wheelsPanel);
        Button("ApplyRadius", wheelsPanel, settings.AutomaticWheel);
        // These two fields belong to the movement component, though they sit on the wheels panel
        // next to the settings inputs.
        movement.angle = Ui<InputField>("RotateAngle", wheelsPanel);
        movement.maxDistanceText = Ui<InputField>("MoveDistance", wheelsPanel);
        Button("Rotate", wheelsPanel, movement.StartRotateRover);
        Button("MoveTile", wheelsPanel, movement.StartMovingRover);
        Button("MoveMeters", wheelsPanel, movement.StartMovingRoverDistance);
        Button("ResetWheels", wheelsPanel, settings.ResetWheels);
        Button("ResetArm", panels[1].transform, settings.ResetArm);
        Button("ResetMast", panels[2].transform, settings.ResetMast);
        // Save goes through settings.SaveData but load through saveSystem.LoadData, the component
        // that sits on the same object.
        SaveSystem saveSystem = settings.gameObject.AddComponent<SaveSystem>();
        saveSystem.UIPanel = settings.gameObject;
        Button("SaveSettings", wheelsPanel, settings.SaveData);
        Button("LoadSettings", wheelsPanel, saveSystem.LoadData);

        // Collapsible blocks of the wheels panel.
        UIPanelsMovement blocks = settings.gameObject.AddComponent<UIPanelsMovement>();
        string[] blockNames = { "SteeringBlock", "TiresBlock", "RadiusBlock" };
        // Parents[i] and Panels[i] line up: each block gets one Content child, which is what its
        // collapse button toggles.
        blocks.Parents = blockNames.Select(n => Obj(n, wheelsPanel, default, typeof(RectTransform)).GetComponent<RectTransform>()).ToArray();
        blocks.Panels = blocks.Parents.Select(p => Obj("Content", p, default, typeof(RectTransform)).GetComponent<RectTransform>()).ToArray();
        for (int i = 0; i < blockNames.Length; i++)
        {
            // content and icon are declared inside the loop, so each SteeringCollapse,
            // TiresCollapse or RadiusCollapse closure keeps its own block.
            GameObject content = blocks.Panels[i].gameObject;
            RectTransform icon = Obj("Icon", blocks.Parents[i], default, typeof(RectTransform)).GetComponent<RectTransform>();
            Button(blockNames[i].Replace("Block", "Collapse"), blocks.Parents[i], () => { blocks.RunButton(content); blocks.RotateIcon(icon); });
        }

        // Arm panel: arm and Watson coordinates.
        Transform armPanel = panels[1].transform;
        // The arm apply component drives the same first three arm sliders that the settings own,
        // so the typed coordinates and the sliders act on the same controls.
        RobotArmApplyValues armValues = arm.AddComponent<RobotArmApplyValues>();
        armValues.target = armTarget;
        armValues.armOrigin = armOrigin;
        armValues.shoulderAzimuth = azimuth.gameObject;
        armValues.shoulderElevation = elevation.gameObject;
        armValues.elbow = elbow.gameObject;
        armValues.azimuthSlider = settings.ArmSlider[0];
        armValues.elevationSlider = settings.ArmSlider[1];
        armValues.elbowSlider = settings.ArmSlider[2];
        armValues.xInput = Ui<InputField>("ArmX", armPanel);
        armValues.yInput = Ui<InputField>("ArmY", armPanel);
        armValues.zInput = Ui<InputField>("ArmZ", armPanel);
        armValues.alphaInput = Ui<InputField>("ArmAlpha", armPanel);
        armValues.betaInput = Ui<InputField>("ArmBeta", armPanel);
        armValues.radiusInput = Ui<InputField>("ArmRadius", armPanel);
        armValues.armController = armController;
        Button("ApplyArm", armPanel, armValues.ApplyArmValues);
        Button("ApplyArmSpherical", armPanel, armValues.ApplyArmValuesSpherical);
        TurretApplyValues turretValues = arm.AddComponent<TurretApplyValues>();
        turretValues.Wrist = settings.ArmSlider[3];
        turretValues.Turret = settings.ArmSlider[4];
        turretValues.VirtualArm = virtualArm;
        turretValues.VirtualTurret = turretVirtual;
        turretValues.VirtualWrist = wristVirtual;
        turretValues.OriginalWrist = wrist.transform;
        turretValues.Target = watsonTarget;
        // Inputs keep the array order, for example WatsonX, WatsonY and WatsonZ, then WatsonAlpha
        // and WatsonBeta.
        turretValues.InputCoordinates = new[] { "X", "Y", "Z" }.Select(a => Ui<InputField>("Watson" + a, armPanel)).ToArray();
        turretValues.InputSphericalCoordinates = new[] { "Alpha", "Beta" }.Select(a => Ui<InputField>("Watson" + a, armPanel)).ToArray();
        Button("ApplyWatson", armPanel, turretValues.MoveTarget);
        Button("ApplyWatsonSpherical", armPanel, turretValues.MoveTargetSpherical);

        // Mast panel.
        Transform mastPanel = panels[2].transform;
        // The mast apply component holds the three mast sliders (0 base, 1 top, 2 head), the real
        // and virtual mast joints and the mast target.
        CamMastApplyValues mastValues = mast.AddComponent<CamMastApplyValues>();
        mastValues.MastBaseSlider = settings.MastSlider[0];
        mastValues.Top = settings.MastSlider[1];
        mastValues.Head = settings.MastSlider[2];
        mastValues.VirtualMast = virtualMast;
        mastValues.VirtualTop = virtualTop;
        mastValues.VirtualHead = virtualHead;
        mastValues.RealBase = mastBase;
        mastValues.RealTop = mastTop;
        mastValues.RealHead = mastHead;
        mastValues.Target = mastTarget;
        // The names are MastX, MastY, MastZ, MastAlpha and MastBeta, which 'set' addresses
        // directly.
        mastValues.InputCoordinates = new[] { "X", "Y", "Z" }.Select(a => Ui<InputField>("Mast" + a, mastPanel)).ToArray();
        mastValues.InputSphericalCoordinates = new[] { "Alpha", "Beta" }.Select(a => Ui<InputField>("Mast" + a, mastPanel)).ToArray();
        Button("MastOpen", mastPanel, mastValues.MastOpen);
        Button("MastClose", mastPanel, mastValues.MastClose);
        Button("ApplyMast", mastPanel, mastValues.MoveTarget);
        Button("ApplyMastSpherical", mastPanel, mastValues.MoveTargetSpherical);

        // Cameras panel: the rover camera view, its dropdown, the main camera and its sliders.
        Transform camerasPanel = panels[3].transform;
        // One 640 x 480 render texture with a 24-bit depth buffer is made per camera, so
        // textures[i] matches cameras[i].
        CameraController cameraController = Obj("CameraView", camerasPanel, default, typeof(RectTransform), typeof(RawImage)).AddComponent<CameraController>();
        cameraController.cameras = cameras;
        cameraController.textures = cameras.Select(c => new RenderTexture(640, 480, 24)).ToArray();
        cameraController.mainCams = new[] { orbit.GetComponent<Camera>(), topView.GetComponent<Camera>() };
        // One dropdown fills both fields, and option i is cameraNames[i]; 'set CameraDropdown 5'
        // picks the Watson view.
        cameraController.dropdown = cameraController.CamDropdown = Dropdown("CameraDropdown", camerasPanel, cameraNames, cameraController.ChangeTexture);
        // Option 0 is Orbit and 1 is TopView, the same order as mainCams.
        cameraController.mainDropdown = Dropdown("MainCameraDropdown", camerasPanel, new[] { "Orbit", "TopView" }, cameraController.ChangeMainCamera);
        string[] camSliderNames = { "Distance", "XSpeed", "YSpeed", "WheelSpeed" };
        // The Distance slider gets two listeners: SliderChange(0) here, then the connection's
        // OnSliderChange below, called in that order.
        orbit.camSliders = camSliderNames.Select((n, i) => Slider(n + "Slider", camerasPanel, () => orbit.SliderChange(i))).ToArray();
        SliderConnection connection = orbit.camSliders[0].gameObject.AddComponent<SliderConnection>();
        connection.slider = orbit.camSliders[0];
        connection.inputField = Ui<InputField>("DistanceField", camerasPanel);
        orbit.camSliders[0].onValueChanged.AddListener(_ => connection.OnSliderChange());
        connection.inputField.onValueChanged.AddListener(_ => connection.OnFieldChange());

        // Console panel.
        Transform consolePanel = panels[4].transform;
        // Program reads engine.consoleText every frame and prints whatever it has gained, so this
        // label is the source of the standard output.
        ScrollRect scroll = Ui<ScrollRect>("ConsoleScrollView", consolePanel);
        TMP_Text consoleText = Text("ConsoleText", scroll.transform, "");
        engine.program = Ui<TMP_InputField>("Program", consolePanel);
        engine.consoleText = consoleText;
        engine.scrollView = scroll.gameObject;
        engine.UI = settings.gameObject;
        engine.Body = body;
        engine.Arm = arm;
        engine.Mast = mast;
        engine.Spawn = spawn;
        engine.Camera = cameraController.gameObject;
        engine.CamDropdown = cameraController.CamDropdown;
        // Program sets engine.program and then looks this button up as GameObject.Find("Run"), so
        // both the name and the listener must stay.
        Button("Run", consolePanel, engine.Run);
        // The console controller shares the engine's text label and program field rather than
        // having its own.
        ConsoleController consoleController = consolePanel.gameObject.AddComponent<ConsoleController>();
        consoleController.consoleText = consoleText;
        consoleController.program = engine.program;
        consoleController.perseverance = rover;
        Button("ClearConsole", consolePanel, consoleController.ClearConsole);
        Button("SaveConsole", consolePanel, consoleController.SaveConsole);
        Button("LoadConsole", consolePanel, consoleController.LoadConsole);

        // Spawn and time controls.
        setSpawn.Body = body;
        setSpawn.consoleText = consoleText;
        // Letters run A to M ('A' + 12) and numbers 1 to 13, one per grid row and column. Their
        // change callbacks are empty, so choosing an option does nothing by itself.
        setSpawn.alphDropDown = Dropdown("LetterDropdown", consolePanel, Enumerable.Range(0, 13).Select(i => ((char)('A' + i)).ToString()).ToArray(), () => { });
        setSpawn.numDropDown = Dropdown("NumberDropdown", consolePanel, Enumerable.Range(1, 13).Select(i => i.ToString()).ToArray(), () => { });
        Button("SpawnRover", consolePanel, setSpawn.ButtonSpawn);
        // The time controls are given the save system; Pause, Play and NormalSpeed pass the codes
        // 1, 2 and 3 to one method.
        TimeControll time = consolePanel.gameObject.AddComponent<TimeControll>();
        time.saveSystem = saveSystem;
        time.slider = Slider("TimeSlider", consolePanel, time.SliderChange);
        Button("Pause", consolePanel, () => time.TimeController(1));
        Button("Play", consolePanel, () => time.TimeController(2));
        Button("NormalSpeed", consolePanel, () => time.TimeController(3));
        Button("Stop", consolePanel, time.StopButton);

        // Sensors panel: one panel of each kind, chosen by a dropdown.
        Transform sensorsPanel = panels[5].transform;
        // The dropdown options further down are these objects' names, in this array order.
        GameObject[] sensorPanels = new[] { "EndSensors", "GPSSensor", "GyroSensor", "OtherSensors", "VelocitySensor" }.Select(n => Obj(n, sensorsPanel, default, typeof(RectTransform))).ToArray();
        EndSensorControlls end = sensorPanels[0].AddComponent<EndSensorControlls>();
        end.title = Text("Title", sensorPanels[0].transform, "Elbow");
        end.inputField = Ui<TMP_InputField>("Position", sensorPanels[0].transform);
        end.toggleMin = Ui<Toggle>("Min", sensorPanels[0].transform);
        end.toggleMax = Ui<Toggle>("Max", sensorPanels[0].transform);
        GPSSensorControlls gps = sensorPanels[1].AddComponent<GPSSensorControlls>();
        gps.title = Text("Title", sensorPanels[1].transform, "GPS");
        gps.inputFieldX = Ui<TMP_InputField>("GPSX", sensorPanels[1].transform);
        gps.inputFieldY = Ui<TMP_InputField>("GPSY", sensorPanels[1].transform);
        gps.inputFieldZ = Ui<TMP_InputField>("GPSZ", sensorPanels[1].transform);
        GyroSensorControlls gyro = sensorPanels[2].AddComponent<GyroSensorControlls>();
        gyro.title = Text("Title", sensorPanels[2].transform, "Gyroscope");
        gyro.inputFieldX = Ui<TMP_InputField>("GyroscopeX", sensorPanels[2].transform);
        gyro.inputFieldZ = Ui<TMP_InputField>("GyroscopeZ", sensorPanels[2].transform);
        // Each of the five rows gets its own component, titled with the sensor's name, plus a
        // value field such as CompassValue.
        foreach (string sensorName in new[] { "Velocity", "Compass", "Thermometer", "Humiditymeter", "WindSpeed" })
        {
            Transform row = Obj(sensorName, sensorPanels[3].transform, default, typeof(RectTransform)).transform;
            OtherSensorControlls other = row.gameObject.AddComponent<OtherSensorControlls>();
            other.title = Text("Title", row, sensorName);
            other.inputField = Ui<TMP_InputField>(sensorName + "Value", row);
        }
        VelocitySensorControlls velocity = sensorPanels[4].AddComponent<VelocitySensorControlls>();
        velocity.title = Text("Title", sensorPanels[4].transform, "FrontRightTire");
        velocity.inputField = Ui<TMP_InputField>("TireVelocityValue", sensorPanels[4].transform);
        // Made through Ui rather than the Dropdown helper, so its options and listener are set by
        // hand.
        TMP_Dropdown sensorDropdown = Ui<TMP_Dropdown>("SensorDropdown", sensorsPanel);
        DropDownOpenPanel openPanel = sensorDropdown.gameObject.AddComponent<DropDownOpenPanel>();
        openPanel.panels = sensorPanels;
        sensorDropdown.options = sensorPanels.Select(p => new TMP_Dropdown.OptionData(p.name)).ToList();
        sensorDropdown.onValueChanged.AddListener(_ => openPanel.OnDropChange());

        // Maze: 4-unit walls on the grid at y = 4; it keeps its own walls. Scene 1 has an empty one.
        GameObject maze = Obj("Maze", null, new Vector3(0, 4, 0));
        // With walls centred at y = 4 and 4 tall, they span y = 2 to 6, standing on the tile tops.
        MazeGenerator generator = maze.AddComponent<MazeGenerator>();
        generator.mazeWidth = generator.mazeHeight = 13;
        generator.blockWidth = generator.blockHeight = 4;
        generator.SpawnChance = 0.3f;
        // The wall template is a box like the ground block but untagged, and it is made a prefab
        // like the block.
        generator.wallPrefab = Box("Wall", null, Vector3.zero, new Vector3(4, 4, 4), "Untagged").gameObject;
        EngineHost.MakePrefab(generator.wallPrefab);
        // The maze is its own Labyrinth, and settings keep it too; in scene 1 no button calls
        // GenerateMaze, so it stays empty.
        generator.Labyrinth = maze;
        settings.Maze = maze;
        if (withMaze)
        {
            SaveMaze saveMaze = maze.AddComponent<SaveMaze>();
            saveMaze.Maze = maze;
            Button("GenerateMaze", consolePanel, generator.GenerateMaze);
            Button("SaveMaze", consolePanel, saveMaze.SaveMazeToTXT);
        }

        // UDP command server, on port 8051 unless told otherwise.
        GameObject server = Obj("Server", null);
        // The processor receives the engine and camera controllers, the same instances the UI
        // drives.
        ExempleServerProcessor processor = server.AddComponent<ExempleServerProcessor>();
        UDPServer udp = server.AddComponent<UDPServer>();
        // The port is copied here, so changing UdpPort afterwards does not affect this server.
        udp.port = UdpPort;
        processor.uDPServer = udp;
        processor.engineController = engine;
        processor.cameraController = cameraController;
        Button("ToggleServer", consolePanel, udp.ToggleRun);
    }
}
