/*
 * On click, rotates objCannon by step; if no cannon is assigned, the click does nothing.
 */
using UnityEngine;

[System.Serializable]
public class DoCannonRotate : MonoBehaviour {

   public CannonScript objCannon;
   public float step;

   public virtual void  OnClick (){
      if( objCannon != null )
         objCannon.RotateBy( step );
   }

} // class DoCannonRotate
