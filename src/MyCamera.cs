using System;
using UnityEngine;
using UnityScript.Lang;

/// <summary>
/// The main camera. It follows the player along z at the distance it starts at; after a crash
/// (goBackBit) it backs away at goBackSpeed units a second until the next run starts.
/// </summary>
[Serializable]
public class MyCamera : UnityEngine.MonoBehaviour
{
    public GameObject player;
    public GameObject spawnManager;
    public bool goBackBit;
    public float goBackSpeed;
    public float distance;

    public virtual void Start()
    {
        distance = transform.position.z - player.transform.position.z;
    }

    public virtual void Update()
    {
        if(goBackBit && ((SpawnManager)spawnManager.GetComponent("SpawnManager")).gameOver == false)
        {
            goBackBit = false;
        }
        Vector3 position = transform.position;
        if(goBackBit)
            position.z = position.z - goBackSpeed * Time.deltaTime;
        else
            position.z = player.transform.position.z + distance;
        transform.position = position;
    }
}
