/*
 * Loads the selected board scene additively, then polls once per frame until no load is running
 * and objects named Cannon and Board both exist. At that point it applies the board's background
 * material and texture and parents the cannon to the board. The polling loop stops only when both
 * objects are found. Until then, header setup and the ready flag repeat on every frame in which no
 * level is loading.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class MakeLevel : MonoBehaviour {
    //implement dynamic background
    public Texture[] bgTexture;
    public bool useBgTextureList = false;
    public Material[] bgMaterial;
    public bool useBgMaterialList = false;
    public Material[] levelMaterial;
    public bool overrideLevelMaterial = false;

    private bool levelLoadStarted;
    public MessageBar messageBar;
    public Attributes_Label chapterBoardTextHeader;

    public virtual void Start() {
        // Set before the coroutine starts so the loop's first check passes; it is cleared only
        // once Cannon and Board are both found.
        levelLoadStarted = true;
        StartCoroutine("CustomUpdate");
        // An empty name skips loading; the loop still waits for Cannon and Board to appear.
        if (Globals.GetSelectedLevelName () != string.Empty)
            LoadScene (Globals.GetSelectedLevelName ());
    }

    public virtual IEnumerator CustomUpdate() {
        while (levelLoadStarted) {
            // StartCoroutine runs synchronously up to the first yield. Yielding first means the
            // loading check happens after LoadScene has been called below.
            yield return null;
            
            if (!Application.isLoadingLevel) {
                GameObject cannon = GameObject.Find("Cannon");
                GameObject board = GameObject.Find("Board");
                
                if (cannon != null && board != null) {
                    levelLoadStarted = false;
                    Transform finder = board.transform.Find("BoardBackground/boardback");
                    GameObject boardBG = finder.gameObject;
                    AppearanceInfo objAppearanceInfo = boardBG.GetComponent<AppearanceInfo> ();
                    if ((objAppearanceInfo == null) || !objAppearanceInfo.useCustomAppearance) {
                        // The material list is chosen by board index unless overrideLevelMaterial
                        // is set, in which case the level index is used. For example, with 3
                        // materials and board 7 selected, 7 % 3 gives index 1.
                        if (useBgMaterialList && !overrideLevelMaterial) //not the height-sensitive method
                            boardBG.renderer.material = bgMaterial [Globals.GetSelectedBoard () % bgMaterial.Length];
                        else if (overrideLevelMaterial) //height-sensitive method
                            boardBG.renderer.material = levelMaterial [Globals.GetSelectedLevel () % levelMaterial.Length];
                        
                        // The texture is applied after the material choice, so it replaces
                        // mainTexture on whichever material is now on the renderer.
                        if (useBgTextureList) //not the height-sensitive method
                            boardBG.renderer.material.mainTexture = bgTexture [Globals.GetSelectedBoard () % bgTexture.Length];
                    }
                    
                    //cannon becomes child of board (useful to rotate the board without cannon)
                    cannon.transform.parent = board.transform;
                }
                
                // For the chapter header, level 0 and board 4 give the arguments "1" and "05".
                if (chapterBoardTextHeader != null) {
                    //is there a message bar
                    if (Globals.IsLevelInfoInitialized() && Globals.IsSelectedBoardTutorial()) {
                        if (messageBar != null) {
                            messageBar.SetCycle ("tutorial");
                        } else {
                            chapterBoardTextHeader.ForceLocalize ("Label_GameHeaderTutorial");
                        }
                    } else {
                        if (messageBar != null) {
                            messageBar.SetCycle ("main");
                        } else {
                            //non tutorial
                            chapterBoardTextHeader.ForceLocalize ("Label_GameHeaderChap", (Globals.GetSelectedLevel () + 1).ToString (), (Globals.GetSelectedBoard () + 1).ToString ("00"));
                        }
                    }
                }
                
                // Runs on every polled frame in which no level is loading, even before Cannon and
                // Board have been found.
                Globals.SetReadyToPlay(true);
            }
        }
    }
    
    /// <summary>
    /// The additive load keeps the current scene's objects alive. The async call lets loading
    /// continue across frames while CustomUpdate polls.
    /// </summary>
    public virtual void LoadScene (string boardName) {
        Application.LoadLevelAdditiveAsync (boardName);
    }
}
