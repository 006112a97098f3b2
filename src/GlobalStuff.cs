/*
 * Holds three static values that any code can read or change without an instance, since they
 * belong to the class; its lifecycle methods are empty.
 */
using UnityEngine;

[System.Serializable]
public class GlobalStuff : MonoBehaviour
{

    [System.NonSerialized]
    public static int survivalHigh;

    [System.NonSerialized]
    public static bool ShareAndWin;

    [System.NonSerialized]
    public static int GameTimesPlayed;

    public void Start()
    {
    }

    public void Update()
    {
    }

    public void Main()
    {
    }
}
