/*
 * Spins this object at angle degrees per second about axis. Once no level is loading and Globals
 * reports every pin of the selected board flagged, it stops and destroys each object in
 * destroyList and then itself.
 */
using UnityEngine;

[System.Serializable]
public class Loading : MonoBehaviour {

   public float angle       = 1;
   public Vector3 axis      = new Vector3(0,0,1);
   public GameObject[] destroyList;

   public virtual void  Start (){
         
      if (enabled && gameObject.active )                 
         InvokeRepeating("LoadingCustomUpdate", 0, 0.01f);

   }

   public virtual void  LoadingCustomUpdate (){
      transform.Rotate(axis, angle * Time.deltaTime);

      if( !(Application.isLoadingLevel) && Globals.GetSelectedBoardAllPinsFlagged()  ){
         
         CancelInvoke("LoadingCustomUpdate");

         foreach( GameObject x in destroyList )
            Destroy( x );

         Destroy(transform.gameObject);   
      }

   }

} // class Loading
