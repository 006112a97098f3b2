/*
 * Shows the splash scene for two seconds of scaled time, then loads the scene named Game.
 */
using System;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class SplashScript : UnityEngine.MonoBehaviour
{
    public float timer;
    
    public SplashScript()
    {
        timer = 2f;
    }

    public virtual void Start()
    {
        timer = 2f;
    }

    public virtual void Update()
    {
        timer -= Time.deltaTime;
        if(timer <= 0)
        {
            Application.LoadLevel("Game");
            // Resetting the timer keeps the load from being requested again on every frame that
            // follows.
            timer = 2f;
        }
    }

    public virtual void Main()
    {
    }
}
