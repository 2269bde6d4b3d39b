/*
 * Holds one background's settings: the shadow rotation and position, and the footstep sound type.
 */
using System;
using UnityEngine;
using ZendaRa;

[Serializable]
public class BackGroundConfig
{
    public float ShadowRotationX;
    public Vector3 ShadowPosition;
    public ToneType footStepSound;
}
