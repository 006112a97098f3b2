/*
 * Runs the menus, the saved settings and the endless stream of tunnels in the game scene. Start
 * loads settings and high scores through P31Prefs and shows the main menu with the player
 * inactive. MineMode or SurvivalMode sets the static mode flag and calls Restart, which resets the
 * player and lays down three tunnels. During play, each Tunnel that falls behind the player sets
 * PlayerScript.spawn, and Update answers by placing one new tunnel 65 units further along z and
 * clearing the flag. currMenuMode decides which panel BackPressed returns to, and SetHighScores
 * saves the play count and the best score for each mode.
 */
using System;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class SpawnManager : UnityEngine.MonoBehaviour
{
    /// <summary>
    /// The t1*, t2* and t3* prefabs are the tunnel choices for themes 0, 1 and 2, and GetTunnel
    /// picks among 4, 3 and 7 of them.
    /// </summary>
    public GameObject t1t0;
    public GameObject t1t1;
    public GameObject t1t2;
    public GameObject t1t3;
    public GameObject t2t0;
    public GameObject t2t1;
    public GameObject t2t2;
    public GameObject t3t0;
    public GameObject t3t1;
    public GameObject t3t2;
    public GameObject t3t3;
    public GameObject t3t4;
    public GameObject t3t5;
    public GameObject t3t6;
    /// <summary>
    /// Z at which the next tunnel is placed; it grows by 65 per tunnel and Restart sets it back to
    /// 0.
    /// </summary>
    public float lastTunnelPosition;
    [NonSerialized]
    public static GameObject player;
    /// <summary>
    /// Tunnel theme 0, 1 or 2. Update advances it every 21 spawned tunnels and copies it into
    /// PlayerScript, where each new Tunnel reads it.
    /// </summary>
    public int currTheme;
    public bool gameOver;
    public GameObject power2;
    [NonSerialized]
    public static int currMenuMode;
    [NonSerialized]
    public static bool mineMode;
    /// <summary>
    /// Holds the tunnel instances this class creates, so that Restart can destroy them.
    /// </summary>
    public UnityScript.Lang.Array tunnelList;
    /// <summary>
    /// Tunnels spawned since the last theme change; at 21 the theme advances.
    /// </summary>
    private int passedTunnels;
    public UIPanelManager gamePlayMenu;
    public UIPanelManager ReadyGoManager;
    public GameObject MenuBackgroundLayerBright;
    public GameObject currScore;
    public GameObject finalScore;
    [NonSerialized]
    public static int currScoreInt;
    public GameObject leftRightText;
    [NonSerialized]
    public static bool controllerLeft;
    public GameObject MineModeHighScore;
    public GameObject SurvivalHighScore;
    public GameObject GameOverHighestScore;
    [NonSerialized]
    public static int mineHigh;
    /// <summary>
    /// Power-up cooldown counted in spawned tunnels: each spawn lowers it by one, and a new
    /// power-up sets it to 10.
    /// </summary>
    public int slowCounter;
    public Material flashingShip;
    /// <summary>
    /// Change in alpha per second for the flashing ship material on the main menu; its sign flips
    /// when alpha reaches 0 or 1.
    /// </summary>
    public float flashSpeed;
    [NonSerialized]
    public static bool music;
    [NonSerialized]
    public static bool sfx;
    public GameObject musicOnButton;
    public GameObject sfxOnButton;
    public AudioSource MenuMusic;
    public GameObject blackShadePrefabRef;
    public GameObject facebookList;
    public bool postedImage;
    public GameObject DebugText;
    public GameObject DebugText2;
    public GameObject facebookFunctions;
    /// <summary>
    /// Panel name seen on the previous frame, so Update acts only once per panel change.
    /// </summary>
    public string prevMenuName;
    public GameObject prevTunnel;
    /// <summary>
    /// Calls left before GetTunnel picks a new prefab instead of repeating prevTunnel.
    /// </summary>
    public int sameCounter;
    public GameObject HideThisOnScreenShot;
    public GameObject particleStars;
    public GameObject ScreenShotBox;
    public GameObject DestanceText;
    
    public SpawnManager()
    {
        tunnelList = new UnityScript.Lang.Array();
        flashSpeed = 1f;
        // On the first frame that has a current panel, any panel name other than this one counts
        // as a change.
        prevMenuName = "what";
        sameCounter = 3;
    }
    
    static SpawnManager()
    {
    }
    
    /// <summary>
    /// Flips the music setting, starts or stops the menu track to match, and saves the choice.
    /// </summary>
    public virtual void MusicOnOff()
    {
        if(music)
        {
            music = false;
            MenuMusic.Stop();
        }
        else
        {
            music = true;
            MenuMusic.Play();
        }
        P31Prefs.setBool("MenuMusicB",music);
    }
    
    /// <summary>
    /// Only flips and saves the flag; no sound is started or stopped here.
    /// </summary>
    public virtual void SFXOnOff()
    {
        if(sfx)
        {
            sfx = false;
        }
        else
        {
            sfx = true;
        }
        P31Prefs.setBool("SoundEffectsB",sfx);
    }
    
    public virtual void Start()
    {
        facebookList.SetActive(false);
        postedImage = P31Prefs.getBool("postedfb");
        Debug.Log("postedfb " + postedImage);
        GlobalStuff.GameTimesPlayed = P31Prefs.getInt("timesPlayed");
        // On a first run with no saved music key, both sound settings are saved as on before being
        // read back below.
        if(GlobalStuff.GameTimesPlayed == 0 && !P31Prefs.hasKey("MenuMusicB"))
        {
            P31Prefs.setBool("MenuMusicB",true);
            P31Prefs.setBool("SoundEffectsB",true);
        }
        ((SpriteText)DebugText.GetComponent("SpriteText")).Text = GlobalStuff.GameTimesPlayed.ToString();
        
        music = P31Prefs.getBool("MenuMusicB");
        sfx = P31Prefs.getBool("SoundEffectsB");
        
        // Sets each toggle button to match the loaded flag, so the buttons and the flags agree.
        if(music)
            ((UIStateToggleBtn)musicOnButton.GetComponent("UIStateToggleBtn")).SetToggleState("On");
        else
            ((UIStateToggleBtn)musicOnButton.GetComponent("UIStateToggleBtn")).SetToggleState("Off");
        
        if(sfx)
            ((UIStateToggleBtn)sfxOnButton.GetComponent("UIStateToggleBtn")).SetToggleState("On");
        else
            ((UIStateToggleBtn)sfxOnButton.GetComponent("UIStateToggleBtn")).SetToggleState("Off");
        
        if(music)
            MenuMusic.Play();
        
        // Starts the ship flash fading in at 2 alpha per second.
        flashSpeed = 2f;
        slowCounter = 0;
        Input.multiTouchEnabled = false;
        gamePlayMenu.BringIn("Main Menu");
        player = GameObject.Find("Player");
        // The player stays inactive until Restart activates it for a run.
        player.active = false;
        currMenuMode = 0;
        controllerLeft = P31Prefs.getBool("controllerLeft");
        mineHigh = P31Prefs.getInt("mineHigh");
        ((SpriteText)MineModeHighScore.GetComponent("SpriteText")).Text = mineHigh.ToString();
        GlobalStuff.survivalHigh = P31Prefs.getInt("survivalHigh");
        ((SpriteText)SurvivalHighScore.GetComponent("SpriteText")).Text = GlobalStuff.survivalHigh.ToString();
        // false shows "Right" and true shows "Left", matching the label that LeftRightPressed
        // sets.
        if(!controllerLeft)
        {
            ((SpriteText)leftRightText.GetComponent("SpriteText")).Text = "Right";
            controllerLeft = false;
        }
        else
        {
            ((SpriteText)leftRightText.GetComponent("SpriteText")).Text = "Left";
            controllerLeft = true;
        }
    }
    
    /// <summary>
    /// Counts one more play and saves the count. Requests the image post once, when its conditions
    /// hold. Updates the high score of the current mode only when it is beaten.
    /// </summary>
    public virtual void SetHighScores()
    {
        Debug.Log("times : " + GlobalStuff.GameTimesPlayed);
        GlobalStuff.GameTimesPlayed++;
        
        // All three must hold: a score of at least 150, at least four plays counting this one, and
        // no earlier post. The saved flag keeps the request from repeating in later sessions.
        if(currScoreInt >= 150 && GlobalStuff.GameTimesPlayed >= 4 && !postedImage)
        {
            facebookFunctions.SendMessage("PostImage");
            postedImage = true;
            P31Prefs.setBool("postedfb",postedImage);
        }
        P31Prefs.setInt("timesPlayed",GlobalStuff.GameTimesPlayed);
        
        if(mineMode)
        {
            // The test is strictly greater, so tying a record changes nothing.
            if(currScoreInt > mineHigh)
            {
                mineHigh = currScoreInt;
                P31Prefs.setInt("mineHigh",currScoreInt);
            }
            ((SpriteText)GameOverHighestScore.GetComponent("SpriteText")).Text = mineHigh.ToString();
        }
        else
        {
            if(currScoreInt > GlobalStuff.survivalHigh)
            {
                GlobalStuff.survivalHigh = currScoreInt;
                P31Prefs.setInt("survivalHigh",currScoreInt);
                // Only a new survival record is sent on; a mine-mode record is only saved.
                facebookFunctions.SendMessage("PostScore", GlobalStuff.survivalHigh);
            }
            ((SpriteText)GameOverHighestScore.GetComponent("SpriteText")).Text = GlobalStuff.survivalHigh.ToString();
        }
        ((SpriteText)MineModeHighScore.GetComponent("SpriteText")).Text = mineHigh.ToString();
        ((SpriteText)SurvivalHighScore.GetComponent("SpriteText")).Text = GlobalStuff.survivalHigh.ToString();
        
        // Flushes all the values set above to storage in one step.
        P31Prefs.synchronize();
    }
    
    /// <summary>
    /// Shows the panel that matches currMenuMode; any other value leaves the menus as they are.
    /// </summary>
    public virtual void BackPressed()
    {
        if(currMenuMode == 0)
        {
            MenuBackgroundLayerBright.active = true;
            gamePlayMenu.BringIn("Main Menu");
            CountDown.help = true;
        }
        else if(currMenuMode == 1)
        {
            gamePlayMenu.BringIn("Pause Menu");
        }
        else if(currMenuMode == 2)
        {
            gamePlayMenu.BringIn("GameOverMenu");
        }
    }
    
    public virtual void ShowFacebookList()
    {
        facebookList.SetActive(true);
    }

    public virtual void Update()
    {
        // A static flag set outside this class is handled here on the next frame; ShareAndWin
        // clears it as well.
        if(GlobalStuff.ShareAndWin)
        {
            ShareAndWin();
            GlobalStuff.ShareAndWin = false;
        }
        
        // Escape, which is also the Android back button, quits from any screen.
        if (Input.GetKeyDown (KeyCode.Escape)) {
            Application.Quit();
        }
        if(gamePlayMenu.CurrentPanel)
        {
            // Runs once per panel change. The list is hidden, then shown again 0.7 seconds later
            // on the main menu and game-over panels, and the survival high score label is
            // refreshed for the high score panel.
            if(prevMenuName != gamePlayMenu.CurrentPanel.name)
            {
                prevMenuName = gamePlayMenu.CurrentPanel.name;
                facebookList.SetActive(false);
                if(gamePlayMenu.CurrentPanel.name == "Main Menu")
                    Invoke("ShowFacebookList", .7f);
                else if(gamePlayMenu.CurrentPanel.name == "GameOverMenu")
                    Invoke("ShowFacebookList", .7f);
                
                if(gamePlayMenu.CurrentPanel.name == "HighScoreMenu")
                {
                    ((SpriteText)SurvivalHighScore.GetComponent("SpriteText")).Text = GlobalStuff.survivalHigh.ToString();
                }
            }
            
            // While the main menu shows, currMenuMode is held at 0 and the ship's alpha swings up
            // and down. At 2 per second it goes from 0 to 1 in about half a second, then back.
            if(gamePlayMenu.CurrentPanel.name == "Main Menu")
            {
                currMenuMode = 0;
                Color shipColor = flashingShip.color;
                shipColor.a += flashSpeed * Time.deltaTime;
                flashingShip.color = shipColor;
                if(flashingShip.color.a >= 1) flashSpeed = -2f;
                if(flashingShip.color.a <= 0) flashSpeed = 2f;
            }
        }
        
        ((SpriteText)currScore.GetComponent("SpriteText")).Text = currScoreInt.ToString();
        ((SpriteText)finalScore.GetComponent("SpriteText")).Text = currScoreInt.ToString();
        
        // Unity's object test, which is false when no player was found or the player was
        // destroyed.
        if(player)
        {
            // The theme cycles 0, 1, 2, 0, changing every 21 spawned tunnels.
            if(passedTunnels == 21)
            {
                passedTunnels = 0;
                currTheme++;
            }
            if(currTheme == 3)
            {
                currTheme = 0;
            }
            
            ((PlayerScript)player.GetComponent("PlayerScript")).currTheme = currTheme;
            // A Tunnel sets this when it drops more than 35 units behind the player. One new
            // tunnel replaces it and the flag is cleared.
            if(((PlayerScript)player.GetComponent("PlayerScript")).spawn)
            {
                passedTunnels++;
                GameObject tunnel = GetTunnel();
                GameObject instance = (GameObject)UnityEngine.Object.Instantiate(tunnel, tunnel.transform.position, tunnel.transform.rotation);
                Vector3 position = instance.transform.position;
                // Keeps the prefab's x and y and moves it only along z, to the next slot.
                position.z = lastTunnelPosition;
                instance.transform.position = position;
                lastTunnelPosition = lastTunnelPosition + 65;
                tunnelList.Push(instance);
                
                ((PlayerScript)player.GetComponent("PlayerScript")).spawn = false;
                slowCounter--;
                // Once the score passes 300, each spawn has a 1 in 8 chance of a power-up, but
                // never within 10 spawns of the last one.
                if(currScoreInt > 300 && UnityEngine.Random.Range(0, 8) == 0 && slowCounter <= 0)
                {
                    // Range with int bounds excludes the maximum, so rand runs from 0 to 6. Values
                    // 0 to 3 put the power-up at a diagonal offset of 3 on both axes, so rand 2
                    // gives (3, -3); values 4 to 6 leave it at (0, 0).
                    int rand = UnityEngine.Random.Range(0, 7);
                    int radius = 3;
                    int x = 0;
                    int y = 0;
                    if(rand == 0)
                    {
                        x += radius;
                        y += radius;
                    }
                    else if(rand == 1)
                    {
                        x -= radius;
                        y -= radius;
                    }
                    else if(rand == 2)
                    {
                        x += radius;
                        y -= radius;
                    }
                    else if(rand == 3)
                    {
                        x -= radius;
                        y += radius;
                    }
                    
                    slowCounter = 10;
                    // Placed at the z where the new tunnel begins.
                    UnityEngine.Object.Instantiate(power2, new Vector3(x, y, instance.transform.position.z), power2.transform.rotation);
                }
            }
        }
    }
    
    /// <summary>
    /// The flag is set before Restart so the tunnels Restart creates already use mine mode.
    /// </summary>
    public virtual void MineMode()
    {
        mineMode = true;
        Restart();
    }
    
    public virtual void SurvivalMode()
    {
        mineMode = false;
        Restart();
    }
    
    /// <summary>
    /// Ends the run without a game-over screen: with currMenuMode at 0, BackPressed brings in the
    /// main menu.
    /// </summary>
    public virtual void StopGame()
    {
        player.active = false;
        currMenuMode = 0;
        BackPressed();
    }
    
    public virtual void Pause()
    {
        // A time scale of 0 stops time-based movement and physics until Resume sets it back to 1.
        // The game track is paused rather than stopped, so it picks up where it left off.
        Time.timeScale = 0;
        currMenuMode = 1;
        if(music)
        {
            ((CountDown)player.GetComponent("CountDown")).GameMusic.Pause();
            MenuMusic.Play();
        }
    }
    
    public virtual void Resume()
    {
        Time.timeScale = 1;
        if(music)
        {
            ((CountDown)player.GetComponent("CountDown")).GameMusic.Play();
            MenuMusic.Stop();
        }
    }

    /// <summary>
    /// Starts a new run. It activates the player, resets its transform, velocity, countdown and
    /// script, destroys the old tunnels, and lays new ones at z 0, 65 and 130, which leaves
    /// lastTunnelPosition at 195. currTheme and passedTunnels are not reset, so the theme carries
    /// on from the previous run.
    /// </summary>
    public virtual void Restart()
    {
        player.active = true;
        ((PlayerScript)player.GetComponent("PlayerScript")).SetJoyStick();
        MenuBackgroundLayerBright.active = false;
        currScoreInt = 0;
        Time.timeScale = 1;
        gameOver = false;
        player.transform.position = Vector3.zero;
        player.transform.eulerAngles = new Vector3(20, 180, 0);
        player.rigidbody.velocity = Vector3.zero;
        ((CountDown)player.GetComponent("CountDown")).ReStart();
        ((PlayerScript)player.GetComponent("PlayerScript")).Restart();
        lastTunnelPosition = 0;
        for (int i = 0; i < tunnelList.length; i++)
        {
            Destroy(tunnelList[i] as UnityEngine.Object);
        }
        // Three tunnels are placed ahead before any spawn request. Tunnel treats the first one, at
        // z 0, in its own way.
        for (int i = 0; i < 3; i++)
        {
            GameObject tunnel = GetTunnel();
            GameObject instance = (GameObject)UnityEngine.Object.Instantiate(tunnel, tunnel.transform.position, tunnel.transform.rotation);
            Vector3 position = instance.transform.position;
            position.z = lastTunnelPosition;
            instance.transform.position = position;
            lastTunnelPosition = lastTunnelPosition + 65;
            tunnelList.Push(instance);
        }
    }
    
    /// <summary>
    /// Returns the previous prefab on two of every three calls and a random prefab of the current
    /// theme on the third. For example, with sameCounter at 3, the first two calls repeat
    /// prevTunnel and the third resets the counter to 3 and picks a new prefab.
    /// </summary>
    public virtual GameObject GetTunnel()
    {
        sameCounter--;
        if(sameCounter > 0) return prevTunnel;
        else sameCounter = 3;
        
        GameObject result = null;
        int randomnumber;
        if(currTheme == 0)
        {
            // Range(0, 4) gives 0 to 3, one value per prefab of this theme, so each prefab is
            // equally likely.
            randomnumber = UnityEngine.Random.Range(0, 4);
            if(randomnumber == 0)
                result = t1t0;
            else if(randomnumber == 1)
                result = t1t1;
            else if(randomnumber == 2)
                result = t1t2;
            else if(randomnumber == 3)
                result = t1t3;
        }
        else if(currTheme == 1)
        {
            randomnumber = UnityEngine.Random.Range(0, 3);
            if(randomnumber == 0)
                result = t2t0;
            else if(randomnumber == 1)
                result = t2t1;
            else if(randomnumber == 2)
                result = t2t2;
        }
        else if(currTheme == 2)
        {
            randomnumber = UnityEngine.Random.Range(0, 7);
            if(randomnumber == 0)
                result = t3t0;
            else if(randomnumber == 1)
                result = t3t1;
            else if(randomnumber == 2)
                result = t3t2;
            else if(randomnumber == 3)
                result = t3t3;
            else if(randomnumber == 4)
                result = t3t4;
            else if(randomnumber == 5)
                result = t3t5;
            else if(randomnumber == 6)
                result = t3t6;
        }
        // Remembered so that the next two calls return the same prefab.
        prevTunnel = result;
        return result;
    }
    
    /// <summary>
    /// Hides one element, shows the screenshot box and shifts three labels by 45 units, then asks
    /// facebookFunctions for the screenshot. DoneScreenShot undoes each of these changes two
    /// seconds later.
    /// </summary>
    public virtual void ShareAndWin()
    {
        GlobalStuff.ShareAndWin = false;
        HideThisOnScreenShot.SetActive(false);
        ScreenShotBox.SetActive(true);
        
        Vector3 distancePosition = DestanceText.transform.localPosition;
        // These shifts must stay equal and opposite to the ones in DoneScreenShot, or the layout
        // drifts a little with each share.
        distancePosition.x += 45;
        DestanceText.transform.localPosition = distancePosition;
        
        Vector3 highestScorePosition = GameOverHighestScore.transform.localPosition;
        highestScorePosition.x -= 45;
        GameOverHighestScore.transform.localPosition = highestScorePosition;
        
        Vector3 starsPosition = particleStars.transform.localPosition;
        starsPosition.x += 45;
        particleStars.transform.localPosition = starsPosition;
     
        
        Debug.Log("sending messege");
        facebookFunctions.SendMessage("SendScreenShot");
        // Invoke runs on scaled time, so the restore waits for as long as Time.timeScale is 0.
        Invoke("DoneScreenShot", 2);
    }
    
    public virtual void DoneScreenShot()
    {
        ScreenShotBox.SetActive(false);
        
        Vector3 distancePosition = DestanceText.transform.localPosition;
        distancePosition.x -= 45;
        DestanceText.transform.localPosition = distancePosition;
        
        Vector3 highestScorePosition = GameOverHighestScore.transform.localPosition;
        highestScorePosition.x += 45;
        GameOverHighestScore.transform.localPosition = highestScorePosition;
        
        Vector3 starsPosition = particleStars.transform.localPosition;
        starsPosition.x -= 45;
        particleStars.transform.localPosition = starsPosition;
        
        HideThisOnScreenShot.SetActive(true);
    }

    /// <summary>
    /// Flips the controller side, updates its label and saves the choice.
    /// </summary>
    public virtual void LeftRightPressed()
    {
        if(controllerLeft)
        {
            controllerLeft = false;
            ((SpriteText)leftRightText.GetComponent("SpriteText")).Text = "Right";
            P31Prefs.setBool("controllerLeft", false);
        }
        else
        {
            ((SpriteText)leftRightText.GetComponent("SpriteText")).Text = "Left";
            controllerLeft = true;
            P31Prefs.setBool("controllerLeft", true);
        }
    }
    
    public virtual void GiftApp()
    {
        Application.OpenURL("https://buy.itunes.apple.com/WebObjects/MZFinance.woa/wa/giftSongsWizard?gift=1&salableAdamId=YOUR_APP_STORE_ID&productType=C&pricingParameter=STDQ&mt=8");
    }

    public virtual void Main()
    {
    }

}
