/*
 * Sorts the device into one of two size classes at startup, from its screen height in inches, and
 * keeps the result in a static field.
 */
using System;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class ScreenHeightAdjustment : UnityEngine.MonoBehaviour
{
    [NonSerialized]
    public static int deviceSize;

    public virtual void Start()
    {
        deviceSize = 1;
        // Pixels divided by dots per inch gives inches, so 1536 / 264 is about 5.8 and deviceSize
        // becomes 2.
        var size = Screen.height/Screen.dpi;
        if(size >= 5) deviceSize = 2;
    }

    public virtual void Update()
    {
    }

    public virtual void Main()
    {
    }

}
