using System;

/// <summary>
/// The controller that steers the craft.
/// </summary>
[Serializable]
public enum TV_Controller
{
    KEYBOARD,
    MOUSE,
    TOUCH,
    TILT,
    JOYSTIC_I,
    JOYSTIC_II
}
