/*
 * Serializable record of a role's two ids, name, level, sex and occupation.
 */
using UnityEngine;

[System.Serializable]
public class role
{
    public int sid;
    public int rid;
    public string name;
    public int level;
    public int sex;
    public int occupation;
}
