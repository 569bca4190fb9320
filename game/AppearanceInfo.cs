/*
 * Component holding one flag, useCustomAppearance, with no logic of its own.
 */
using System;
using UnityEngine;

[Serializable]
public class AppearanceInfo : MonoBehaviour
{
    public bool useCustomAppearance;

    public AppearanceInfo()
    {
    }

    public virtual void Main()
    {
    }
}
