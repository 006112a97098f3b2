// Does the engine's part for the game's scripts: builds the Splash and Game scenes in code, as their
// editor scenes would hold them, with blank placeholders for the art; runs the frames and loads the
// level that a script asks for; presses the menu buttons; and tells what the screen would show. The
// example and the tests both run it.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class Scenes
{
    /// <summary>
    /// The buttons of the menus, each calling the SpawnManager method of its name.
    /// </summary>
    private static readonly string[] Buttons = { "MineMode", "SurvivalMode", "Pause", "Resume", "Restart", "StopGame", "BackPressed", "MusicOnOff", "SFXOnOff", "LeftRightPressed", "GiftApp", "ShareAndWin" };

    public static TV_Controller controller = TV_Controller.KEYBOARD;
    public static GameObject player;
    public static GameObject gamePlay;

    public static SpawnManager Spawn
    {
        get { return (SpawnManager)gamePlay.GetComponent("SpawnManager"); }
    }

    public static void Load(string level)
    {
        Host.Clear();
        player = null;
        gamePlay = null;
        if (level == "Game")
            BuildGame();
        else
            new GameObject("Splash").AddComponent<SplashScript>();
    }

    /// <summary>
    /// Runs frames, loading the level that a script asks for, until the count is done or the game
    /// asks to quit.
    /// </summary>
    public static void Frames(int count)
    {
        for (int i = 0; i < count && !Application.quitAsked; i++)
        {
            Host.Frame();
            if (Application.levelToLoad != null)
            {
                string level = Application.levelToLoad;
                Application.levelToLoad = null;
                Load(level);
            }
        }
    }

    public static void SetController(TV_Controller value)
    {
        controller = value;
        if (player) ((PlayerScript)player.GetComponent("PlayerScript")).currentController = value;
    }

    /// <summary>
    /// Presses a menu button as the scene's buttons do: a toggle moves to its other state, the ones
    /// that start or resume a run also dismiss the menu panel, and Pause brings in the pause menu.
    /// False for no such button.
    /// </summary>
    public static bool Press(string button)
    {
        if (Array.IndexOf(Buttons, button) < 0 || gamePlay == null) return false;
        GameObject toggle = button == "MusicOnOff" ? Spawn.musicOnButton : button == "SFXOnOff" ? Spawn.sfxOnButton : null;
        if (toggle) ((UIStateToggleBtn)toggle.GetComponent("UIStateToggleBtn")).SetToggleState(Toggle(toggle) == "On" ? "Off" : "On");
        gamePlay.SendMessage(button);
        if (button == "SurvivalMode" || button == "MineMode" || button == "Restart" || button == "Resume") Spawn.gamePlayMenu.Dismiss();
        if (button == "Pause") Spawn.gamePlayMenu.BringIn("Pause Menu");
        return true;
    }

    /// <summary>
    /// A button that only brings in a panel. False for no such panel.
    /// </summary>
    public static bool Panel(string name)
    {
        if (gamePlay == null) return false;
        Spawn.gamePlayMenu.BringIn(name);
        return Spawn.gamePlayMenu.CurrentPanel && Spawn.gamePlayMenu.CurrentPanel.name == name;
    }

    public static string Report()
    {
        if (gamePlay == null) return string.Format("t={0:0.00} splash", Host.time);
        SpawnManager spawn = Spawn;
        PlayerScript craft = (PlayerScript)player.GetComponent("PlayerScript");
        CountDown count = (CountDown)player.GetComponent("CountDown");
        string music = (spawn.MenuMusic.isPlaying ? "menu" : "") + (count.GameMusic.isPlaying ? "game" : "");
        return string.Format("t={0:0.00} panel={1} score={2} speed={3:0} pos={4} countdown={5} gameover={6} survivalHigh={7} mineHigh={8} best={9} music={10} sfx={11} side={12} playing={13} ahead={14}",
            Host.time, Current(spawn.gamePlayMenu), Text(spawn.currScore), craft.speed,
            player.transform.position, count.countDown, spawn.gameOver, Text(spawn.SurvivalHighScore), Text(spawn.MineModeHighScore),
            Text(spawn.GameOverHighestScore), Toggle(spawn.musicOnButton), Toggle(spawn.sfxOnButton), Text(spawn.leftRightText),
            music == "" ? "none" : music, Ahead());
    }

    /// <summary>
    /// The nearest layer-8 box that the craft has not yet passed, so that a player can steer by it.
    /// </summary>
    private static string Ahead()
    {
        string nearest = "none";
        float nearestZ = float.MaxValue;
        foreach (GameObject o in Host.objects)
        {
            BoxCollider box = o.GetComponent<BoxCollider>();
            if (o.layer != 8 || box == null || !o.activeInHierarchy) continue;
            Vector3 center;
            Vector3 size;
            box.WorldBox(out center, out size);
            if (center.z + size.z / 2 < player.transform.position.z || center.z >= nearestZ) continue;
            nearestZ = center.z;
            nearest = "centre " + center + " size " + size;
        }
        return nearest;
    }

    /// <summary>
    /// The name of the manager's current panel, or "none".
    /// </summary>
    internal static string Current(UIPanelManager manager)
    {
        return manager.CurrentPanel ? manager.CurrentPanel.name : "none";
    }

    internal static string Text(GameObject label)
    {
        return ((SpriteText)label.GetComponent("SpriteText")).Text;
    }

    internal static string Toggle(GameObject button)
    {
        return ((UIStateToggleBtn)button.GetComponent("UIStateToggleBtn")).state;
    }

    private static void BuildGame()
    {
        player = Thing("Player", 0, 0, 0);
        player.transform.eulerAngles = new Vector3(20, 180, 0);
        player.AddComponent<Rigidbody>();
        player.AddComponent<BoxCollider>();
        PlayerScript craft = player.AddComponent<PlayerScript>();
        CountDown count = player.AddComponent<CountDown>();
        gamePlay = Thing("GamePlay", 0, 0, 0);
        SpawnManager spawn = gamePlay.AddComponent<SpawnManager>();
        GameObject mainCamera = Thing("Main Camera", 0, 2, -8);
        mainCamera.tag = "MainCamera";
        mainCamera.AddComponent<Camera>();
        MyCamera follow = mainCamera.AddComponent<MyCamera>();
        follow.player = player;
        follow.spawnManager = gamePlay;

        craft.currentController = controller;
        craft.spawnManager = gamePlay;
        craft.cam = mainCamera;
        craft.joyStickTransform = Thing("JoyStick", 85, -50, 0).transform;
        craft.joyStickTop = Thing("JoyStickTop", 85, -50, 0).transform;
        craft.crashParticle = Host.Prefab(Thing("CrashParticle", 0, 0, 0));
        craft.CrashSFX = player.AddComponent<AudioSource>();
        craft.PowerUPSFX = player.AddComponent<AudioSource>();
        count.GameMusic = player.AddComponent<AudioSource>();
        count.spawnManager = gamePlay;

        // The obstacles block half of the 12 x 12 tunnel, above or below the middle, or its middle;
        // a turn of 90 degrees makes the halves left and right.
        Dictionary<string, GameObject> parts = new Dictionary<string, GameObject>();
        string[] obstacles = { "t1ob0", "t1ob1", "t1ob2", "t1ob3", "t1ob4", "t1ob5", "t2ob0", "t2ob1", "t2ob2", "t2ob3", "t2ob4", "t3ob0", "t3ob1", "t3ob2", "t3ob3", "t3ob4", "t3ob5" };
        for (int i = 0; i < obstacles.Length; i++)
        {
            GameObject obstacle = Thing(obstacles[i], 0, 0, 0);
            if (obstacles[i] == "t1ob1") obstacle.tag = "T1O1";
            GameObject part = Box("Part", 8, new Vector3(0, i % 3 == 0 ? -3 : i % 3 == 1 ? 3 : 0, 0), i % 3 == 2 ? new Vector3(6, 6, 1) : new Vector3(12, 6, 1));
            part.AddComponent<ObsticleScript>();
            part.transform.parent = obstacle.transform;
            parts[obstacles[i]] = Host.Prefab(obstacle);
        }
        for (int i = 0; i < 3; i++) parts["mine" + i] = Host.Prefab(Box("Mine", 8, Vector3.zero, new Vector3(1, 1, 1)));
        string[] sections = { "t1t0", "t1t1", "t1t2", "t1t3", "t2t0", "t2t1", "t2t2", "t3t0", "t3t1", "t3t2", "t3t3", "t3t4", "t3t5", "t3t6" };
        foreach (string name in sections)
        {
            GameObject section = Thing(name, 0, 0, 0);
            if (name == "t2t1") section.tag = "T2TH2";
            Tunnel tunnel = section.AddComponent<Tunnel>();
            foreach (KeyValuePair<string, GameObject> prefab in parts) typeof(Tunnel).GetField(prefab.Key).SetValue(tunnel, prefab.Value);
            typeof(SpawnManager).GetField(name).SetValue(spawn, Host.Prefab(section));
        }
        spawn.prevTunnel = spawn.t1t0;
        spawn.power2 = Host.Prefab(Box("Power", 14, Vector3.zero, new Vector3(2, 2, 2)));
        ((BoxCollider)spawn.power2.GetComponent("BoxCollider")).isTrigger = true;
        GameObject shade = Thing("BlackShade", 0, 0, 0);
        shade.AddComponent<Renderer>().material = new Material { color = new Color(0, 0, 0, 1) };
        spawn.blackShadePrefabRef = Host.Prefab(shade);

        spawn.gamePlayMenu = Panels("GamePlayMenu", "Main Menu", "Pause Menu", "GameOverMenu", "HighScoreMenu");
        spawn.ReadyGoManager = Panels("ReadyGoManager", "Ready", "Go");
        foreach (string name in new[] { "currScore", "finalScore", "leftRightText", "MineModeHighScore", "SurvivalHighScore", "GameOverHighestScore", "DebugText", "DebugText2", "DestanceText" })
        {
            GameObject label = Thing(name, 0, 0, 0);
            label.AddComponent<SpriteText>();
            typeof(SpawnManager).GetField(name).SetValue(spawn, label);
        }
        foreach (string name in new[] { "MenuBackgroundLayerBright", "facebookList", "HideThisOnScreenShot", "particleStars", "ScreenShotBox", "musicOnButton", "sfxOnButton" })
        {
            typeof(SpawnManager).GetField(name).SetValue(spawn, Thing(name, 0, 0, 0));
        }
        spawn.musicOnButton.AddComponent<UIStateToggleBtn>();
        spawn.sfxOnButton.AddComponent<UIStateToggleBtn>();
        spawn.flashingShip = new Material { color = new Color(1, 1, 1, 0) };
        spawn.MenuMusic = Thing("MenuMusic", 0, 0, 0).AddComponent<AudioSource>();
        spawn.facebookFunctions = Thing("FacebookFunctions", 0, 0, 0);
        spawn.facebookFunctions.AddComponent<FacebookSharing>();

        GameObject controllerCamera = Thing("ControllerCamera", 0, 0, -1000);
        controllerCamera.tag = "ControllerCamera";
        controllerCamera.AddComponent<Camera>();
        Box("PointerSurface", 0, new Vector3(0, 0, -990), new Vector3(4000, 4000, 1));
        Thing("TunnelCollider", 0, 0, 0).AddComponent<TunnelCollider>().target = player.transform;
        Thing("ScreenHeightAdjustment", 0, 0, 0).AddComponent<ScreenHeightAdjustment>();
    }

    private static GameObject Thing(string name, float x, float y, float z)
    {
        GameObject thing = new GameObject(name);
        thing.transform.position = new Vector3(x, y, z);
        return thing;
    }

    private static GameObject Box(string name, int layer, Vector3 position, Vector3 size)
    {
        GameObject box = Thing(name, position.x, position.y, position.z);
        box.layer = layer;
        box.AddComponent<BoxCollider>().size = size;
        return box;
    }

    private static UIPanelManager Panels(string name, params string[] panels)
    {
        UIPanelManager manager = Thing(name, 0, 0, 0).AddComponent<UIPanelManager>();
        foreach (string panel in panels) Thing(panel, 0, 0, 0).AddComponent<UIPanel>().transform.parent = manager.transform;
        return manager;
    }
}
