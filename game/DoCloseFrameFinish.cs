/*
 * On click, closes frameFinish, calling Close when unpause is set and CloseNoUnpause otherwise.
 */
using UnityEngine;

[System.Serializable]
public class DoCloseFrameFinish : MonoBehaviour {

   public FrameFinish frameFinish;   
   public bool unpause = true;

   public virtual void  OnClick (){
      if( unpause )
         frameFinish.Close();
      else
         frameFinish.CloseNoUnpause();
   }

} // class DoCloseFrameFinish
