using System;
using UnityEngine;
using UnityScript.Lang;

/// <summary>
/// Holds the device's extra offset for the joystick's x; 0 unless something sets it.
/// </summary>
[Serializable]
public class MultiPlatForm : UnityEngine.MonoBehaviour
{
    [NonSerialized]
    public static int DeviceOffset;
}
