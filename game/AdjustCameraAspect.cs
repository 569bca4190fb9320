/*
 * Forces a fixed aspect ratio on a list of cameras and reapplies it when the screen orientation
 * changes. Awake applies it for the starting orientation. A coroutine started in Start then
 * compares Screen.orientation with prevOrientation each frame and calls AdjustAspect only on a
 * change.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class AdjustCameraAspect : MonoBehaviour
{
    public float aspectX;
    public float aspectY;
    public Camera[] cameras;
    /// <summary>
    /// Last orientation applied, so AdjustAspect reruns only when the screen differs from it.
    /// </summary>
    private ScreenOrientation prevOrientation;

    public AdjustCameraAspect()
    {
        aspectX = 1;
        aspectY = 1;
    }

    public virtual void Awake()
    {
        this.prevOrientation = Screen.orientation;
        this.AdjustAspect(prevOrientation);
    }

    public virtual void Start()
    {
        StartCoroutine("CustomUpdate");
    }

    public virtual IEnumerator CustomUpdate()
    {
        while (true)
        {
            if ((this.prevOrientation != Screen.orientation))
            {
                this.prevOrientation = Screen.orientation;
                this.AdjustAspect(prevOrientation);
            }

            yield return null;
        }
    }

    public virtual void AdjustAspect(ScreenOrientation orientation)
    {
        // A zero or negative ratio part leaves every camera unchanged.
        if (((aspectX > 0)
            && (aspectY > 0)))
        {
            int index = 0;
            Camera[] array = cameras;
            int length = array.Length;
            for (; (index < length); ++index)
            {
                // With aspectX 3 and aspectY 4, portrait gives 0.75 and landscape gives 4/3, about
                // 1.33. Other orientations, such as face up, leave the cameras as they are.
                if (((orientation == ScreenOrientation.Portrait)
                    || (orientation == ScreenOrientation.PortraitUpsideDown)))
                {
                    array[index].aspect = (aspectX / aspectY);
                    if (Globals.IsAdVersion())
                    {
                        // Viewport rects are normalized from the bottom left, so the camera keeps
                        // the full width and the lower 92 percent of the height.
                        array[index].rect = new Rect(0, 0, 1f, 0.92f);
                    }
                }
                else
                {
                    if (((orientation == ScreenOrientation.LandscapeLeft)
                        || ((orientation == ScreenOrientation.LandscapeLeft)
                        || (orientation == ScreenOrientation.LandscapeRight))))
                    {
                        array[index].aspect = (aspectY / aspectX);
                        if (Globals.IsAdVersion())
                        {
                            // The landscape case keeps the full height and the left 92 percent of
                            // the width.
                            array[index].rect = new Rect(0, 0, 0.92f, 1f);
                        }
                    }
                }
            }
        }
    }

    public virtual void Main()
    {
    }
}
