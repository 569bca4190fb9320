/*
 * Passes collisions on this collider to the assigned ObjBumper, so its kick and lamp logic runs
 * from a separate collider.
 */
using UnityEngine;

[System.Serializable]
public class ObjBumperCollider : MonoBehaviour {
    public ObjBumper rootBumper;
    
    public virtual void OnCollisionEnter(Collision collision) {
        if (rootBumper != null)
            rootBumper.OnBallCollisionEnter (collision);
    }
}
