using UnityEngine;

/// <summary>
/// Kicks the ball on contact and plays a sound, with no light effect.
/// </summary>
[System.Serializable]
public class ObjBumperSimple : MonoBehaviour {
    public float forceKick = 1.0f;
    public AudioClip playSound;

    private AudioSource soundPlayer;
    
    public virtual void Start() {
        if (soundPlayer == null)
            soundPlayer = gameObject.GetComponent<AudioSource> ();

        // Adds an AudioSource when none exists, so Play has a source.
        if (soundPlayer == null)
            soundPlayer = (AudioSource)gameObject.AddComponent(typeof(AudioSource));

        if ((soundPlayer != null) && (playSound != null)) {
            // Stops the clip playing when the object awakes.
            soundPlayer.playOnAwake = false;
            soundPlayer.bypassEffects = true;
            soundPlayer.clip = playSound;
            soundPlayer.timeSamples = 2000; //because by default more than 210 bytes cannot be skipped (header)
        }
    }

    public virtual void OnCollisionEnter(Collision collision) {
        // OnCollisionEnter still arrives on disabled components, so the flag is checked by hand.
        if (!enabled) //is deactivated, do nothing
            return;

        if (collision.transform.CompareTag("Ball") || collision.transform.CompareTag("BallPreview")) { //if the tag ball preview is added, it will make the ball preview bounced by the bumper
            if (forceKick > 0) {
                Rigidbody reb = (Rigidbody)collision.transform.GetComponent(typeof(Rigidbody));
                // Impulse ignores mass and frame time, so every hit gives the same change of
                // momentum per unit mass.
                Vector3 dir = collision.contacts[0].normal.normalized * -forceKick; //"* -" is to REVERSE because the normal of collision is pointing outward collider
                reb.AddForce(dir, ForceMode.Impulse);

                //play sound
                if (collision.transform.CompareTag("Ball")) { //only for ball, prevent from ball preview
                    // Preview balls are kicked but make no sound.
                    if (Globals.IsSoundEnabled() && (AudioListener.volume > 0) && (soundPlayer != null) && (playSound != null))
                        soundPlayer.Play();
                }
            }
        }
    }

}
