/*
 * On click, delegates entirely to Globals.AdvanceToNextBoardAndLoad, with no checks of its own.
 */
using UnityEngine;

[System.Serializable]
public class DoAdvanceLevelAndLoad : MonoBehaviour {

   public virtual void  OnClick (){
      Globals.AdvanceToNextBoardAndLoad();
   }

} // class DoAdvanceLevelAndLoad
