/*
 * Moves this object so that a chosen anchor point of itself lands on a chosen anchor point of
 * another object, plus an offset. DoAlign gathers the other object's world bounds and, when
 * alignMyBounds is set, this object's bounds in its own local space. It passes both to Align,
 * which works out the two anchors and writes the world position. With ExecuteInEditMode it also
 * runs in the editor, but it realigns only when DoAlign is called, as OnLocalizeDone does.
 */
using UnityEngine;

[System.Serializable]
[ExecuteInEditMode ()]
public class AlignToGUIObject : MonoBehaviour {

   public GameObject alignTo;
   public tAlignType alignType = tAlignType.Center;
   /// <summary>
   /// Extra displacement in this object's local units; Align scales it by lossyScale before adding
   /// it to the target anchor.
   /// </summary>
   public Vector3 offset;
   public tAlignType alignMyBounds = tAlignType.None;

   public virtual void  OnLocalizeDone (){
      DoAlign();
   }

   public virtual void  DoAlign (){
      if (alignTo!=null && alignType!=tAlignType.None )
      {
         var newBounds = new Bounds ();
         // A renderer's bounds take precedence; NGUI widget bounds are computed only when the
         // target has no renderer.
         if( alignTo.GetComponent<Renderer>() != null  )
            newBounds = alignTo.GetComponent<Renderer>().bounds;
         else
            newBounds = NGUIMath.CalculateAbsoluteWidgetBounds( alignTo.transform );

         var newMybounds = new Bounds ();
         // Our own bounds are only needed when alignMyBounds picks an anchor on this object; they
         // are relative to our transform, so a renderer's world bounds are brought into it.
         if( alignMyBounds != tAlignType.None )
            if( GetComponent<Renderer>() != null ) {
               Bounds worldBounds = GetComponent<Renderer>().bounds;
               newMybounds = new Bounds( transform.InverseTransformPoint( worldBounds.min ), Vector3.zero );
               newMybounds.Encapsulate( transform.InverseTransformPoint( worldBounds.max ) );
            }
            else
               newMybounds = NGUIMath.CalculateRelativeWidgetBounds(transform);

         Align(newBounds, newMybounds);
      }
   }

   public virtual void  Align ( Bounds newBounds, Bounds newMyBounds  ){
      var v3Pos = new Vector3();
      var v3MyPos = new Vector3();

      if( alignType == tAlignType.None && alignMyBounds == tAlignType.None )
         return;

      // The anchor starts at the target's pivot, so Center, and any axis that alignType does not
      // name, keeps the pivot's coordinate rather than the bounds centre; z always stays at the
      // pivot's z.
      if( alignType != tAlignType.None ){
         v3Pos.x = alignTo.transform.position.x;
         v3Pos.y = alignTo.transform.position.y;
         v3Pos.z = alignTo.transform.position.z;
      }

      if( alignType == tAlignType.TopLeft || alignType == tAlignType.Left || alignType == tAlignType.BottomLeft )
         v3Pos.x = newBounds.min.x;
      else if( alignType == tAlignType.TopRight || alignType == tAlignType.Right || alignType == tAlignType.BottomRight )
         v3Pos.x = newBounds.max.x;

      if( alignType == tAlignType.TopLeft || alignType == tAlignType.Top || alignType == tAlignType.TopRight )
         v3Pos.y = newBounds.max.y;
      else if( alignType == tAlignType.BottomLeft || alignType == tAlignType.Bottom || alignType == tAlignType.BottomRight )
         v3Pos.y = newBounds.min.y;

      if( alignMyBounds != tAlignType.None )
         v3MyPos.z = 0;

      if( alignMyBounds == tAlignType.TopLeft || alignMyBounds == tAlignType.Left || alignMyBounds == tAlignType.BottomLeft )
         v3MyPos.x = newMyBounds.min.x;
      else if( alignMyBounds == tAlignType.TopRight || alignMyBounds == tAlignType.Right || alignMyBounds == tAlignType.BottomRight )
         v3MyPos.x = newMyBounds.max.x;

      if( alignMyBounds == tAlignType.TopLeft || alignMyBounds == tAlignType.Top || alignMyBounds == tAlignType.TopRight )
         v3MyPos.y = newMyBounds.max.y;
      else if( alignMyBounds == tAlignType.BottomLeft || alignMyBounds == tAlignType.Bottom || alignMyBounds == tAlignType.BottomRight )
         v3MyPos.y = newMyBounds.min.y;

      // The local anchor and the offset are scaled to world size, then added to the world anchor.
      // Example: target min.x = -2 with Left, our local min.x = -0.5 with Left, offset 0, scale 1:
      // x = (0 - (-0.5)) * 1 + (-2) = -1.5, so our left edge sits at -2.
      var globalScale = transform.lossyScale;
      var newOffset = Vector3.Scale( (offset - v3MyPos),globalScale );

      newOffset += v3Pos;

      if( newOffset != gameObject.transform.position )
         gameObject.transform.position = newOffset;
   }

} // class AlignToGUIObject
