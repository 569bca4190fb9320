using UnityEngine;

/// <summary>
/// Like ObjBumperSimple, but also brightens the exSpriteBorder for timerTurnOff seconds on each
/// hit.
/// </summary>
[System.Serializable]
public class ObjBumperSprite : MonoBehaviour {
    public float forceKick = 1.0f;
    public AudioClip playSound;

    public exGUIBorder spriteOn, spriteOff;
    public float timerTurnOff = 0.3f;

    private AudioSource soundPlayer;

    //========================================================

    public virtual void Awake() {
        // Done in Awake so the sound source is ready before any collision.
        if (soundPlayer == null)
            soundPlayer = gameObject.GetComponent<AudioSource> ();
        
        if (soundPlayer == null)
            soundPlayer = (AudioSource)gameObject.AddComponent(typeof(AudioSource));

        if ((soundPlayer != null) && (playSound != null)) {
            soundPlayer.playOnAwake = false;
            soundPlayer.bypassEffects = true;
            soundPlayer.clip = playSound;
            soundPlayer.timeSamples = 2000; //because by default more than 210 bytes cannot be skipped (header)
        }
    }

    public virtual void Start() {
    }

	public virtual void ShowHit()
	{
        // Cancelling first makes a repeated hit extend the bright state rather than dim early.
        CancelInvoke ("HideHit");
        exSpriteBorder spt = GetComponent<exSpriteBorder> ();
        spt.color = Color.white;
        spt.Commit ();
        Invoke ("HideHit", timerTurnOff);
    }
    
    public virtual void HideHit() {
        exSpriteBorder spt = GetComponent<exSpriteBorder> ();
        // Dimmed resting colour; ShowHit uses full white.
        spt.color = new Color(0.65f, 0.65f, 0.65f, 1.0f);
        spt.Commit ();
    }

    public virtual void OnCollisionEnter(Collision collision) {
        if (!enabled) //is deactivated, do nothing
            return;

        // Needs an exSpriteBorder on this object for ShowHit to work.
        if (collision.transform.CompareTag("Ball") || collision.transform.CompareTag("BallPreview")) { //if the tag ball preview is added, it will make the ball preview bounced by the bumper
            if (forceKick > 0) {
                Rigidbody reb = (Rigidbody)collision.transform.GetComponent(typeof(Rigidbody));
                Vector3 dir = collision.contacts[0].normal.normalized * -forceKick; //"* -" is to REVERSE because the normal of collision is pointing outward collider
                reb.AddForce(dir, ForceMode.Impulse);

                //play sound and animation
                if (collision.transform.CompareTag("Ball")) { //only for ball, prevent from ball preview
                    ShowHit();
                    
                    if (Globals.IsSoundEnabled() && (AudioListener.volume > 0) && (soundPlayer != null) && (playSound != null))
                        soundPlayer.Play();
                }
            }
        }
    }
}
