/*
 * Plays a dialog animation on the attached Animator and, once that clip runs past its end, returns
 * the character to an idle pose. Play builds the state name and sets isPlayOver; Update polls
 * layer 0 each frame and, when that state finishes, plays "Stand" for an NPC or an
 * occupation-prefixed "Dstand" otherwise, then clears the flag.
 */
using UnityEngine;

public class NPCDialogAnimCtl : MonoBehaviour
{
    Animator anim;
    bool isNPC;
    bool isPlayOver;
    /// <summary>
    /// Keeps the name of the last requested state so Update can confirm the finished clip is the
    /// one Play started.
    /// </summary>
    System.Text.StringBuilder animStr = new System.Text.StringBuilder();

    void Awake()
    {
        anim = GetComponent<Animator>();
    }
    void Update()
    {
        if (isPlayOver)
        {
            if (anim == null)
                return;
            AnimatorStateInfo stateInfo = anim.GetCurrentAnimatorStateInfo(0);
            // Above 1.0 means at least one full pass; 1.05 triggers, 0.98 waits.
            if (stateInfo.normalizedTime > 1.0f)
            {
                // If another state took over, the flag stays set.
                if (stateInfo.IsName(animStr.ToString()))
                {
                    if (isNPC)
                    {
                        anim.Play("Stand");
                    }
                    else
                    {
                        // An occupation outside 0 to 3 adds no prefix, leaving just "Dstand".
                        animStr.Length = 0;
                        switch (TeldeRia.Common.Data.GameGlobal.Data.roleData.Occupation)
                        {
                            case 0:
                                animStr.Append("ZS_");
                                break;
                            case 1:
                                animStr.Append("FS_");
                                break;
                            case 2:
                                animStr.Append("GS_");
                                break;
                            case 3:
                                animStr.Append("ZL_");
                                break;
                        }
                        animStr.Append("Dstand");
                        anim.Play(animStr.ToString());
                    }
                    isPlayOver = false;
                }
            }
        }
    }
    public void Play(bool isNPcTalk, string animation)
    {
        // Without an Animator nothing plays and isPlayOver stays unset.
        if (anim == null)
            return;
        isNPC = isNPcTalk;
        animStr.Length = 0;
        if (isNPcTalk)
        {
            animStr.Append(animation);
            anim.Play(animStr.ToString());
        }
        else
        {
            switch (TeldeRia.Common.Data.GameGlobal.Data.roleData.Occupation)
            {
                case 0:
                    animStr.Append("ZS_");
                    break;
                case 1:
                    animStr.Append("FS_");
                    break;
                case 2:
                    animStr.Append("GS_");
                    break;
                case 3:
                    animStr.Append("ZL_");
                    break;
            }
            animStr.Append(animation);
            anim.Play(animStr.ToString());
        }
        isPlayOver = true;
    }
}
