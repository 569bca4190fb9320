/*
 * Pins the object to the z = 0 plane every physics step, keeping x and y.
 */
using System;
using UnityEngine;

[Serializable]
public class Constraint2D : MonoBehaviour
{
    public Constraint2D()
    {
    }

    public virtual void FixedUpdate()
    {
        this.transform.position = new Vector3(this.transform.position.x, this.transform.position.y, 0);
    }

    public virtual void Main()
    {
    }
}
