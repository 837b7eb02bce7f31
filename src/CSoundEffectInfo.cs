/*
 * Holds one cached effect clip for CSoundManager's dictSoundEffect.
 */
using UnityEngine;

public class CSoundEffectInfo
{
    public AudioClip audioClip;
}
