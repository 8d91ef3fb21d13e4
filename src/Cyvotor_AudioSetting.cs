/*
 * A clip and the volume scale that Cyvotor_AudioManager.Play passes to PlayOneShot.
 */
using System;
using UnityEngine;

[Serializable]
public class Cyvotor_AudioSetting
{
    public AudioClip clip;
    public float volume = 1;
}
