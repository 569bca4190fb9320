/*
 * Copies a target's position, and optionally its forward direction, onto this object once per
 * frame through a coroutine started in Start.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class FollowTransform : MonoBehaviour
{
    public Transform targetTransform;
    public bool faceForward;
    private Transform thisTransform;

    public FollowTransform()
    {
    }

    public virtual void Start()
    {
        thisTransform = this.transform;
        StartCoroutine("CustomUpdate");
    }

    public virtual IEnumerator CustomUpdate()
    {
        while (true)
        {
            // The coroutine yields before copying, so the first copy happens a frame after Start,
            // and each copy comes after that frame's Update calls.
            yield return null;
            thisTransform.position = targetTransform.position;
            if (faceForward)
            {
                thisTransform.forward = targetTransform.forward;
            }
        }
    }

    public virtual void Main()
    {
    }
}
