using System;

/// <summary>
/// Whether the craft climbs or sinks in a physics step.
/// </summary>
[Serializable]
public enum accleration
{
    NONE,
    UP,
    DOWN
}
