/*
 * Rotates targetLoading by angle degrees per second about axis once per frame from a coroutine.
 * The coroutine ends for good once this component is disabled, the object is inactive or the
 * target is gone.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class LoadingMain : MonoBehaviour {

   public float angle       = 1;
   public Vector3 axis      = new Vector3(0,0,1);
   public GameObject targetLoading;

   public virtual void  Start (){
      StartCoroutine("LoadingCustomUpdate");
   }

   public virtual IEnumerator  LoadingCustomUpdate (){
      while (enabled && gameObject.active && targetLoading != null ){
         targetLoading.transform.Rotate(axis, angle * Time.deltaTime);
         yield return null; 
      }  
   }

} // class LoadingMain
