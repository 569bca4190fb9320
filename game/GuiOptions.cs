/*
 * Any Fire1 press closes this screen by asking Globals to show no screen. Start stores the
 * full-screen rectangle and one percent of the screen width and height in pixels.
 */
using UnityEngine;

[System.Serializable]
public class GuiOptions : MonoBehaviour
{
    public Texture2D backImg;

    float sizeX = 0;
    float sizeY = 0;
    private Rect rectFullScreen;

    public virtual void Start()
    {
        rectFullScreen = new Rect(0, 0, Screen.width, Screen.height);
        sizeX = Screen.width / 100.0f;
        sizeY = Screen.height / 100.0f;
    }

    public virtual void Update()
    {
        if (Input.GetButtonDown("Fire1"))
            Globals.ShowScreen(tScreenType.ScreenNone);
    }
}
