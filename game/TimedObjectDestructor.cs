/*
 * Destroys its own GameObject timeOut seconds after Awake, first detaching children when
 * detachChildren is set so they survive.
 */
using UnityEngine;
using System;

[System.Serializable]
public class TimedObjectDestructor : MonoBehaviour
{
	public float timeOut = 1.0f;

	public bool detachChildren;

public virtual void Awake()
{
	Invoke("DestroyNow", timeOut);
}

public virtual void DestroyNow()
{
	if (detachChildren) {
		transform.DetachChildren();
	}
	DestroyObject(gameObject);
}

public virtual void Main()
{}
}
