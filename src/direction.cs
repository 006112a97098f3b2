using System;

/// <summary>
/// The side the craft steers to in a physics step.
/// </summary>
[Serializable]
public enum direction
{
    STRAIGHT,
    LEFT,
    RIGHT
}
