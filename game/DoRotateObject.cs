/*
 * Turns a set of transforms by a fixed local angle offset over a set time each time the object is
 * clicked. OnClick arms a countdown and marks a first pass. The coroutine started in Start then
 * runs every frame: on that first pass it records start and end angles, and after that it moves
 * each object between them until the countdown runs out.
 */
using System;
using UnityEngine;
using UnityScript.Lang;
using System.Collections;

[Serializable]
public class DoRotateObject : MonoBehaviour
{
    public Transform[] objList;
    public Vector3 rotateTo;
    public float time = 1f;
    private float lerpTime;
    private bool firstPass;
    /// <summary>
    /// origem holds each object's start angles and destino its end angles, both indexed like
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
            // Frames with no countdown left do nothing, so objects keep the last rotation set.
            if (!(lerpTime <= 0)) {
                lerpTime -= Time.deltaTime;
                var idx = 0;
                var obj = null as Transform;
                idx = 0;
                while (idx < objList.Length) {
                    obj = objList[idx];
                    if (firstPass) {
                        origem[idx] = obj.localEulerAngles;
                        destino[idx] = obj.localEulerAngles + rotateTo;
                    }
                    // When the countdown hits zero or below, the exact end angles are set, so the
                    // final frame cannot stop short.
                    if (!(lerpTime > 0)) {
                        obj.localEulerAngles = (Vector3)destino[idx];
                    } else {
                        // Angles are blended one axis at a time, so a rotateTo of 360 on one axis
                        // turns a full circle rather than leaving the object still.
                        obj.localEulerAngles = Vector3.Lerp((Vector3)origem[idx], (Vector3)destino[idx], 1f - lerpTime / time);
                    }
                    idx++;
                }
                firstPass = false;
            }
        } while (true);
    }

    public virtual void OnClick()
    {
        // Clicking during a turn restarts the countdown and takes the start angles again from the
        // current ones.
        lerpTime = time;
        firstPass = true;
        return;
    }

    public virtual void Main()
    {
        return;
    }
}
