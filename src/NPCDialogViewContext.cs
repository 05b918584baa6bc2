/*
 * Opens the NPC dialog view, passing the NPC id as data.
 */
using UnityEngine;
using UIFramework;

public class NPCDialogViewContext : BaseContext
{
    public NPCDialogViewContext(int npcID)
        : base(UIType.NPCDialogView)
    {
        ViewType.Data = npcID;
    }
}
