/*
 * Slides a set of transforms by a fixed local offset over a set time each time the object is
 * clicked. OnClick arms a countdown and marks a first pass. The coroutine started in Start then
 * runs every frame: on that first pass it records start and end points, and after that it moves
 * each object between them until the countdown runs out.
 */
using System;
using UnityEngine;
using UnityScript.Lang;
using System.Collections;

[Serializable]
public class DoMoveObject : MonoBehaviour
{
    public Transform[] objList;
    public Vector3 moveTo;
    public float time = 1f;
    private float lerpTime;
    private bool firstPass;
    /// <summary>
    /// origem holds each object's start position and destino its end position, both indexed like
    /// objList and sized to it in Start.
    /// </summary>
    private UnityScript.Lang.Array origem;
    private UnityScript.Lang.Array destino;

    public virtual void Start()
    {
        origem = new UnityScript.Lang.Array();
        destino = new UnityScript.Lang.Array();
        origem.length = objList.Length;
        destino.length = objList.Length;
        StartCoroutine("CustomUpdate");
        return;
    }

    public virtual IEnumerator CustomUpdate()
    {
        do {
            yield return null;
            // Frames with no countdown left do nothing, so objects stay where the last move put
            // them.
            if (!(lerpTime <= 0)) {
                lerpTime -= Time.deltaTime;
                var idx = 0;
                var obj = null as Transform;
                idx = 0;
                while (idx < objList.Length) {
                    obj = objList[idx];
                    if (firstPass) {
                        origem[idx] = obj.localPosition;
                        destino[idx] = obj.localPosition + moveTo;
                    }
                    // When the countdown hits zero or below, the exact end point is set, so
                    // rounding in the final frame cannot leave an object short of it.
                    if (!(lerpTime > 0)) {
                        obj.localPosition = (Vector3)destino[idx];
                    } else {
                        // The fraction rises from 0 toward 1 as lerpTime falls: with time 1 and
                        // lerpTime 0.25 the object is three quarters of the way.
                        obj.localPosition = Vector3.Lerp((Vector3)origem[idx], (Vector3)destino[idx], 1f - lerpTime / time);
                    }
                    idx++;
                }
                firstPass = false;
            }
        } while (true);
    }

    public virtual void OnClick()
    {
        // Clicking during a move restarts the countdown, and the start points are taken again from
        // the current positions, so the offset is added again from there.
        lerpTime = time;
        firstPass = true;
        return;
    }

    public virtual void Main()
    {
        return;
    }
}
