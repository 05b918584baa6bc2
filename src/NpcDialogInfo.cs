/*
 * Holds an NPC id and a selected option id, default -1.
 */
using UnityEngine;
using UIFramework;
public class NpcDialogInfo
{
    public int npcID;
    public int SelectedOpID;
    public NpcDialogInfo(int ID,int opID = -1)
    {
        npcID = ID;
        SelectedOpID = opID;
    }
}
