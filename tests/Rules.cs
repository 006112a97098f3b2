/*
 * Checks the game's rules with xUnit facts: most start a scene with Run, then set input, position
 * or state, advance Frames and assert on the craft, the spawner or spawned objects. State is set
 * through the inherited members At, Craft, Spawn, Input and Scenes, and read through these and
 * Named and Host, so within a fact the order of set, step and assert matters.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>
/// The rules and branches that the jobs rest on, related cases grouped.
/// </summary>
public class Rules : Fresh
{
    [Fact]
    public void TheSpeedIncrementFollowsTheScoreAndTheSpeedIsCapped()
    {
        Run("SurvivalMode");
        // Each row is a z position and the increment expected there; positions sit 5 either side
        // of 400, 1000, 9000 and 13000, e.g. 395 gives 120 and 405 gives 70.
        int[,] increments = { { 395, 120 }, { 405, 70 }, { 995, 70 }, { 1005, 30 }, { 8995, 30 }, { 9005, 10 }, { 12995, 10 }, { 13005, 1 } };
        for (int i = 0; i < increments.GetLength(0); i++)
        {
            At = new Vector3(0, 0, increments[i, 0]);
            Frames(1);
            Assert.Equal(increments[i, 1], Craft.speedIncrement);
        }
        // A speed of 7000, above the cap, is back at 6000 one frame later.
        Craft.speed = 7000;
        Frames(1);
        Assert.Equal(6000, Craft.speed);
    }

    [Fact]
    public void OnTheKeyboardSWinsOverWAndDOverA()
    {
        Run("SurvivalMode");
        foreach (KeyCode key in new[] { KeyCode.W, KeyCode.S, KeyCode.A, KeyCode.D }) Input.SetKey(key, true);
        Frames(1);
        Assert.Equal(accleration.DOWN, Craft.currAcc);
        Assert.Equal(direction.RIGHT, Craft.currDir);
    }

    [Fact]
    public void TiltHasADeadZoneInEachOrientationAndACapOf50()
    {
        Run("SurvivalMode", TV_Controller.TILT);
        // The roll is the orientation's offset less the accelerometer's angle; each row is a roll,
        // the direction it steers and the horizontal force it leaves.
        Dictionary<ScreenOrientation, float> offsets = new Dictionary<ScreenOrientation, float>
        {
            { ScreenOrientation.Portrait, -90 },
            { ScreenOrientation.PortraitUpsideDown, 90 },
            { ScreenOrientation.LandscapeLeft, 180 },
            { ScreenOrientation.LandscapeRight, 0 },
        };
        // Rows are roll, direction value and horizontal force: 8 and -14 leave direction 0 with
        // force 50, 20 gives 1 with 16.5, -25 gives 2 with 15, and 60 gives 1 but its force is
        // capped at 50.
        float[,] rolls = { { 8, 0, 50 }, { -14, 0, 50 }, { 20, 1, 16.5f }, { -25, 2, 15 }, { 60, 1, 50 } };
        foreach (KeyValuePair<ScreenOrientation, float> offset in offsets)
        {
            Screen.orientation = offset.Key;
            for (int i = 0; i < rolls.GetLength(0); i++)
            {
                // Example: Portrait with roll 20 gives -90 - 20 = -110 degrees, turned into
                // radians for the accelerometer vector (cos, sin, 0).
                double angle = (offset.Value - rolls[i, 0]) * Math.PI / 180;
                Input.acceleration = new Vector3((float)Math.Cos(angle), (float)Math.Sin(angle), 0);
                Frames(1);
                Assert.Equal((direction)rolls[i, 1], Craft.currDir);
                // Compared to 3 decimals since the force comes from float trigonometry.
                Assert.Equal(rolls[i, 2], Craft.horizontalSpeed, 3);
            }
        }
        // Without touch the tilt frames keep DOWN at vertical speed 50; one touch switches to UP.
        Assert.Equal(accleration.DOWN, Craft.currAcc);
        Assert.Equal(50, Craft.verticalSpeed);
        Input.SetTouch(10, 10);
        Frames(1);
        Assert.Equal(accleration.UP, Craft.currAcc);
    }

    [Fact]
    public void JoystickIIgnoresOffsetsWithin10()
    {
        Run("SurvivalMode", TV_Controller.JOYSTIC_I);
        // Screen centre (512, 384) plus the joystick base at (85, -50), offset by 10 on y: inside
        // the dead zone.
        Input.SetTouch(512 + 85, 384 - 50 + 10);
        Frames(1);
        Assert.Equal(accleration.NONE, Craft.currAcc);
        Assert.Equal(direction.STRAIGHT, Craft.currDir);
        // An offset of -11 on both axes leaves the dead zone, and both speeds become 11.
        Input.SetTouch(512 + 85 - 11, 384 - 50 - 11);
        Frames(1);
        Assert.Equal(accleration.DOWN, Craft.currAcc);
        Assert.Equal(direction.LEFT, Craft.currDir);
        Assert.Equal(new[] { 11f, 11f }, new[] { Craft.verticalSpeed, Craft.horizontalSpeed });
    }

    [Fact]
    public void JoystickIIReturnsEarlyAndClampsTheStickAndTheOffset()
    {
        Run("SurvivalMode", TV_Controller.JOYSTIC_II);
        // World x below 0 or y above 30 ends the step, with the joystick on the right.
        foreach (Vector2 ignored in new[] { new Vector2(-1, -50), new Vector2(85, 31) })
        {
            // (-1, -50) fails the x test and (85, 31) the y test; the craft stays at the origin
            // and the stick at rest.
            Input.SetMouse(512 + ignored.x, 384 + ignored.y, true);
            Frames(1);
            Assert.Equal(new Vector2(0, 0), (Vector2)At);
            Assert.Equal(new Vector3(85, -50, 0), Craft.joyStickTop.position);
        }
        // The stick stays within 40 of the base and between -92 and -20; the offset within 50 and 45.
        Vector2[,] clamps = { { new Vector2(185, -150), new Vector2(125, -92), new Vector2(50, -45) }, { new Vector2(10, -10), new Vector2(45, -20), new Vector2(-50, 40) } };
        for (int i = 0; i < 2; i++)
        {
            // x and y are zeroed so the move measured is this frame's alone.
            At = new Vector3(0, 0, At.z);
            Input.SetMouse(512 + clamps[i, 0].x, 384 + clamps[i, 0].y, true);
            Frames(1);
            Assert.Equal(new Vector3(clamps[i, 1].x, clamps[i, 1].y, 0), Craft.joyStickTop.position);
            // The frame moves the craft by the offset divided by 6 and then by 8, e.g. 50 / 6 / 8
            // ≈ 1.0417.
            Assert.Equal(clamps[i, 2].x / 6 / 8, At.x, 4);
            Assert.Equal(clamps[i, 2].y / 6 / 8, At.y, 4);
        }
        Input.Reset();
        // LeftRightPressed puts the joystick on the left, so after the restart and 152 frames the
        // stick rests at (-85, -50).
        Scenes.Press("LeftRightPressed");
        Scenes.Press("Restart");
        Frames(152);
        Input.SetMouse(512 + 51, 384 - 50, true);
        Frames(1);
        Assert.Equal(new Vector3(-85, -50, 0), Craft.joyStickTop.position);
    }

    [Fact]
    public void GetTunnelReusesEachPickForThreeCallsWithinTheTheme()
    {
        // Without Run, the first two picks after one frame are both t1t0.
        Frames(1);
        Assert.Same(Spawn.t1t0, Spawn.GetTunnel());
        Assert.Same(Spawn.t1t0, Spawn.GetTunnel());
        // Distinct sections expected per theme; 60 rounds of three calls are taken.
        int[] sections = { 4, 3, 7 };
        for (int theme = 0; theme < 3; theme++)
        {
            Spawn.currTheme = theme;
            HashSet<string> names = new HashSet<string>();
            for (int i = 0; i < 60; i++)
            {
                GameObject pick = Spawn.GetTunnel();
                Assert.Same(pick, Spawn.GetTunnel());
                Assert.Same(pick, Spawn.GetTunnel());
                // Theme 0 picks names starting t1t, theme 1 t2t, theme 2 t3t.
                Assert.StartsWith("t" + (theme + 1) + "t", pick.name);
                names.Add(pick.name);
            }
            Assert.Equal(sections[theme], names.Count);
        }
    }

    [Fact]
    public void PowerUpsComePast300PointsTenSectionsApartAtTheCentreOrADiagonal()
    {
        Run("SurvivalMode");
        Scenes.Press("Pause");
        // At 300 points, 120 frames must spawn no power-up.
        At = new Vector3(0, 0, 3005);
        SpawnManager.currScoreInt = 300;
        Frames(120);
        Assert.Empty(Named("Power"));
        At = new Vector3(0, 0, 10000);
        SpawnManager.currScoreInt = 1000;
        Frames(250);
        List<float> z = new List<float>();
        foreach (GameObject power in Named("Power"))
        {
            Vector3 at = power.transform.position;
            // Allowed: centre (0, 0) or (±3, ±3) on either diagonal.
            Assert.True(at.x == at.y && Math.Abs(at.x) == 3 || Math.Abs(at.x) == 3 && at.x == -at.y || at.x == 0 && at.y == 0, "power-up at " + at);
            // z is a multiple of 65, the spacing of the sections placed below, and sorted
            // neighbours are at least 650 apart.
            Assert.Equal(0, at.z % 65);
            z.Add(at.z);
        }
        z.Sort();
        Assert.True(z.Count >= 2);
        for (int i = 1; i < z.Count; i++) Assert.True(z[i] - z[i - 1] >= 650);
    }

    [Fact]
    public void TunnelTurnsEveryObstacleButT1O1AndLiftsT2TH2()
    {
        Run("SurvivalMode");
        int[] seen = new int[3];
        // Sixty t1t0 sections, 65 apart from z 1065, give enough obstacles to meet each kind.
        for (int i = 1; i <= 60; i++) UnityEngine.Object.Instantiate(Spawn.t1t0, new Vector3(0, 0, 1000 + 65 * i), Quaternion.identity);
        Frames(1);
        foreach (GameObject obstacle in Host.objects.FindAll(o => o.name.StartsWith("t1ob") && o.transform.parent != null))
        {
            // Turned means a z rotation within 0.01 of 90; every child's rotatedObject flag must
            // match.
            bool turned = Math.Abs(obstacle.transform.eulerAngles.z - 90) < 0.01f;
            foreach (Transform part in obstacle.transform) Assert.Equal(turned, ((ObsticleScript)part.GetComponent("ObsticleScript")).rotatedObject);
            // Buckets: T1O1, other turned, other unturned; none may stay empty.
            seen[obstacle.tag == "T1O1" ? 0 : turned ? 1 : 2]++;
            if (obstacle.tag == "T1O1") Assert.False(turned);
        }
        Assert.DoesNotContain(0, seen);

        foreach (bool mines in new[] { false, true })
        {
            // In both mine modes t2t1 sits at y 5 and t2t0 at 0.
            SpawnManager.mineMode = mines;
            GameObject lifted = (GameObject)UnityEngine.Object.Instantiate(Spawn.t2t1, new Vector3(0, 0, 65), Quaternion.identity);
            GameObject plain = (GameObject)UnityEngine.Object.Instantiate(Spawn.t2t0, new Vector3(0, 0, 65), Quaternion.identity);
            Frames(1);
            Assert.Equal(new[] { 5f, 0f }, new[] { lifted.transform.position.y, plain.transform.position.y });
        }
    }
}
