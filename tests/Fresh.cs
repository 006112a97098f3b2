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
}
