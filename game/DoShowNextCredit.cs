/*
 * On click, asks the assigned credits object to show the next credit; with none assigned the click
 * does nothing.
 */
using System;
using UnityEngine;

[Serializable]
public class DoShowNextCredit : MonoBehaviour
{
    public FinalCredits finalCredits;

    public virtual void OnClick()
    {
        if (finalCredits != null) {
            finalCredits.DoShowNextCredit();
        }
        return;
    }

    public virtual void Main()
    {
        return;
    }
}
