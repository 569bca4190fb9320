/*
 * Shows one of two object groups to reflect whether music is on, and flips that setting on click.
 * Start, and a check one frame after each enable, choose the group from the stored setting. A
 * click swaps the groups, saves the new setting and stops or resumes the current music.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class DoMusicOnOff_NGUI : MonoBehaviour
{
    public GameObject[] objToggleOn;
    public GameObject[] objToggleOff;

    public virtual void Start()
    {
        if (!Globals.IsMusicEnabled()) {
            ToggleOff();
        } else {
            ToggleOn();
        }
        return;
    }

    public virtual void OnEnable()
    {
        // Both groups are hidden first, so neither shows in the frame before LateEnable picks one.
        foreach (var item in objToggleOn) {
            item.SetActiveRecursively(false);
        }
        foreach (var item in objToggleOff) {
            item.SetActiveRecursively(false);
        }
        StartCoroutine("LateEnable");
        return;
    }

    public virtual IEnumerator LateEnable()
    {
        // Waiting one frame lets the stored setting be read after enabling has finished.
        yield return null;
        if (!Globals.IsMusicEnabled()) {
            ToggleOff();
        } else {
            ToggleOn();
        }
    }

    public virtual void OnClick()
    {
        if (Globals.IsMusicEnabled()) {
            ToggleOff();
            Globals.SetMusicEnabled(false);
            Globals.StopMusic();
        } else {
            ToggleOn();
            Globals.SetMusicEnabled(true);
            Globals.PlayCurrentMusic();
        }
        return;
    }

    /// <summary>
    /// The off group is hidden before the on group is shown, so an object listed in both groups
    /// ends up active.
    /// </summary>
    public virtual void ToggleOn()
    {
        foreach (var item in objToggleOff) {
            item.SetActiveRecursively(false);
        }
        foreach (var item in objToggleOn) {
            item.SetActiveRecursively(true);
        }
        return;
    }

    /// <summary>
    /// The same order in reverse: an object in both groups ends up active here too.
    /// </summary>
    public virtual void ToggleOff()
    {
        foreach (var item in objToggleOn) {
            item.SetActiveRecursively(false);
        }
        foreach (var item in objToggleOff) {
            item.SetActiveRecursively(true);
        }
        return;
    }

    public virtual void Main()
    {
        return;
    }
}
