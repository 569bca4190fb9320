/*
 * On click, tweens target, or this transform when none is set, with iTween to its parent's current
 * position offset by moveX and moveY, easing out and optionally ignoring the time scale.
 */
using UnityEngine;

[System.Serializable]
public class DoMove : MonoBehaviour {

   public Transform target;

   // You can move along X or Y, set to true by choice
   public bool doMoveX;
   public float moveX;
   public bool doMoveY;
   public float moveY;

   // Ignore timeScale
   public bool ignoreTimeScale;

   public virtual void  OnClick (){
      Transform t = target==null ? transform : target;

      var	currentX = t.parent.position.x;
      var	currentY = t.parent.position.y;

      // An axis moves when its flag is set or its amount is non-zero, and an axis left out of the
      // hash keeps its position. For example, parent x 3 with moveX 2 gives a target x of 5.
      if( ((moveX != 0 ) || doMoveX) && ((moveY != 0 ) || doMoveY)  ){
         iTween.MoveTo(t.gameObject, iTween.Hash("x",moveX+currentX, "y",moveY+currentY, "easeType", "easeOutExpo", "loopType", "none", "delay", 0f, "ignoreTimeScale", ignoreTimeScale  ));
      }
      else if(  ((moveX != 0 ) || (  doMoveX == true ))  )
         iTween.MoveTo(t.gameObject, iTween.Hash("x",moveX+currentX, "easeType", "easeOutExpo", "loopType", "none", "delay", 0f, "ignoreTimeScale", ignoreTimeScale  ));
      else if(  ((moveY != 0 ) || (  doMoveY == true ))  )
         iTween.MoveTo(t.gameObject, iTween.Hash("y",moveY+currentY, "easeType", "easeOutExpo", "loopType", "none", "delay", 0f, "ignoreTimeScale", ignoreTimeScale  ));
   }

} // class DoMove
