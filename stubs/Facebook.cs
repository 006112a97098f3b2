// Stand-in for the Facebook sharing component on SpawnManager's facebookFunctions object, which can't
// be had here: it prints what it would post, and uses no network.
using System;
using System.Collections.Generic;
using UnityEngine;

public class FacebookSharing : MonoBehaviour
{
    /// <summary>
    /// Host: what it would have posted, in order.
    /// </summary>
    public List<string> posts = new List<string>();

    public void PostImage()
    {
        Post("image");
    }

    public void PostScore(int score)
    {
        Post("score " + score);
    }

    public void SendScreenShot()
    {
        Post("screenshot");
    }

    private void Post(string what)
    {
        posts.Add(what);
        Console.WriteLine("Facebook would post: " + what);
    }
}
