/*
 * Hands its own game object to the BallManager on the object named GameManager whenever OnDeath is
 * called.
 */
using UnityEngine;

[System.Serializable]
public class KillBall : MonoBehaviour {
    public virtual void OnDeath() {
        BallManager bm = (BallManager)GameObject.Find("GameManager").GetComponent("BallManager");
        bm.KillBall(gameObject);
    }
}
