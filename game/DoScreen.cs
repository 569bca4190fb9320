/*
 * On click, waits one frame and then shows the screen chosen in the inspector.
 */
using System;
using UnityEngine;
using System.Collections;

[Serializable]
public class DoScreen : MonoBehaviour
{
    public tScreenType screen;

    public virtual IEnumerator OnClick()
    {
        yield return null;
        Globals.ShowScreen(screen);
    }

    public virtual void Main()
    {
        return;
    }
}
