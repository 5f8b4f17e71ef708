// One test for each job of the code, through the example's scenes.
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using static Sim;

/// <summary>
/// Every test starts with Load(1), so each one works on a freshly built scene and no state carries
/// over from another test.
/// </summary>
public class JobTests
{
    [Fact]
    public void ConsoleRunsEachLineAndClearsTheField()
    {
        Load(1);
        EngineController console = Get<EngineController>();
        // The blank middle line must give no output. The test expects exactly two console lines:
        // the compass reply and the red error for "blah".
        console.program.text = "sensor compass\n\nblah";
        // The scroll view is moved off zero first, so the check after the run shows that running
        // the program resets it to (0, 0).
        console.scrollView.GetComponent<ScrollRect>().normalizedPosition = new Vector2(0, 0.0005f);
        Click("Run");
        EngineHost.Step(0.02f);
        Assert.Equal(Vector2.zero, console.scrollView.GetComponent<ScrollRect>().normalizedPosition);
        string[] lines = console.consoleText.text.TrimEnd('\n').Split('\n');
        Assert.Equal(2, lines.Length);
        // Each console line starts with an hh:mm:ss time stamp ahead of the reply text.
        Assert.Matches(@"^\d\d:\d\d:\d\d Sensor Compass 0$", lines[0]);
        Assert.EndsWith("<color=#ff0000ff>[ERROR] Unknown command \"blah\"</color>", lines[1]);
        Assert.Equal("", console.program.text);
    }

    /// <summary>
    /// Polls up to 200 times, sleeping 5 ms and stepping the engine 0.02 s each time, so the scene
    /// can act on the datagram. That is about 1 s of waiting and 4 s of simulated time. If nothing
    /// has arrived by then, Receive blocks until the caller's receive timeout.
    /// </summary>
    static byte[] Exchange(UdpClient client, string command)
    {
        client.Send(Encoding.UTF8.GetBytes(command), "127.0.0.1", Port);
        for (int i = 0; i < 200 && client.Available == 0; i++) { Thread.Sleep(5); EngineHost.Step(0.02f); }
        IPEndPoint from = null;
        return client.Receive(ref from);
    }

    [Fact]
    public void UdpCommandsAreProcessedAndAnswered()
    {
        Load(1);
        using UdpClient client = new UdpClient(0);
        // With a 10 s timeout, a missing reply makes Receive throw instead of hanging the test
        // run.
        client.Client.ReceiveTimeout = 10000;
        Assert.Equal("Sensor Compass 0", Encoding.UTF8.GetString(Exchange(client, "sensor compass")));
        Assert.Contains("[UDP] Sensor Compass 0", Get<EngineController>().consoleText.text);

        // The picture reply is one segment. Bytes 6 to 9 read 0,1,0,0, just as the third of three
        // segments reads 0,3,0,2 in RuleTests. The payload from byte 10 on is exactly the bytes of
        // file.png.
        byte[] segment = Exchange(client, "getpicture navcams");
        Assert.Equal(new byte[] { 0, 1, 0, 0 }, segment.Skip(6).Take(4));
        Assert.Equal(File.ReadAllBytes("file.png"), segment.Skip(10));
        Assert.Contains("[UDP] getpicture navcams", Get<EngineController>().consoleText.text);
    }

    [Fact]
    public void ConsoleSavesAndLoadsTextFiles()
    {
        Load(1);
        // Gives the console some content, so the saved file has something to compare.
        Type("sensor compass");
        string saved = TempFile(".txt");
        // The path handed to Answer is where the following click writes. The assertion below reads
        // the console text back from that same path.
        Answer(saved);
        Click("SaveConsole");
        // The file holds the console text verbatim, time stamps and markup included.
        Assert.Equal(Get<EngineController>().consoleText.text, File.ReadAllText(saved));

        string program = TempFile(".txt");
        // Each line of the loaded file runs as a command. Their replies become the last two
        // console lines, in file order.
        File.WriteAllText(program, "sensor thermometer\nmastclose");
        Answer(program);
        Click("LoadConsole");
        string[] lines = Get<EngineController>().consoleText.text.TrimEnd('\n').Split('\n');
        Assert.EndsWith("Sensor Thermometer -60", lines[^2]);
        Assert.EndsWith("MastCam closed", lines[^1]);
    }

    [Fact]
    public void EngineCommandMovesTheJointUnderItsAcceleration()
    {
        Load(1);
        // The command sets the slider and requireValue at once, while value only moves toward them
        // over later steps.
        Assert.Equal("Engine FrontRightWheel 30", Type("engine FrontRightWheel 30"));
        EngineAcc wheel = Get<EngineAcc>("FrontRightWheel");
        Assert.Equal(30, Get<Slider>("FrontRightWheelSlider").value);
        Assert.Equal(30, wheel.requireValue);
        Run(0.5f);
        // After 0.5 s the joint is under way but not there yet, so its value lies strictly between
        // the start and the target.
        Assert.InRange(wheel.value, 1, 29);
        Run(2);
        Assert.Equal(30, wheel.value);
        // After 2 more seconds the joint sits exactly on 30, and its local rotation is 30° about
        // the up axis.
        Assert.True(wheel.transform.localRotation == Quaternion.AngleAxis(30, Vector3.up));
        Click("ResetWheels");
        Assert.Equal(0, Get<Slider>("FrontRightWheelSlider").value);
        Assert.Equal(0, wheel.requireValue);
        // After 0.2 s of travel back toward 0, the new target of 60 must not make the value jump.
        // One step later it is still between 20 and 30.
        Run(0.2f);
        Type("engine FrontRightWheel 60");
        EngineHost.Step(0.02f);
        Assert.InRange(wheel.value, 20, 30);
        Run(3);
        Assert.Equal(60, wheel.value);

        // For a tire, the command value becomes the hinge motor's target velocity divided by 100.
        // Here 50 gives 0.5.
        Type("engine FrontRightTire 50");
        EngineHost.Step(0.02f);
        Assert.Equal(0.5f, Get<HingeJoint>("FrontRightTire").motor.targetVelocity);
    }

    [Fact]
    public void SensorsReportAndPanelsShowLiveValues()
    {
        Load(1);
        Transform body = Find("Body").transform;
        // A yaw of 90° reads back as compass 90.
        body.rotation = Quaternion.Euler(0, 90, 0);
        Assert.Equal("Sensor Compass 90", Type("sensor compass"));
        // The GPS reply gives x, y and z. After load the body stands at (0, 2.2, 48).
        Assert.Equal("Sensor GPS 0 2.2 48", Type("sensor gps"));
        body.rotation = Quaternion.Euler(10, 0, -20);
        // A pitch of 10 and a roll of -20 read back as 10 and 340, so the negative angle comes out
        // wrapped into 0..360.
        Assert.Equal("Sensor Gyroscope 10 340", Type("sensor gyroscope"));
        Assert.Equal("Sensor Velocity 0", Type("sensor velocity"));
        Assert.Equal("Sensor FrontRightTireVel 0", Type("sensor frontrighttirevel"));
        Assert.Equal("Sensor ElbowMax 0", Type("sensor elbowmax"));
        Type("engine FrontLeftWheel -20");
        Run(2);
        Assert.Equal("Sensor FrontLeftWheelPos -20", Type("sensor frontleftwheelpos"));

        // One 60 s step moves the thermometer from its starting -60 to -59.
        EngineHost.Step(60);
        Assert.Equal("Sensor Thermometer -59", Type("sensor thermometer"));
        Assert.Equal("Sensor Humiditymeter 81", Type("sensor humiditymeter"));
        Assert.Equal("Sensor WindSpeed 16", Type("sensor windspeed"));

        // After one step the panels show the new position (8, 4) and the pitch of 10 still set
        // above. The velocity panel reads 0 even though the body was moved by hand.
        body.position = new Vector3(8, 2.2f, 4);
        EngineHost.Step(0.02f);
        Assert.Equal("8", Get<GPSSensorControlls>().inputFieldX.text);
        Assert.Equal("4", Get<GPSSensorControlls>().inputFieldZ.text);
        Assert.Equal("10", Get<GyroSensorControlls>().inputFieldX.text);
        Assert.Equal("-59", Find("Thermometer").GetComponent<OtherSensorControlls>().inputField.text);
        Assert.Equal("0", Get<VelocitySensorControlls>().inputField.text);
    }

    [Fact]
    public void CollisionsListPartsTouchingSomethingButTiresOnGround()
    {
        Load(1);
        // In the loaded pose, nothing is reported: the tires resting on the ground don't count as
        // collisions.
        Run(0.1f);
        Assert.Equal("No collisions", Type("collisions"));
        Find("Body").transform.position = new Vector3(-1.5f, 2.2f, 20);
        Run(0.1f);
        // ProcessCommand's raw reply here ends with a newline, so it is trimmed before the
        // comparison.
        Assert.Equal("Collision Body", Get<EngineController>().ProcessCommand("collisions").TrimEnd('\n'));
        Assert.Equal("Body collide", Type("collisions body"));
        // A part that touches nothing answers "No collisions" to its own query.
        Assert.Equal("No collisions", Type("collisions frontrighttire"));
    }

    [Fact]
    public void TurningRadiusSteersCornerWheelsAndScalesTireSpeeds()
    {
        Load(1);
        // Speed 500 is taken as a share of 1375, so every tire percentage scales from 500 / 1375 ·
        // 100 ≈ 36.36.
        Assert.Equal("Radius 5 Speed 500%", Type("turningradius 5 500"));
        UISettings ui = Get<UISettings>();
        Assert.Equal(16.94, ui.Wheel[0].requireValue, 2);
        Assert.Equal(-15.02, ui.Wheel[2].requireValue, 2);
        Assert.Equal(500f / 1375 * 100, ui.Tire[3].requireValue, 3);
        // Tire 2 runs at 3.815 / 6.185 ≈ 0.617 of the full percentage, about 22.43. That is the
        // ratio of radius 5 minus and plus 1.185.
        Assert.Equal(500f / 1375 * 100 * 3.815 / 6.185, ui.Tire[2].requireValue, 3);
        // The slider mirrors the wheel's target exactly.
        Assert.Equal(ui.Wheel[0].requireValue, ui.WheelSlider[0].value);
    }

    [Fact]
    public void RotateSteersDrivesAndFinishesOnceTheBodyHasTurned()
    {
        Load(1);
        BasicMovement movement = Get<BasicMovement>();
        Assert.Equal("Rotate 30°", Type("rotate 30"));
        Assert.Equal("Not Ready", Type("isready"));
        Run(2);
        // These angles have the same magnitudes as those "turningradius 2 500" gives in RuleTests.
        Assert.Equal(-48.544765f, Get<EngineAcc>("FrontRightWheel").value);
        Assert.Equal(-44.918808f, Get<EngineAcc>("RearLeftWheel").value);
        Assert.Equal(-100, movement.Tires[0].requireValue);
        Run(1);
        // The stub physics applies no forces, so the body never turns by itself. After 3 s the
        // move is still unfinished, and the test turns the body by hand below.
        Assert.False(movement.finished);
        Transform body = Find("Body").transform;
        // The body is set 1° past the 30° goal. When the move finishes, the yaw reads exactly 30,
        // the wheels are back at 0 and every tire slider is 0.
        body.rotation = Quaternion.Euler(0, 31, 0);
        Run(2);
        Assert.Equal("Ready", Type("isready"));
        Assert.Equal(30, body.eulerAngles.y, 3);
        Assert.Equal(0, Get<EngineAcc>("FrontRightWheel").value);
        Assert.All(movement.Tires, t => Assert.Equal(0, t.slider.value));
    }

    [Fact]
    public void MovesDriveTheTiresUntilTheBodyHasTravelled()
    {
        Load(1);
        BasicMovement movement = Get<BasicMovement>();
        Transform body = Find("Body").transform;
        Assert.Equal("Move 1 tile", Type("movetile 1"));
        Assert.All(movement.Tires, t => Assert.Equal(100, t.slider.value));
        // The body is placed past the goal, which lies one tile (4 units) beyond the start z of
        // 48. On finishing, the position becomes exactly (0, 2.2, 52), with x reset to 0.
        body.position = new Vector3(0.3f, 2.2f, 52.5f);
        Run(0.1f);
        Assert.Equal("Ready", Type("isready"));
        Assert.True(body.position == new Vector3(0, 2.2f, 52));

        Assert.Equal("Move -0.5 m", Type("movemeters -0.5"));
        Assert.All(movement.Tires, t => Assert.Equal(-100, t.slider.value));
        // At z 52 the body has not yet moved the 0.5 m backward. Once it is at 50, two units back,
        // the move finishes and the tires stop.
        Run(0.1f);
        Assert.Equal("Not Ready", Type("isready"));
        body.position = new Vector3(0, 2.2f, 50);
        Run(0.1f);
        Assert.Equal("Ready", Type("isready"));
        Assert.All(movement.Tires, t => Assert.Equal(0, t.slider.value));
    }

    [Fact]
    public void CameraDropdownsShowTheChosenCamera()
    {
        Load(1);
        Assert.Equal("Camera FrontLeft is on", Type("startcamera frontleft"));
        CameraController cameras = Get<CameraController>();
        // frontleft selects camera index 2 alone, and the RawImage shows that camera's texture.
        Assert.Equal(new[] { false, false, true, false, false, false }, cameras.cameras.Select(c => c.gameObject.activeSelf));
        Assert.Same(cameras.textures[2], cameras.GetComponent<RawImage>().texture);
        // The dropdown setter fires onValueChanged only on a change, after clamping to the
        // options. So this needs a start value other than 1 and at least two options.
        cameras.mainDropdown.value = 1;
        Assert.False(cameras.mainCams[0].gameObject.activeSelf);
        Assert.True(cameras.mainCams[1].gameObject.activeSelf);
    }

    [Fact]
    public void GetPictureWritesTheActiveCameraAsPng()
    {
        Load(1);
        // The old file is deleted first, so reading it back proves that this command wrote it.
        File.Delete("file.png");
        Assert.Equal("Picture from watson saved", Type("getpicture watson"));
        byte[] png = File.ReadAllBytes("file.png");
        // These four bytes are the start of the PNG signature. The width and height are big-endian
        // at bytes 16–19 and 20–23; reading their low two bytes gives 640 × 480.
        Assert.Equal(new byte[] { 137, 80, 78, 71 }, png.Take(4));
        Assert.Equal(640, (png[18] << 8) | png[19]);
        Assert.Equal(480, (png[22] << 8) | png[23]);
    }

    [Fact]
    public void TeleportPutsTheRoverOnAFreeTile()
    {
        Load(1);
        Assert.Equal("Teleport to B 3", Type("teleport b 3"));
        // These positions fit x = 4 · (number − 1) and z = 4 · letter index: b 3 → (8, 4) and a 05
        // → (16, 0).
        Assert.True(Find("Body").transform.position == new Vector3(8, 2.2f, 4));
        Find("Body").transform.position = new Vector3(10, 2.2f, 4);
        // With the body 2 units off the b 3 spot, the target counts as blocked. The reply is the
        // error, and the body stays where it is.
        Assert.Equal("[ERROR](Teleport) - Something in the way", Get<EngineController>().ProcessCommand("teleport b 3"));
        Assert.True(Find("Body").transform.position == new Vector3(10, 2.2f, 4));
        Get<SetSpawn>().alphDropDown.value = 0;
        // Spawning with letter index 0 keeps the number 3, so the body lands at (8, 2.2, 0).
        Click("SpawnRover");
        Assert.True(Find("Body").transform.position == new Vector3(8, 2.2f, 0));
        Assert.Equal("Teleport to A 05", Type("teleport a 05"));
        Assert.True(Find("Body").transform.position == new Vector3(16, 2.2f, 0));
    }

    [Fact]
    public void ArmJointsBringTheArmEndToThePoint()
    {
        Load(1);
        Assert.Equal("Arm moved to: [ 1, 0.5, 0.5 ]", Type("armxyz 1 0.5 0.5"));
        RobotArmApplyValues arm = Get<RobotArmApplyValues>();
        // The radius is √(1 + 0.25 + 0.25) = √1.5 ≈ 1.225. The alpha is −atan(1 / 0.5) ≈ −63.435°.
        Assert.Equal("1.225", arm.radiusInput.text);
        Assert.Equal("-63.435", arm.alphaInput.text);
        Run(15);
        Assert.Equal(0, Vector3.Distance(Find("Wrist").transform.position, arm.target.position), 3);

        Type("armspherical 0 -30 1.2");
        // Spherical (0, −30, 1.2) gives y = 1.2 · sin(−30°) = −0.6, and an x of 0.
        Assert.Equal(0, float.Parse(arm.xInput.text));
        Assert.Equal("-0.6", arm.yInput.text);
        Run(15);
        Assert.Equal(0, Vector3.Distance(Find("Wrist").transform.position, arm.target.position), 3);
    }

    [Fact]
    public void WatsonTurnsTheTurretTowardThePoint()
    {
        Load(1);
        Assert.Equal("Watson moved to: [ 1, 0, 0 ]", Type("watsonxyz 1 0 0"));
        UISettings ui = Get<UISettings>();
        // Both replies fit slider = −(spherical angle + 168.736): −90 gives −78.736 and 0 gives
        // −168.736. The turret's target follows the slider.
        Assert.Equal(-78.736, ui.ArmSlider[4].value, 3);
        Assert.Equal("-90", Get<TurretApplyValues>().InputSphericalCoordinates[0].text);
        Assert.Equal("Watson moved to: [ 0 ]", Type("watsonspherical 0"));
        Assert.Equal(-168.736, ui.ArmSlider[4].value, 3);
        Assert.Equal("1", Get<TurretApplyValues>().InputCoordinates[2].text);
        Assert.Equal(-168.736, Get<EngineAcc>("Turret").requireValue, 3);
    }

    [Fact]
    public void MastOpensAimsAndCloses()
    {
        Load(1);
        Assert.Equal("MastCam opened", Type("mastopen"));
        Run(4);
        // After 4 s the mast base has reached −90, the position that aiming requires in RuleTests.
        Assert.Equal(-90, Get<EngineAcc>("MastBase").value);
        Assert.Equal("MastCam looking at: [ 90, 30 ]", Type("mastspherical 90 30"));
        // Looking at (90, 30) fills the first two coordinate fields with −cos 30° ≈ −0.866 and sin
        // 30° = 0.5.
        Assert.Equal(new[] { "-0.866", "0.5" }, Get<CamMastApplyValues>().InputCoordinates.Take(2).Select(f => f.text));
        Assert.Equal("MastCam looking at: [ 1, 1, 1 ]", Type("mastxyz 1 1 1"));
        UISettings ui = Get<UISettings>();
        Assert.Equal(45, ui.MastSlider[1].value, 3);
        // For (1, 1, 1) the pan is 45°, and the tilt magnitude is atan(1 / √2) ≈ 35.264°. The
        // spherical fields show these with signs opposite to the sliders.
        Assert.Equal(-35.264, ui.MastSlider[2].value, 3);
        Assert.Equal(new[] { "-45", "35.264" }, Get<CamMastApplyValues>().InputSphericalCoordinates.Select(f => f.text));
        Assert.Equal("MastCam closed", Type("mastclose"));
        Assert.All(ui.MastSlider, s => Assert.Equal(0, s.value));
    }
}
