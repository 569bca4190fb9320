/*
 * Returns the text objects for a prize index, or null when the index falls outside prizeText.
 */
using UnityEngine;

[System.Serializable]
public class PrizeTexts : MonoBehaviour {
    public PrizeTextArray [] prizeText;
   
    public virtual GameObject [] GetTextArray(int idxPrize) {
       if(idxPrize >= 0 && idxPrize < prizeText.Length)
            return prizeText[idxPrize].textObjects;
        else
            return null;
    }
}
