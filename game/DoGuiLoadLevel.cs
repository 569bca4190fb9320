/*
 * On click, sets time back to normal speed, since timeScale carries over across level loads, then
 * hides any GUI screen and loads levelToLoad.
 */
using UnityEngine;

[System.Serializable]
public class DoGuiLoadLevel : MonoBehaviour
{
	public string levelToLoad;
	
	public virtual void OnClick()
	{
        Time.timeScale = 1.0f;
        Globals.ShowScreen(tScreenType.ScreenNone);
        Application.LoadLevel(levelToLoad);
	}
}
