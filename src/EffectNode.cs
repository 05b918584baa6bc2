/*
 * Serializable data holder: five public fields, no logic.
 */
using System;


[System.Serializable]
public class EffectNode
{
    public int Code;
    public string Name;
    public string ResName;
    public string Sound;
    public int HangPos;

    /// <summary>
    /// Fields stay zero or null until set.
    /// </summary>
    public EffectNode()
    {
    }
}
