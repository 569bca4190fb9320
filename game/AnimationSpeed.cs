/*
 * Sets the playback speed of an Animation's default clip and shows its renderer only while the
 * animation plays. Start applies speed once, then a coroutine runs the checks every frame while
 * the object is active.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class AnimationSpeed : MonoBehaviour
{
    public Animation animationTarget;
    public float speed;

    public AnimationSpeed()
    {
        speed = 1f;
    }

    public virtual void Start()
    {
        animationTarget[animationTarget.clip.name].speed = speed;
        StartCoroutine("CheckAnimationSpeed");
    }

    public virtual IEnumerator CheckAnimationSpeed()
    {
        while (true)
        {
            if (this.transform.gameObject.active)
            {
                // Only in the editor is speed compared every frame, so inspector changes take
                // effect live. Builds keep the value set in Start.
                if (Application.isEditor && (speed != animationTarget[animationTarget.clip.name].speed))
                {
                    animationTarget[animationTarget.clip.name].speed = speed;
                }
            
                // Objects without a renderer skip the toggling; with one, the object is hidden
                // once playback stops.
                if (this.transform.gameObject.renderer != null)
                {
                    if (animationTarget.isPlaying && !this.transform.gameObject.renderer.enabled)
                    {
                        this.transform.gameObject.renderer.enabled = true;
                    }
                    if (!animationTarget.isPlaying && this.transform.gameObject.renderer.enabled)
                    {
                        this.transform.gameObject.renderer.enabled = false;
                    }
                }
            }
        
            yield return null;
        }
    }

    public virtual void Main()
    {
    }
}
