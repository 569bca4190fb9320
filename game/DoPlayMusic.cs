/*
 * Starts playing the music type chosen in the inspector as soon as the component starts.
 */
using System;
using UnityEngine;

[Serializable]
public class DoPlayMusic : MonoBehaviour
{
    public tMusicType music;

    public virtual void Start()
    {
        Globals.PlayMusic(music);
        return;
    }

    public virtual void Main()
    {
        return;
    }
}
