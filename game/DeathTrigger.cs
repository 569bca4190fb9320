/*
 * Sends OnDeath to anything entering this trigger collider and draws a skull icon in the scene
 * view.
 */
using System;
using UnityEngine;

[Serializable]
public class DeathTrigger : MonoBehaviour
{
    public DeathTrigger()
    {
    }

    public virtual void OnTriggerEnter(Collider other)
    {
        // Objects without an OnDeath handler raise no error.
        other.gameObject.SendMessage("OnDeath", SendMessageOptions.DontRequireReceiver);
    }

    public virtual void OnDrawGizmos()
    {
        Gizmos.DrawIcon(this.transform.position, "Skull And Crossbones Icon.tif");
    }

    public virtual void Main()
    {
    }
}
