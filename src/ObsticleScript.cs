using System;
using UnityEngine;
using UnityScript.Lang;

/// <summary>
/// Sits on each part of an obstacle; Tunnel marks whether the obstacle was turned 90 degrees.
/// </summary>
[Serializable]
public class ObsticleScript : UnityEngine.MonoBehaviour
{
    public bool rotatedObject;
}
