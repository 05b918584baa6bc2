/*
 * Shows a badge with a text and a looping sprite animation over the local player's display, and
 * hides it when that display no longer fits the pathing state. Start caches the child components,
 * loads the animation frames and subscribes Show, Show2, Hide and ChangeLang to events. Show moves
 * the object under the player's display child, and Hide moves it back under the parent captured in
 * Start. Update hides the badge when auto pathing is off or auto fighting is on, advances frames
 * at FPS, and ends point mode.
 */
using UnityEngine;
using UnityEngine.UI;

using TeldeRia.Client.Scene;
using TeldeRia.Client.Kernel;
using TeldeRia.Common.Data;
using TeldeRia.Common.EvnetSystem;
using TeldeRia.Client.GameObjects;

public class Showxunlu : MonoBehaviour
{
    /// <summary>
    /// Update steps one frame every 1/FPS seconds, so 15 gives about 0.0667 s per frame; at 0 the
    /// division yields infinity and no frame ever advances.
    /// </summary>
    public int FPS = 15;
    
    private static bool isShow;
    private UnityEngine.UI.Text destext;
    private UnityEngine.UI.Image anim;
    private bool Init;
    private Sprite[] sprites;
    private Transform oldParent;

    private GameObject leader;
    private bool Ispoint;

    void Start()
    {
        // Captured before any reparenting so Hide can return the object here.
        oldParent = transform.parent;
        destext = transform.Find("bg/Des").GetComponent<Text>();
        anim = transform.Find("Donghua").GetComponent<Image>();
        gameObject.transform.localPosition = new Vector3(0, 500, 0);
        sprites = Resources.LoadAll<Sprite>("Image/xunludonghua");
        Init = true;

        MonoEventManager.Subscribe<string, bool>(gameObject, LogicEventName.EVE_ShowXunluTag, LogicEventName.GROUP_UI, new LogicEvnetSystem.MyAction<string, bool>(this.Show));
        MonoEventManager.Subscribe(gameObject, LogicEventName.EVE_ShowXunluDefault, LogicEventName.GROUP_UI, new LogicEvnetSystem.MyAction(this.Show2));
        MonoEventManager.Subscribe(gameObject, "HideXunlu", "Showxunlu", new LogicEvnetSystem.MyAction(this.Hide));
        LanguagesManager.Instance.SetTextsInChildren(transform);
        MonoEventManager.Subscribe(gameObject, LogicEventType.EVE_ChangeLang, new LogicEvnetSystem.LogicEventAction(this.ChangeLang));
    }
    private void ChangeLang(LogicEventType e, object[] t)
    {
        Hide();
    }
    public void Show(string text, bool ispoint = false)
    {
        // Team members who are not the leader get nothing; a player with no team data still
        // passes.
        if (!TeamManager.MyIsLeader() && GameGlobal.Data.CurrentTeamData != null)
        {
            return;
        }
        // Null or empty text and text containing the localized phrase from GetLang are ignored.
        if (text == string.Empty || string.IsNullOrEmpty(text)||text.Contains(GameGlobal.GetLang("前往采集")))
        {
            return;
        }

        if (leader == null)
        {
            leader = GameSystem.Instance.PlayerSelf;
        }
        if (leader == null)
        {
            return;
        }
       
        Ispoint = ispoint;

        // The text is set and the object activated even if the display lookup below fails; in that
        // case the badge stays under its old parent and isShow stays false.
        destext.text = text;
        if(GameGlobal.currentLanguage == "English")
        {
            destext.resizeTextForBestFit = true;
        }
        gameObject.SetActive(true);
        RoleInfoDisplay infoDisplay = leader.GetComponent<RoleInfoDisplay>();
        if (infoDisplay == null || infoDisplay.NGUIChildObject == null)
        {
            return;
        }
        isShow = true;
        // Passing false keeps the local transform relative to the new parent instead of preserving
        // world placement.
        transform.SetParent(infoDisplay.NGUIChildObject.transform, false);
        transform.SetAsFirstSibling();
        transform.localScale = Vector3.one;
        transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y, 0);
    }
    public void Show2()
    {
        // Acts only while the badge is inactive, so a badge already showing keeps its current
        // text.
        if (TaskManager.taskInfo != null && null != TaskManager.taskInfo.autoFindRoldTargetName && gameObject.activeInHierarchy == false)
        {           
                Show(TaskManager.taskInfo.autoFindRoldTargetName, false);
          
            
        }
    }


    public void Hide()
    {
        // While the badge is in point mode, Hide returns at once, so hide requests such as
        // language changes leave it; only the skill and pathing check in Update clears point mode.
        if (this.Ispoint)
        {
            return;
        }
        isShow = false;
        gameObject.SetActive(false);
        transform.SetParent(oldParent);       
        transform.localScale = Vector3.one;
        transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y, 0);
    }
    private float mDelta;
    private int mIndex;
    void Update()
    {
        if (GameGlobalData.AutoFindRoadSetting.IsAutoFinding)
        {
            if (GameGlobal.IsAutoFighting())
            {
                this.Hide();
                return;
            }
  
        }
        else
        {
            this.Hide();
            return;
        }
        if (gameObject.activeSelf && Init)
        {
            // Example at FPS 15: once mDelta reaches 0.07, it drops to about 0.0033 and the index
            // moves one step, so a long frame still advances only one sprite.
            this.mDelta += Time.deltaTime;
            float delta = (1.0f / FPS);
            if (delta < this.mDelta)
            {
                this.mDelta = (delta > 0.0f) ? (this.mDelta - delta) : 0.0f;
                if (++this.mIndex >= sprites.Length)
                {
                    this.mIndex = 0;
                }
                // 0~sprites.Length-1
                anim.sprite = sprites[this.mIndex];
            }
            // Ispoint is cleared before Hide because Hide returns early while point mode is set.
            if(leader != null && this.Ispoint)
            {
                SharedGameObjectInfo so = WorldSystem.Instance.GetCharInfoByObj(leader).View.ObjectInfo;
                if (so.IsSkillGameAnimation || so.IsAutoFindRoadControl)
                {
                    if (this.Ispoint)
                    {
                        this.Ispoint = false;
                        Hide();
                    }
                   
                }
            }
        }
    }
}
