/*
 * Drives the game through the scene that Fresh loads and checks one behaviour per test: saved
 * prefs and menu toggles, survival and mine runs, steering with each controller, power-ups,
 * crashes with their records and posts, pause, sharing, quitting and the screen-size divisor.
 * Tests move time forward with Frames or Host.Frame, where Time.deltaTime is 0.02 seconds times
 * Time.timeScale, so frame counts below are chosen as seconds divided by 0.02. Buttons are pressed
 * through Scenes.Press and input is fed through Input's host members before the frames run.
 * Harmless keeps a run alive by clearing layer 8 each frame, while UntilGameOver and CrashAt let a
 * crash happen.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>
/// One test for each job, through the scene that the example builds.
/// </summary>
public class Jobs : Fresh
{
    [Fact]
    public void SplashAsksForTheGameAfterTwoSeconds()
    {
        Scenes.Load("Splash");
        // 95 frames are 1.9 seconds, just short of two, so no level may have been asked for yet.
        for (int i = 0; i < 95; i++) Host.Frame();
        Assert.Null(Application.levelToLoad);
        // Ten more frames reach 2.1 seconds, past the two-second mark.
        for (int i = 0; i < 10; i++) Host.Frame();
        Assert.Equal("Game", Application.levelToLoad);
    }

    [Fact]
    public void FirstLaunchShowsDefaultsAndLaterLaunchesReadThePrefsBack()
    {
        Frames(1);
        Assert.Equal("Main Menu", Scenes.Current(Spawn.gamePlayMenu));
        Assert.True(SpawnManager.music && SpawnManager.sfx && Spawn.MenuMusic.isPlaying);
        Assert.False(Scenes.player.active);
        Assert.Equal(new[] { "On", "On" }, Toggles());
        // On a first launch with an empty prefs folder, the times played, the side and both highs
        // show their defaults.
        Assert.Equal(new[] { "0", "Right", "0", "0" }, Texts(Spawn.DebugText, Spawn.leftRightText, Spawn.SurvivalHighScore, Spawn.MineModeHighScore));

        // Prefs written here are only seen once the scene is loaded anew, which is why Scenes.Load
        // comes before the second check.
        P31Prefs.setInt("timesPlayed", 5);
        P31Prefs.setBool("MenuMusicB", false);
        P31Prefs.setBool("controllerLeft", true);
        P31Prefs.setInt("survivalHigh", 34);
        P31Prefs.setInt("mineHigh", 12);
        Scenes.Load("Game");
        Frames(1);
        Assert.False(SpawnManager.music || Spawn.MenuMusic.isPlaying);
        Assert.Equal(new[] { "Off", "On" }, Toggles());
        Assert.Equal(new[] { "5", "Left", "34", "12" }, Texts(Spawn.DebugText, Spawn.leftRightText, Spawn.SurvivalHighScore, Spawn.MineModeHighScore));
    }

    [Fact]
    public void MusicOnOffIsSaved()
    {
        Frames(1);
        // Each press flips the music, so two presses must restore the state and write it back to
        // the prefs both times.
        Scenes.Press("MusicOnOff");
        Assert.False(SpawnManager.music || Spawn.MenuMusic.isPlaying || P31Prefs.getBool("MenuMusicB"));
        Scenes.Press("MusicOnOff");
        Assert.True(SpawnManager.music && Spawn.MenuMusic.isPlaying && P31Prefs.getBool("MenuMusicB"));
    }

    [Fact]
    public void SoundOnOffIsSaved()
    {
        Frames(1);
        Scenes.Press("SFXOnOff");
        Assert.False(SpawnManager.sfx || P31Prefs.getBool("SoundEffectsB"));
        Scenes.Press("SFXOnOff");
        Assert.True(SpawnManager.sfx && P31Prefs.getBool("SoundEffectsB"));
    }

    [Fact]
    public void TheControllersSideIsSavedAndTheJoystickParkedThere()
    {
        Frames(1);
        Scenes.Press("LeftRightPressed");
        Assert.True(SpawnManager.controllerLeft && P31Prefs.getBool("controllerLeft"));
        Assert.Equal("Left", Texts(Spawn.leftRightText)[0]);
        // Starting a run with the controller on the left parks both joystick parts at x -85; the
        // later Restart after flipping back puts them at +85.
        Scenes.Press("SurvivalMode");
        Assert.Equal(new Vector3(-85, -50, 0), Craft.joyStickTransform.position);
        Assert.Equal(new Vector3(-85, -50, 0), Craft.joyStickTop.position);
        Scenes.Press("LeftRightPressed");
        Scenes.Press("Restart");
        Assert.False(SpawnManager.controllerLeft || P31Prefs.getBool("controllerLeft"));
        Assert.Equal(85, Craft.joyStickTop.position.x);
    }

    [Fact]
    public void ASurvivalRun()
    {
        Frames(1);
        Scenes.Press("SurvivalMode");
        // Three sections, 65 apart, exist as soon as the run is chosen, before the count-down
        // ends.
        Assert.Equal(new List<float> { 0, 65, 130 }, Sections());
        Assert.True(Count.countDown);
        Assert.Equal("Ready", Scenes.Current(Spawn.ReadyGoManager));
        Assert.False(Spawn.MenuMusic.isPlaying);
        Frames(10);
        Assert.Equal(0, At.z);
        // Each section's shade fades once it is within 90 ahead, on a material of its own.
        List<GameObject> shades = Named("BlackShade");
        // The section at 0 has its shade at 32, within 90, so it has faded; the one at 130 has its
        // shade at 162, beyond 90, so it is still opaque.
        Assert.True(shades.Find(s => s.transform.position.z == 32).renderer.material.color.a < 1);
        Assert.Equal(1, shades.Find(s => s.transform.position.z == 162).renderer.material.color.a);
        // Instantiate gives each copied Renderer a new Material, so fading a copy leaves the
        // prefab's colour at alpha 1.
        Assert.Equal(1, Spawn.blackShadePrefabRef.renderer.material.color.a);
        // 10 plus 142 frames are 152, 3.04 seconds, just past the count of 3.
        Frames(142);
        Assert.False(Count.countDown);
        Assert.Equal("Go", Scenes.Current(Spawn.ReadyGoManager));
        Assert.True(Count.GameMusic.isPlaying);

        float speed = Craft.speed;
        Harmless(200);
        Assert.True(Craft.speed > speed && At.z > 35 && SpawnManager.currScoreInt > 3);
        Assert.Equal(SpawnManager.currScoreInt.ToString(), Texts(Spawn.currScore)[0]);
        // The section at 0 fell 35 behind and was replaced at 195.
        Assert.Equal(new List<float> { 65, 130, 195 }, Sections());

        // Each section is removed once it falls 35 behind, and the next comes 65 after the last.
        float behind = 0;
        // 65 × 21 + 35 is 1400, so the craft passes about twenty replacements while the spacing is
        // checked every frame.
        while (At.z < 65 * 21 + 35)
        {
            Harmless(1);
            List<float> z = Sections();
            for (int i = 1; i < z.Count; i++) Assert.Equal(z[0] + 65 * i, z[i]);
            behind = System.Math.Max(behind, At.z - z[0]);
        }
        // The largest gap between the craft and the nearest section must stay between 33 and 35,
        // showing removal at 35 behind.
        Assert.InRange(behind, 33, 35);
        Harmless(5);
        Assert.Equal(1, Spawn.currTheme);
        // No power-up may appear while the score is 300 or less; afterwards the craft gets up to
        // 2000 more frames for one to show.
        while (SpawnManager.currScoreInt <= 300)
        {
            Assert.Empty(Named("Power"));
            Harmless(50);
        }
        for (int i = 0; i < 40 && Named("Power").Count == 0; i++) Harmless(50);
        Assert.NotEmpty(Named("Power"));
    }

    [Fact]
    public void AMineRunPutsSevenMinesInEachSectionBeyondZero()
    {
        Run("MineMode");
        foreach (GameObject section in Host.objects.FindAll(o => o.GetComponent("Tunnel") != null))
        {
            float z = section.transform.position.z;
            List<float> mines = new List<float>();
            foreach (Transform child in section.transform) mines.Add(child.position.z - z);
            // Mines sit at 10-unit steps from -30 to 30 around each section's centre, except the
            // first section at 0, which has none.
            Assert.Equal(z == 0 ? new List<float>() : new List<float> { -30, -20, -10, 0, 10, 20, 30 }, mines);
        }
        Assert.Empty(Named("BlackShade"));
    }

    [Fact]
    public void SteeringWithEachController()
    {
        // Pixels from the screen's centre are world units on the controller camera's surface.
        Dictionary<TV_Controller, System.Action> inputs = new Dictionary<TV_Controller, System.Action>
        {
            { TV_Controller.KEYBOARD, () => { Input.SetKey(KeyCode.W, true); Input.SetKey(KeyCode.D, true); } },
            { TV_Controller.MOUSE, () => Input.SetMouse(612, 484, true) },
            { TV_Controller.TOUCH, () => Input.SetTouch(612, 484) },
            { TV_Controller.TILT, () => { Input.acceleration = new Vector3(-0.766f, -0.643f, 0); Input.SetTouch(0, 0); } },
            { TV_Controller.JOYSTIC_I, () => Input.SetTouch(512 + 85 + 30, 384 - 50 + 60) },
            { TV_Controller.JOYSTIC_II, () => Input.SetMouse(512 + 85 + 30, 384 - 50 + 60, true) },
        };
        // Input is reset and a fresh run started for each controller, so keys or touches from the
        // previous controller don't carry over.
        foreach (KeyValuePair<TV_Controller, System.Action> input in inputs)
        {
            Input.Reset();
            Run("SurvivalMode", input.Key);
            // The mouse and touch points are 100 pixels right of and above the centre of the 1024
            // × 768 screen; the joystick points are 30 and 60 pixels off its parked spot at 85,
            // -50 from the centre.
            input.Value();
            Frames(15);
            Assert.True(At.x > 0.5f && At.y > 0.5f, input.Key + " steered to " + At);
            Harmless(100);
            // The 12 x 12 box holds the craft before the physics step moves it on.
            Assert.Equal(6 + Scenes.player.rigidbody.velocity.y * Time.deltaTime, At.y, 3);
        }
    }

    [Fact]
    public void APowerUpSlowsTheCraftToTheFloorForSixSecondsThenItClimbsBack()
    {
        Run("SurvivalMode");
        // The speed is set high before the power-up is placed at z 1, so that halving it to 1500
        // is easy to check.
        Craft.speed = 3000;
        UnityEngine.Object.Instantiate(Spawn.power2, new Vector3(0, 0, 1), Quaternion.identity);
        Harmless(10);
        Assert.True(Craft.slowDown && Craft.PowerUPSFX.isPlaying);
        Assert.Equal(0.5f, Count.GameMusic.volume);
        Assert.Equal(1500, Craft.speed);
        Assert.InRange(Craft.initialSpeed, 3000, 3020);
        // After 40 frames the music volume is back to 1 although the slow-down still lasts.
        Harmless(30);
        Assert.Equal(1f, Count.GameMusic.volume);
        // 10 + 30 + 255 frames are 5.9 seconds, so the craft must still be slowed; 10 more frames
        // reach 6.1 seconds and the slow-down must have ended.
        Harmless(255);
        Assert.True(Craft.slowDown);
        Assert.Equal(1500, Craft.speed);
        Harmless(10);
        Assert.False(Craft.slowDown);
        Assert.InRange(Craft.speed, 1550, 2000);
        Harmless(40);
        Assert.True(Craft.speed >= Craft.initialSpeed);
    }

    [Fact]
    public void ACrashOnLayer8EndsTheGame()
    {
        Run("SurvivalMode");
        // Layer 8 is left as it is here, so the run ends on the first obstacle within 500 frames.
        UntilGameOver();
        Assert.True(Spawn.gameOver);
        Assert.Equal("GameOverMenu", Scenes.Current(Spawn.gamePlayMenu));
        Assert.Equal(2, SpawnManager.currMenuMode);
        Assert.False(Count.GameMusic.isPlaying);
        int score = SpawnManager.currScoreInt;
        Assert.Equal(new[] { score.ToString(), score.ToString(), "0" }, Texts(Spawn.GameOverHighestScore, Spawn.SurvivalHighScore, Spawn.MineModeHighScore));
        Assert.Equal(score, P31Prefs.getInt("survivalHigh"));
        Assert.Equal(1, P31Prefs.getInt("timesPlayed"));
        Assert.Equal(new List<string> { "score " + score }, Posts);
        MyCamera camera = (MyCamera)Craft.cam.GetComponent("MyCamera");
        float z = camera.transform.position.z;
        // After 50 frames the camera has started moving back and the craft is held at y -100; 60
        // more frames bring the menu music back.
        Frames(50);
        Assert.True(camera.goBackBit && camera.transform.position.z < z);
        Assert.Equal(-100, At.y);
        Assert.False(Spawn.MenuMusic.isPlaying);
        Frames(60);
        Assert.True(Spawn.MenuMusic.isPlaying);

        // A mine record is saved but not posted; the next run brings the camera back.
        Run("MineMode");
        Assert.False(camera.goBackBit);
        Assert.Equal(At.z + camera.distance, camera.transform.position.z);
        // A crash just past z 60 gives a mine score of 6, which becomes the mine high while the
        // survival high stays.
        CrashAt(60);
        Assert.Equal(new[] { "6", "6", score.ToString() }, Texts(Spawn.MineModeHighScore, Spawn.GameOverHighestScore, Spawn.SurvivalHighScore));
        Assert.Equal(6, P31Prefs.getInt("mineHigh"));
        Assert.Equal(2, P31Prefs.getInt("timesPlayed"));
        Assert.Single(Posts);

        // From the fourth game on, a run of 150 or more posts the image, once.
        Scenes.Press("Restart");
        Frames(152);
        // This is the third game played, so no image is posted yet even though 1500 is over 150.
        CrashAt(1500);
        Assert.DoesNotContain("image", Posts);
        Scenes.Press("Restart");
        Frames(152);
        // The fourth game posts the image and saves postedfb; the fifth game's crash must not post
        // it again.
        CrashAt(1500);
        Assert.Contains("image", Posts);
        Assert.True(P31Prefs.getBool("postedfb"));
        Scenes.Press("Restart");
        Frames(152);
        CrashAt(1500);
        Assert.Single(Posts.FindAll(p => p == "image"));
    }

    [Fact]
    public void PauseAndResume()
    {
        Run("SurvivalMode");
        Frames(10);
        // A timeScale of 0 makes deltaTime 0, so the craft must stand still through the next 20
        // frames.
        Scenes.Press("Pause");
        Assert.Equal(0, Time.timeScale);
        Assert.Equal("Pause Menu", Scenes.Current(Spawn.gamePlayMenu));
        Assert.True(Spawn.MenuMusic.isPlaying && !Count.GameMusic.isPlaying);
        Vector3 at = At;
        Frames(20);
        Assert.Equal(at, At);
        Scenes.Press("Resume");
        Assert.Equal(1, Time.timeScale);
        Assert.Equal("none", Scenes.Current(Spawn.gamePlayMenu));
        Assert.True(!Spawn.MenuMusic.isPlaying && Count.GameMusic.isPlaying);
        Frames(5);
        Assert.True(At.z > at.z);
    }

    [Fact]
    public void StopGameAndBackPressedInEachMenuMode()
    {
        Run("SurvivalMode");
        Scenes.Press("Pause");
        // BackPressed goes back to the menu of the current mode: Pause Menu during a run,
        // GameOverMenu after a crash.
        Scenes.Panel("HighScoreMenu");
        Scenes.Press("BackPressed");
        Assert.Equal("Pause Menu", Scenes.Current(Spawn.gamePlayMenu));
        // StopGame hides the craft and returns to menu mode 0 with help turned on.
        Scenes.Press("StopGame");
        Assert.False(Scenes.player.active);
        Assert.Equal("Main Menu", Scenes.Current(Spawn.gamePlayMenu));
        Assert.Equal(0, SpawnManager.currMenuMode);
        Assert.True(CountDown.help && Spawn.MenuBackgroundLayerBright.active);

        Scenes.Press("SurvivalMode");
        UntilGameOver();
        Scenes.Panel("HighScoreMenu");
        Scenes.Press("BackPressed");
        Assert.Equal("GameOverMenu", Scenes.Current(Spawn.gamePlayMenu));
    }

    [Fact]
    public void TheHighScorePanelShowsTheSurvivalHigh()
    {
        P31Prefs.setInt("survivalHigh", 77);
        Frames(40);
        Assert.True(Spawn.facebookList.active);
        ((SpriteText)Spawn.SurvivalHighScore.GetComponent("SpriteText")).Text = "";
        Scenes.Panel("HighScoreMenu");
        Frames(40);
        Assert.Equal("77", Texts(Spawn.SurvivalHighScore)[0]);
        Assert.False(Spawn.facebookList.active);
    }

    [Fact]
    public void ShareAndWinMovesTheLayoutForTwoSeconds()
    {
        Frames(1);
        Vector3[] before = { Spawn.DestanceText.transform.localPosition, Spawn.GameOverHighestScore.transform.localPosition, Spawn.particleStars.transform.localPosition };
        // The flag is taken up in the next frame, which clears it, posts a screenshot and moves
        // the three labels.
        GlobalStuff.ShareAndWin = true;
        Frames(1);
        Assert.False(GlobalStuff.ShareAndWin || Spawn.HideThisOnScreenShot.active);
        Assert.True(Spawn.ScreenShotBox.active);
        Assert.Equal(new List<string> { "screenshot" }, Posts);
        Assert.Equal(new[] { 45f, -45f, 45f }, new[] { Spawn.DestanceText.transform.localPosition.x, Spawn.GameOverHighestScore.transform.localPosition.x, Spawn.particleStars.transform.localPosition.x });
        // 1 + 98 frames are 1.98 seconds with the box still shown; 3 more frames pass two seconds
        // and everything is put back.
        Frames(98);
        Assert.True(Spawn.ScreenShotBox.active);
        Frames(3);
        Assert.False(Spawn.ScreenShotBox.active);
        Assert.True(Spawn.HideThisOnScreenShot.active);
        Assert.Equal(before, new[] { Spawn.DestanceText.transform.localPosition, Spawn.GameOverHighestScore.transform.localPosition, Spawn.particleStars.transform.localPosition });
        Scenes.Press("ShareAndWin");
        Assert.Equal(2, Posts.Count);
    }

    [Fact]
    public void GiftAppOpensItsAddress()
    {
        Frames(1);
        Scenes.Press("GiftApp");
        Assert.StartsWith("https://buy.itunes.apple.com/", Application.openedURL);
    }

    [Fact]
    public void EscapeQuits()
    {
        Frames(1);
        // SetKey marks the key as pressed only for this frame, which GetKeyDown reads before
        // EndFrame clears it.
        Input.SetKey(KeyCode.Escape, true);
        Frames(1);
        Assert.True(Application.quitAsked);
    }

    [Fact]
    public void TheDeviceSizePicksTheDivisorForJoystickII()
    {
        // 768 pixels at 132 dpi are 5.8 inches: size 2 and a divisor of 6.
        Run("SurvivalMode", TV_Controller.JOYSTIC_II);
        Assert.Equal(2, ScreenHeightAdjustment.deviceSize);
        // The pointer is 30 pixels right of the joystick's spot at the same height, so the craft
        // moves 30 / 6 / 8 in x.
        Input.SetMouse(512 + 85 + 30, 384 - 50, true);
        Frames(1);
        Assert.Equal(30f / 6 / 8, At.x, 4);

        // 600 pixels at 132 dpi are about 4.5 inches, which gives size 1 and a divisor of 7; the
        // centre is now at 300, so the joystick row is 300 - 50.
        Screen.height = 600;
        Scenes.Load("Game");
        Run("SurvivalMode", TV_Controller.JOYSTIC_II);
        Assert.Equal(1, ScreenHeightAdjustment.deviceSize);
        Input.SetMouse(512 + 85 + 30, 300 - 50, true);
        Frames(1);
        Assert.Equal(30f / 7 / 8, At.x, 4);
    }

    [Fact]
    public void TheTunnelColliderFollowsItsTargetsZ()
    {
        GameObject follower = GameObject.Find("TunnelCollider");
        // The follower keeps its own x and y and takes only the craft's z once the run moves.
        follower.transform.position = new Vector3(1, 2, 3);
        Run("SurvivalMode");
        Harmless(50);
        Assert.True(At.z > 0);
        Assert.Equal(new Vector3(1, 2, At.z), follower.transform.position);
    }
}
