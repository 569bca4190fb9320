/*
 * Hides targetGameObject and its children when OnShow_FrameFinish arrives and reactivates them on
 * OnClose_FrameFinish; both are ignored while this component is disabled.
 */
using UnityEngine;

[System.Serializable]
public class CheckShowIfFrameFinishHide : MonoBehaviour {

   public GameObject targetGameObject;

   public virtual void  OnShow_FrameFinish (){
      if( !enabled )
         return;

      targetGameObject.SetActiveRecursively( false );
   }

   public virtual void  OnClose_FrameFinish (){
      if( !enabled )
         return;

      targetGameObject.SetActiveRecursively( true );
   }

} // class CheckShowIfFrameFinishHide
