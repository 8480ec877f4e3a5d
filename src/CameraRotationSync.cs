using System;
using Boo.Lang.Runtime;
using UnityEngine;

[Serializable]
public class CameraRotationSync : MonoBehaviour
{
    public Transform mainCamera;

    public CameraRotationSync()
    {
    }

    /// <summary>
    /// mainCamera must be assigned, and only rotation is copied, never position.
    /// </summary>
    public virtual void Update()
    {
        ((Component) this).transform.rotation = this.mainCamera.rotation;
    }
}
