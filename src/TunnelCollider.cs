/*
 * Keeps this object level with its target along z each frame while leaving its own x and y alone.
 * It stops following once target is unset or destroyed.
 */
using System;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class TunnelCollider : UnityEngine.MonoBehaviour
{
    public Transform target;
    
    public virtual void Update()
    {
        if(target)
        {
            Vector3 position = transform.position;
            position.z = target.position.z;
            transform.position = position;
        }
    }

    public virtual void Main()
    {
    }
}
