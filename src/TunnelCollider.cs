using System;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class TunnelCollider : UnityEngine.MonoBehaviour
{
    public Transform target;
    
    /// <summary>
    /// Keeps this object at the same z as the target so it moves along with it, while x and y stay
    /// where they are.
    /// </summary>
    public virtual void Update()
    {
        if(target)
        {
            float zz = target.position.z;
            Vector3 zzz = ((Component)this).transform.position;
            float z1;
            zzz.z = z1 = zz;
            ((Component)this).transform.position = zzz;
        }
    }

    public virtual void Main()
    {
    }
}
