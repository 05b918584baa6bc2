/*
 * Plays a UI sound chosen in the inspector whenever a pointer is pressed on the object. It maps
 * the Sounds value to a GlobalMethod.PlayUISound call that passes a clip name and the fixed second
 * argument "ui". Each public PlayUISound_* method plays one fixed clip and can also be called
 * directly.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

// 一般挂载到Toggal上，播放相应Toggle音效
public class TogglePlaySound : MonoBehaviour,IPointerDownHandler{
    #region 成员变量
    /// <summary>
    /// The default for a newly added component is qieye. Choosing none silences the component.
    /// </summary>
    public Sounds uiSound = Sounds.qieye;


    #endregion
    /// <summary>
    /// Apart from none, the member names match the clip names passed to PlayUISound. Unity stores
    /// enum fields as integers, so inserting a member before existing ones shifts every saved
    /// selection.
    /// </summary>
    public enum Sounds
    {
        none,
        ui_1,
        ui_2,
        ui_3,
        ui_4,
        ui_5,
        ui_6,
        ui_7,
        ui_8,
        ui_9,
        ui_10,
        ui_11,
        error,
        browse,
        qieye,
        shenghuojineng,
        fanzhuan,
    }

    /// <summary>
    /// Fires on press rather than on click, so the sound plays even if the pointer is released
    /// elsewhere. The event needs a raycast-receiving Graphic on this object or below it.
    /// </summary>
    public void OnPointerDown(PointerEventData eventData)
    {
        playSound();
    }
    void playSound()
    {
        // none returns early. The default case catches integer values outside the enum, such as a
        // stale serialized value, and plays nothing.
        switch (uiSound)
        {
            case Sounds.none:
                return;
            case Sounds.ui_1:
                PlayUISound_1();
                break;
            case Sounds.ui_2:
                PlayUISound_2();
                break;
            case Sounds.ui_3:
                PlayUISound_3();
                break;
            case Sounds.ui_4:
                PlayUISound_4();
                break;
            case Sounds.ui_5:
                PlayUISound_5();
                break;
            case Sounds.ui_6:
                PlayUISound_6();
                break;
            case Sounds.ui_7:
                PlayUISound_7();
                break;
            case Sounds.ui_8:
                PlayUISound_8();
                break;
            case Sounds.ui_9:
                PlayUISound_9();
                break;
            case Sounds.ui_10:
                PlayUISound_10();
                break;
            case Sounds.ui_11:
                PlayUISound_11();
                break;
            case Sounds.error:
                PlayUISound_error();
                break;
            case Sounds.browse:
                PlayUISound_browse();
                break;
            case Sounds.qieye:
                PlayUISound_qieye();
                break;
            case Sounds.shenghuojineng:
                PlayUISound_shenghuojineng();
                break;
            case Sounds.fanzhuan:
                PlayUISound_fanzhuan();
                break;
            default:
                break;
        }
    }
    /// <summary>
    /// Each method passes the clip name that matches its enum member. Adding a sound needs an enum
    /// member, a case in playSound and a method like these.
    /// </summary>
    public void PlayUISound_1()
    {
        GlobalMethod.PlayUISound("ui_1", "ui");
    }
    public void PlayUISound_2()
    {
        GlobalMethod.PlayUISound("ui_2", "ui");
    }
    public void PlayUISound_3()
    {
        GlobalMethod.PlayUISound("ui_3", "ui");
    }
    public void PlayUISound_4()
    {
        GlobalMethod.PlayUISound("ui_4", "ui");
    }
    public void PlayUISound_5()
    {
        GlobalMethod.PlayUISound("ui_5", "ui");
    }
    public void PlayUISound_6()
    {
        GlobalMethod.PlayUISound("ui_6", "ui");
    }
    public void PlayUISound_7()
    {
        GlobalMethod.PlayUISound("ui_7", "ui");
    }
    public void PlayUISound_8()
    {
        GlobalMethod.PlayUISound("ui_8", "ui");
    }
    public void PlayUISound_9()
    {
        GlobalMethod.PlayUISound("ui_9", "ui");
    }
    public void PlayUISound_10()
    {
        GlobalMethod.PlayUISound("ui_10", "ui");
    }
    public void PlayUISound_11()
    {
        GlobalMethod.PlayUISound("ui_11", "ui");
    }
    public void PlayUISound_error()
    {
        GlobalMethod.PlayUISound("error", "ui");
    }
    public void PlayUISound_browse()
    {
        GlobalMethod.PlayUISound("browse", "ui");
    }
    public void PlayUISound_qieye()
    {
        GlobalMethod.PlayUISound("qieye", "ui");
    }
    public void PlayUISound_shenghuojineng()
    {
        GlobalMethod.PlayUISound("shenghuojineng", "ui");
    }
    public void PlayUISound_fanzhuan()
    {
        GlobalMethod.PlayUISound("fanzhuan", "ui");
    }
}
