/*
 * Each frame, copies the assigned camera's world rotation onto this object.
 */
using System;
using UnityEngine;

[Serializable]
public class CameraRotationSync : MonoBehaviour
{
    public Transform mainCamera;

    public virtual void Update()
    {
        this.transform.rotation = this.mainCamera.rotation;
    }
}
