using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

// The game keeps static state, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from a clean state: a fresh prefs folder, the engine's and the game's static
/// fields set anew, and the Game scene loaded, as after the splash.
/// </summary>
public abstract class Fresh
{
    protected Fresh()
    {
        Application.persistentDataPath = Directory.CreateTempSubdirectory().FullName;
        Application.levelToLoad = null;
        Application.quitAsked = false;
        Application.openedURL = null;
        Time.timeScale = 1;
        Input.Reset();
        Screen.width = 1024;
        Screen.height = 768;
        Screen.dpi = 132;
        Screen.orientation = ScreenOrientation.LandscapeLeft;
        UnityEngine.Random.seed = 1;
        SpawnManager.mineMode = false;
        SpawnManager.currScoreInt = 0;
        GlobalStuff.ShareAndWin = false;
        CountDown.help = false;
        MultiPlatForm.DeviceOffset = 0;
        Scenes.controller = TV_Controller.KEYBOARD;
        Scenes.Load("Game");
    }

    protected static SpawnManager Spawn
    {
        get { return Scenes.Spawn; }
    }

    protected static PlayerScript Craft
    {
        get { return (PlayerScript)Scenes.player.GetComponent("PlayerScript"); }
    }

    protected static CountDown Count
    {
        get { return (CountDown)Scenes.player.GetComponent("CountDown"); }
    }

    protected static Vector3 At
    {
        get { return Scenes.player.transform.position; }
        set { Scenes.player.transform.position = value; }
    }

    protected static List<string> Posts
    {
        get { return ((FacebookSharing)Spawn.facebookFunctions.GetComponent("FacebookSharing")).posts; }
    }

    protected static void Frames(int count)
    {
        Scenes.Frames(count);
    }

    /// <summary>
    /// Shows the menu, picks the controller, presses the mode's button and waits out the count of 3.
    /// </summary>
    protected static void Run(string mode, TV_Controller controller = TV_Controller.KEYBOARD)
    {
        Frames(1);
        Scenes.SetController(controller);
        Scenes.Press(mode);
        Frames(152);
    }

    /// <summary>
    /// Runs frames with the obstacles and mines taken off layer 8, so that the run goes on.
    /// </summary>
    protected static void Harmless(int count)
    {
        for (int i = 0; i < count; i++)
        {
            foreach (GameObject o in Host.objects) if (o.layer == 8) o.layer = 0;
            Frames(1);
        }
    }

    /// <summary>
    /// Puts the craft at z, right before an obstacle, and flies into it.
    /// </summary>
    protected static void CrashAt(float z)
    {
        At = new Vector3(0, 0, z);
        Tunnel tunnel = (Tunnel)Spawn.t1t0.GetComponent("Tunnel");
        UnityEngine.Object.Instantiate(tunnel.t1ob0, new Vector3(0, 0, z + 2), Quaternion.identity);
        UntilGameOver();
    }

    protected static void UntilGameOver()
    {
        for (int i = 0; i < 500 && !Spawn.gameOver; i++) Frames(1);
    }

    protected static string[] Texts(params GameObject[] labels)
    {
        return Array.ConvertAll(labels, Scenes.Text);
    }

    protected static string[] Toggles()
    {
        return new[] { Scenes.Toggle(Spawn.musicOnButton), Scenes.Toggle(Spawn.sfxOnButton) };
    }

    protected static List<GameObject> Named(string name)
    {
        return Host.objects.FindAll(o => o.name == name);
    }

    /// <summary>
    /// The sections in the scene, by z.
    /// </summary>
    protected static List<float> Sections()
    {
        List<float> z = Host.objects.FindAll(o => o.GetComponent("Tunnel") != null).ConvertAll(o => o.transform.position.z);
        z.Sort();
        return z;
    }
}
