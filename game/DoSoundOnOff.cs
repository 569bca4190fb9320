/*
 * Shows whether sound is on by swapping the material on one object, and toggles sound on click.
 * Turning sound off mutes the audio listener, saves the setting and stops music. Turning it on
 * restores the stored volume, saves the setting and resumes the current music.
 */
using System;
using UnityEngine;

[Serializable]
public class DoSoundOnOff : MonoBehaviour
{
    public GameObject objToggleSound;
    public Material materialOn;
    public Material materialOff;

    public virtual void Start()
    {
        if (!Globals.IsSoundEnabled()) {
            objToggleSound.renderer.material = materialOff;
        } else {
            objToggleSound.renderer.material = materialOn;
        }
        return;
    }

    public virtual void OnClick()
    {
        if (Globals.IsSoundEnabled()) {
            objToggleSound.renderer.material = materialOff;
            // Setting the listener volume to zero silences all audio, not only music.
            AudioListener.volume = 0;
            Globals.SetSoundEnabled(false);
            Globals.StopMusic();
        } else {
            objToggleSound.renderer.material = materialOn;
            AudioListener.volume = Globals.GetSoundVolume();
            Globals.SetSoundEnabled(true);
            Globals.PlayCurrentMusic();
        }
        return;
    }

    public virtual void Main()
    {
        return;
    }
}
