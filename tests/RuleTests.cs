// Tests of the rules the jobs rest on: error replies, branches, limits and the arm's IK.
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Sim;

/// <summary>
/// Each test checks one rule behind the console commands, mostly by comparing exact replies and
/// targets after a fresh Load(1).
/// </summary>
public class RuleTests
{
    /// <summary>
    /// Replies are compared exactly, so trailing spaces and "[ERROR] (GetPicture)" with its space
    /// must match character for character.
    /// </summary>
    [Theory]
    [InlineData("engine x abc", "[ERROR](Engine) - Input type has to be float")]
    [InlineData("engine nope 3", "[ERROR](Engine) - Engine \"nope\" not found ")]
    [InlineData("sensor nope", "[ERROR](Sensor) - Sensor \"nope\" not found ")]
    [InlineData("turningradius 5", "[ERROR](TurningRadius) - Required 2 inputs")]
    [InlineData("turningradius far 5", "[ERROR](TurningRadius) - Input type for radius has to be float")]
    [InlineData("turningradius 5 fast", "[ERROR](TurningRadius) - Input type for speed has to be float ")]
    [InlineData("rotate left", "[ERROR](Rotate) - Input type has to be float ")]
    [InlineData("movetile 1.5", "[ERROR](MoveTile) - Input type has to be integer ")]
    [InlineData("movemeters far", "[ERROR](Move) - Input type has to be float ")]
    [InlineData("startcamera nope", "[ERROR](Camera) - Input \"nope\" not found")]
    [InlineData("teleport 1 1", "[ERROR](Teleport) - Wrong first input, try a-z")]
    [InlineData("teleport a 27", "[ERROR](Teleport) - Wrong second input, try number 1-26")]
    [InlineData("armxyz 1 y 1", "[ERROR](ArmXYZ) - Wrong input -> (float, float, float)")]
    [InlineData("armspherical 1 2 r", "[ERROR](ArmSpherical) - Wrong input -> (float, float, float)")]
    [InlineData("watsonxyz x 0 0", "[ERROR](WatsonXYZ) - Wrong input -> (float, float, float)")]
    [InlineData("watsonspherical a", "[ERROR](WatsonSpherical) - Wrong input -> (float)")]
    [InlineData("mastxyz x 0 0", "[ERROR](MastXYZ) - Wrong input -> (float, float, float)")]
    [InlineData("mastspherical a 0", "[ERROR](MastSpherical) - Wrong input -> (float, float, float)")]
    [InlineData("getpicture", "[ERROR](GetPicture) - Enter camera name")]
    [InlineData("getpicture nope", "[ERROR] (GetPicture) - Input \"nope\" not found")]
    [InlineData("engine FrontRightWheel", "[ERROR](Engine) - Input type has to be float")]
    [InlineData("sensor", "[ERROR](Sensor) - Enter sensor name")]
    [InlineData("rotate", "[ERROR](Rotate) - Input type has to be float ")]
    [InlineData("startcamera", "[ERROR](Camera) - Enter camera name")]
    [InlineData("armxyz 1 2", "[ERROR](ArmXYZ) - Wrong input -> (float, float, float)")]
    [InlineData("teleport a", "[ERROR](Teleport) - Wrong second input, try number 1-26")]
    [InlineData("teleport n 1", "[ERROR](Teleport) - Wrong first input, try a-z")]
    public void ConsoleCommandsReportBadInput(string command, string reply)
    {
        Load(1);
        // ProcessCommand is called directly, so the exact reply string is checked.
        Assert.Equal(reply, Get<EngineController>().ProcessCommand(command));
    }

    [Fact]
    public void TurningRadiusBranches()
    {
        Load(1);
        UISettings ui = Get<UISettings>();
        // An infinite radius drives straight. Every wheel angle is 0 and every tire runs at the
        // same 500 / 1375 · 100 ≈ 36.36.
        Type("turningradius inf 500");
        Assert.All(ui.Wheel, w => Assert.Equal(0, w.requireValue));
        Assert.All(ui.Tire, t => Assert.Equal(500f / 1375 * 100, t.requireValue, 3));

        // A speed of 2000 is capped at 1375 in the reply. The fastest tire then runs at 100.
        Assert.Equal("Radius -5 Speed 1375%", Type("turningradius -5 2000"));
        Assert.Equal(-11.20, ui.Wheel[0].requireValue, 2);
        Assert.Equal(100, ui.Tire.Max(t => t.requireValue), 3);

        Type("turningradius 2 500");
        Assert.Equal(new[] { -48.544765f, 48.544765f, 44.918808f, -44.918808f }, ui.Wheel.Select(w => w.requireValue));
        float percent = 500f / 1375 * 100;
        // With radius 2, the tires scale by 1, 0.7401048 and 0.93493444 in pairs. The two sides of
        // each pair have opposite signs.
        Assert.Equal(new[] { -percent, percent, -percent * 0.7401048f, percent * 0.7401048f, -percent * 0.93493444f, percent * 0.93493444f }, ui.Tire.Select(t => t.requireValue));
    }

    [Fact]
    public void EngineAccStopsAtItsTargetAndAtItsLimits()
    {
        Load(1);
        EngineAcc wheel = Get<EngineAcc>("FrontRightWheel");
        Type("engine FrontRightWheel 30");
        float highest = 0;
        // 150 steps of 0.02 s make 3 s while the peak is tracked. The joint may overshoot 30 by at
        // most 0.1, and it ends exactly on 30 with speed 0.
        for (int i = 0; i < 150; i++)
        {
            EngineHost.Step(0.02f);
            highest = Mathf.Max(highest, wheel.value);
        }
        Assert.InRange(highest, 30, 30.1f);
        Assert.Equal(30, wheel.value);
        Assert.Equal(0, wheel.speed);
        // A request of 120 stops at the joint's 90 limit, with speed 0 and a local rotation of 90°
        // about up.
        Type("engine FrontRightWheel 120");
        Run(3);
        Assert.Equal(90, wheel.value);
        Assert.Equal(0, wheel.speed);
        Assert.True(wheel.transform.localRotation == Quaternion.AngleAxis(90, Vector3.up));
    }

    [Fact]
    public void TireSlidersSnapSmallValuesToZero()
    {
        Load(1);
        UISettings ui = Get<UISettings>();
        // A slider value of 4 snaps to 0 and leaves the tire's target at 0, while −5 is kept. The
        // snap band therefore lies between magnitudes 4 and 5.
        ui.TireSlider[0].value = 4;
        Assert.Equal(0, ui.TireSlider[0].value);
        Assert.Equal(0, ui.Tire[0].requireValue);
        ui.TireSlider[0].value = -5;
        Assert.Equal(-5, ui.Tire[0].requireValue);
    }

    [Fact]
    public void MastAimsOnlyWithItsBaseUp()
    {
        Load(1);
        CamMastApplyValues mast = Get<CamMastApplyValues>();
        EngineController console = Get<EngineController>();
        // After load the mast base is not at −90, so both aiming commands refuse. The mast's
        // target and top joint stay at 0.
        Assert.Equal("[ERROR](MastXYZ) - Wrong position - Mast Base needs to be at - 90", console.ProcessCommand("mastxyz 1 0 1"));
        Assert.Equal("[ERROR](MastSpherical) - Wrong position - Mast Base needs to be at - 90", console.ProcessCommand("mastspherical 10 0"));
        Assert.True(mast.Target.localPosition == Vector3.zero);
        Assert.Equal(0, mast.Top.value);
    }

    [Fact]
    public void RepliesOverOneDatagramAreSegmented()
    {
        // Payloads are 59990 bytes: 60000 less the 10-byte header. So 120000 = 2 · 59990 + 20
        // gives segments of 60000, 60000 and 20 + 10 = 30 bytes.
        byte[] data = Enumerable.Range(0, 120000).Select(i => (byte)i).ToArray();
        var segments = UDPServer.SegmentData(data);
        Assert.Equal(new[] { 60000, 60000, 30 }, segments.Select(s => s.Length));
        Assert.All(segments, s => Assert.Equal(segments[0].Take(6), s.Take(6)));
        Assert.Equal(new byte[] { 0, 3, 0, 2 }, segments[2].Skip(6).Take(4));
        // The six leading bytes are the same in every segment. Stripping each 10-byte header and
        // joining the rest gives back the input.
        Assert.Equal(data, segments.SelectMany(s => s.Skip(10)));
    }

    [Fact]
    public void EndSensorsAndTheirPanelShowTheJointAtItsLimit()
    {
        Load(1);
        EndSensorControlls panel = Get<EndSensorControlls>();
        // After load the elbow sits at its minimum, so the panel's min toggle is on.
        Assert.True(panel.toggleMin.isOn);
        Type("engine Elbow 180");
        // After 8 s the elbow is at its upper limit of 180. The end sensors and the panel toggles
        // swap accordingly.
        Run(8);
        Assert.Equal("Sensor ElbowMin 0", Type("sensor elbowmin"));
        Assert.Equal("Sensor ElbowMax 1", Type("sensor elbowmax"));
        Assert.False(panel.toggleMin.isOn);
        Assert.True(panel.toggleMax.isOn);
        Assert.Equal("180", panel.inputField.text);
    }

    [Fact]
    public void FullTurnIsSkipped()
    {
        Load(1);
        // A full turn reduces to 0°, so the move is ready at once and no wheel is steered.
        Assert.Equal("Rotate 0°", Type("rotate 360"));
        Assert.Equal("Ready", Type("isready"));
        Assert.All(Get<BasicMovement>().Wheels, w => Assert.Equal(0, w.requireValue));
    }

    [Fact]
    public void IkReachesTargetsAndStretchesTowardOutOfReachOnes()
    {
        // The chain is built by hand with links of 1 and 0.8, so its reach is 1.8. The frame is
        // rotated 90° about X, so the shoulder's parent is not aligned with the world.
        GameObject root = new GameObject("Chain");
        Transform frame = new GameObject("Frame").transform;
        frame.SetParent(root.transform, false);
        frame.localRotation = Quaternion.Euler(90, 0, 0);
        ThreePointIK ik = root.AddComponent<ThreePointIK>();
        ik.shoulder = new GameObject("Shoulder").transform;
        ik.shoulder.SetParent(frame, false);
        ik.elbow = new GameObject("Elbow").transform;
        ik.elbow.SetParent(ik.shoulder, false);
        ik.elbow.localPosition = new Vector3(1, 0, 0);
        ik.end = new GameObject("End").transform;
        ik.end.SetParent(ik.elbow, false);
        ik.end.localPosition = new Vector3(0.8f, 0, 0);
        ik.target = new GameObject("Target").transform;

        // The target lies √(0.36 + 0.81) ≈ 1.082 from the shoulder, within reach. The end must
        // land on it while the upper link keeps its length of 1.
        ik.target.position = new Vector3(0.6f, -0.9f, 0);
        ik.UpdateIK();
        Assert.Equal(0, Vector3.Distance(ik.end.position, ik.target.position), 4);
        Assert.Equal(1, Vector3.Distance(ik.elbow.position, ik.shoulder.position), 4);

        // The target lies 5 from the shoulder, beyond reach. The end stretches to the full 1.8
        // along the target's direction, to within a tenth of a degree.
        ik.target.position = new Vector3(-3, 4, 0);
        ik.UpdateIK();
        Assert.Equal(1.8, ik.end.position.magnitude, 4);
        Assert.Equal(0, Vector3.Angle(ik.end.position, ik.target.position), 1);
    }
}
