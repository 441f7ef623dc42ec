using System;
using UnityEngine;

/// <summary>
/// A sound effect as set up in the inspector: name must match an EGameSceneSound member.
/// </summary>
[Serializable]
public class SFXClip
{
    public string name;
    public AudioClip clip;
    public float volume = 1.0f;
}
