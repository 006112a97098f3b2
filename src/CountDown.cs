using System;
using UnityEngine;
using UnityScript.Lang;

/// <summary>
/// The count of 3 seconds before a run, on the Player. PlayerScript flies only once countDown is
/// false; from then on Pause, Resume and the crash handle the game music.
/// </summary>
[Serializable]
public class CountDown : UnityEngine.MonoBehaviour
{
    public bool countDown;
    public float timer;
    public AudioSource GameMusic;
    public GameObject spawnManager;
    [NonSerialized]
    public static bool help;

    /// <summary>
    /// Starts the count: the menu music stops and the "Ready" panel comes in.
    /// </summary>
    public virtual void ReStart()
    {
        countDown = true;
        timer = 3f;
        ((SpawnManager)spawnManager.GetComponent("SpawnManager")).MenuMusic.Stop();
        ((SpawnManager)spawnManager.GetComponent("SpawnManager")).ReadyGoManager.BringIn("Ready");
    }

    /// <summary>
    /// Counts Time.deltaTime, so a Pause holds the count. When it ends "Go" comes in and the game
    /// music plays if music is on.
    /// </summary>
    public virtual void Update()
    {
        if(countDown)
        {
            timer -= Time.deltaTime;
            if(timer <= 0)
            {
                countDown = false;
                ((SpawnManager)spawnManager.GetComponent("SpawnManager")).ReadyGoManager.BringIn("Go");
                if(SpawnManager.music)
                    GameMusic.Play();
            }
        }
    }
}
