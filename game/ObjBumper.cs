using UnityEngine;

using System;

/// <summary>
/// Kicks the ball away from the bumper and fades the cover from the blink material back to the
/// default.
/// </summary>
[System.Serializable]
public class ObjBumper : MonoBehaviour {
    public float forceKick = 1.0f; // The force applied for kick
    
    public Material matBlink;
    public Material matDefault;
    private float emissiveVal = 4.0f;
    
    public AudioClip bumperSound;
    public GameObject bumperCover;
    
    private double lerp = 0.0;
    private double lerpSecs = 0.2;
    private AudioSource clipToPlay;

    //========================================================

    public virtual void Start() {
        clipToPlay = (AudioSource)GetComponent(typeof(AudioSource));

        if ((clipToPlay != null) && (bumperSound != null)) {
            clipToPlay.clip = bumperSound;
            // Playback starts 2000 samples in rather than at zero.
            clipToPlay.timeSamples = 2000; //because by default more than 210 bytes cannot be skipped (header)
        }
    }

    /// <summary>
    /// Called every 0.05 s; lerp drops by 0.05/0.2 each call, so the fade takes 0.2 s, then the
    /// repeat cancels itself.
    /// </summary>
    public virtual void UpdateLerp() {
        if (lerp >= 0) {
            lerp -= 0.05 / lerpSecs;

            if (lerp < 0)
                bumperCover.renderer.material.Lerp(matDefault, matBlink, 0);
            else
                bumperCover.renderer.material.Lerp(matDefault, matBlink, (float)lerp);
        }
        else
            CancelInvoke("UpdateLerp");
    }
    
    /// <summary>
    /// Called through ObjBumperCollider, so the collider can sit on a child object.
    /// </summary>
    public virtual void OnBallCollisionEnter(Collision collision) {
        if (collision.transform.CompareTag("Ball") || collision.transform.CompareTag("BallPreview")) { //if the tag ball preview is added, it will make the ball preview bounced by the bumper
            if (forceKick > 0) {
                // Assumes the ball has a Rigidbody; without one, AddForce throws.
                Rigidbody reb = (Rigidbody)collision.transform.GetComponent(typeof(Rigidbody));
                Vector3 dir = collision.contacts[0].normal.normalized * -forceKick; //"* -" is to REVERSE because the normal of collision is pointing outward collider
                reb.AddForce(dir, ForceMode.Impulse);

                //lit the lamp behind the mushroom
                if (collision.transform.CompareTag("Ball")) { //only for ball, prevent from ball preview
                    lerp = 1.0f;
                    // Restarting on each hit resets the fade instead of running two timers at
                    // once.
                    CancelInvoke("UpdateLerp");
                    InvokeRepeating("UpdateLerp", 0.00f, 0.05f);

                    if (Globals.IsSoundEnabled() && (AudioListener.volume > 0) && (clipToPlay != null) && (bumperSound != null)) {
                        clipToPlay.Play();
                    }

                }
            }
        }
    }

}
