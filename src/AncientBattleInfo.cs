/*
 * Scene info panel shared by the ancient battle and world boss scenes. Refresh sets the title and
 * button labels for the current scene class, and for the world boss it also computes a start
 * countdown from the clock. The static SetTimeLeft stores an absolute end time in seconds and a
 * timer type. Update ticks once a second: it shows the remaining time under a header chosen by
 * that type, plays an effect or runs an NPC script at the end, and counts down the start label.
 * WorldBossEndTick switches to type 5 and starts a coroutine that spawns one floating message per
 * second.
 */
using UnityEngine;
using System.Collections;
using TeldeRia.Common.EvnetSystem;
using TeldeRia.Client.Scene;
using TeldeRia.Util;
using TeldeRia.Common.Data;
using TeldeRia.Common.Enum;
using UnityEngine.UI;
using DG.Tweening;
using UIFramework.Core;

public class AncientBattleInfo : MonoBehaviour
{
    private Button _btn_score;
    Button btn_score
    {
        get
        {
            if (!_btn_score)
                _btn_score = transform.Find("btn_score").GetComponent<Button>();
            return _btn_score;
        }
    }

    private Text m_txtStartCD;
    private int m_iStartCD;
    private Text _txt_title;
    Text txt_title
    {
        get
        {
            if (!_txt_title)
                _txt_title = transform.Find("Title").GetComponent<Text>();
            return _txt_title;
        }
    }
    private Text _txt_countDown;
    Text txt_countDown
    {
        get
        {
            if (!_txt_countDown)
                _txt_countDown = transform.Find("Desc").GetComponent<Text>();
            return _txt_countDown;
        }
    }
    private Text _txt_btn;
    Text txt_btn
    {
        get
        {
            if (!_txt_btn)
                _txt_btn = transform.Find("btn_score/Text").GetComponent<Text>();
            return _txt_btn;
        }
    }

    /// <summary>
    /// These are static, so SetTimeLeft can be called without an instance, and a single timer is
    /// shared by every panel.
    /// </summary>
    public static int timeType;
    private static long timeEnd;

    private long test;

    /// <summary>
    /// Seconds spent in the background. Update consumes this once and then zeroes it.
    /// </summary>
    private float isPauseTime;

    public void  Refresh()
    {
        SceneUIClasses type = GameGlobal.GetMapSceneUIClass(-1);
        switch (type)
        {
            case SceneUIClasses.AncientBattle:
                this.txt_title.text = GameGlobal.GetLang("仙域战场");
                this.txt_btn.text = GameGlobal.GetLang("战况");
                break;
            case SceneUIClasses.WorldBoss:
                this.txt_title.text = GameGlobal.GetLang("青铜仙殿");
                this.txt_btn.text = GameGlobal.GetLang("离开");

                GameObject countDown = GameObject.Find("UIRoot/UICamera/NormalRoot/MainUIView/SideBox/txt_StartCountDown");
                if (countDown == null)
                    break;
                this.m_txtStartCD = countDown.GetComponent<Text>();

                int iSecond;
                System.DateTime dt = TimeManager.GetCorrectDateTime();
                // Seconds and minutes are read from the corrected DateTime.
                iSecond = dt.Second;

                int iMinute = dt.Minute;
                // Example: at minute 31, second 20 the result is 175 - (60 + 20) = 95. At minute
                // 30, second 0 it is 175. The label is only shown while the value is above 15.
                this.m_iStartCD = 175 - ((iMinute - 30) * 60 + iSecond);
                
                if (this.m_iStartCD > 15) 
                    this.m_txtStartCD.gameObject.SetActive(true);
                else 
                    this.m_txtStartCD.gameObject.SetActive(false);

                break;
        }
    }

    void Awake()
    {
        LanguagesManager.Instance.SetTextsInChildren(this.transform);
    }

    void Start()
    {
        btn_score.onClick.AddListener(btnScoreCallback);
        this.txt_countDown.text = string.Empty;

        MonoEventManager.Subscribe<int>(gameObject,
            LogicEventName.EVE_WorldBossEndTick, 
            LogicEventName.GROUP_UI, 
            WorldBossEndTick
        );
    }

    private void btnScoreCallback()
    {
        // The button depends on the scene: it opens the score view in the battle and asks for
        // confirmation before leaving in the world boss scene.
        SceneUIClasses type = GameGlobal.GetMapSceneUIClass(-1);
        switch (type)
        {
            case SceneUIClasses.AncientBattle:
                GlobalMethod.PlayUISound("ui_5", "ui");
                UISystem.Push(new AncientBattleScoreContext(null));
                break;
            case SceneUIClasses.WorldBoss:
                GlobalMethod.PlayUISound("ui_1", "ui");
                 string[] buttonNames = new string[]
                 {
                     GameGlobal.GetLang("取消"),
                     GameGlobal.GetLang("确定"),
                 };
                 string title = GameGlobal.GetLang("提示");
                 string message = GameGlobal.GetLang("即将离开副本，是否继续");
                 HintMsgView.ShowMessageBox(title, message, buttonNames, delegate(int i)
                 {
                     // Button index 1 does nothing. Index 2 runs the leave script only when the
                     // player is not following a team; otherwise it shows a hint instead.
                     switch (i)
                     {
                         case 1:
                             break;
                         case 2:
                             if (TeamManager.GetMyFollowState() == FollowState.FollowStateUnFollow)
                             {
                                 GameNetworkManager.SpriteRunNPCScript(1000000, 1);
                             }
                             else
                             {
                                 HintMsgView.Hint(GameGlobal.GetLang("在组队跟随状态下不能这样做"));
                             }
                             break;
                     }
                 }
                 , "fuben", false, 30, 0, true, true, null, false);
                break;
        }
    }

    public static void SetTimeLeft(int timeToEnd, int tt)
    {
        // Returning here leaves the previous timeEnd and timeType in place.
        if (GameGlobal.Data.roleData == null || GameGlobal.Data.roleData.GoodsDataList == null) {
            return;
        }

        var curDataTime = TimeManager.GetCorrectLocalTime();
        // The clock value is divided by 1000 to get seconds. Example: a clock of 1,000,000 with
        // timeToEnd 90 gives timeEnd 1090.
        timeEnd = curDataTime / 1000 + timeToEnd;
        timeType = tt;
        // Setting the shared throttle to 1 makes the next Update redraw at once instead of up to a
        // second later.
        dt = 1f;

        // The loop stops at the first matching goods entry whether or not the effect could be
        // attached, so one call adds the effect at most once.
        for (int i = 0; i < GameGlobal.Data.roleData.GoodsDataList.Count; i++) {
            if (GameGlobal.Data.roleData.GoodsDataList[i].GoodsID == 60101001 ||
                GameGlobal.Data.roleData.GoodsDataList[i].GoodsID == 60102002) {
                if (WorldSystem.Instance.PlayerSelf != null &&
                    WorldSystem.Instance.PlayerSelf.GameObj != null) {
                    GameGlobal.AddEffectToRole(WorldSystem.Instance.PlayerSelf.GameObj, 13100, 9999);
                    break;
                }
                break;
            }
        }
    }

    void OnApplicationPause(bool pauseStatus)
    {
        if (pauseStatus)
        {
            //app进入后台
            test = TimeManager.GetCorrectLocalTimeTick();
        }
        else
        {
            //app进入前台
            if (test != 0)
            {
                // The tick difference is divided by 1000. A result of zero or less is stored as 0,
                // and test keeps the value from the last pause.
                isPauseTime = (TimeManager.GetCorrectLocalTimeTick() - test) / 1000 <= 0 ? 0 : (TimeManager.GetCorrectLocalTimeTick() - test) / 1000;
            }
            
        }
    }
    /// <summary>
    /// Static, so SetTimeLeft can reset the throttle for every panel.
    /// </summary>
    private static float dt;

    void Update()
    {  
        dt += Time.deltaTime;
        if (dt < 1f) return;
        // Any fraction above one second is dropped rather than carried over.
        dt = 0f;
        var curDataTime = TimeManager.GetCorrectLocalTime();
        // The +1 rounds the display up. Example: with timeEnd 1090 and now 1089.4, (int)0.6 is 0,
        // so the panel shows 0:01.
        int timeExist = (int)(timeEnd - curDataTime / 1000f) + 1;

        // When this fires, the branch below then sets timeType to 0, so the effect plays on a
        // single tick only.
        if (timeExist == 0 && timeType == 2)
        {
            MeltaZoLoadAysnMgr.Instance.OnRegistCallBack2("UIeffect/kaishizhandou", LoadDoneCallBack, null, null, null, false);
        }

        // After expiry timeType becomes 0 while timeEnd is kept, so later ticks keep clearing the
        // text until SetTimeLeft is called again.
        if (timeExist <= 0)
        {
            switch (timeType)
            {
                case 4:
                    GameNetworkManager.SpriteRunNPCScript(1000000, 1);
                    break;
            }
            timeExist = 0;
            timeType = 0;
            this.txt_countDown.text = string.Empty;
            return;
        }

        // Example: 125 seconds formats as "2:5", and the replace turns it into "2:05".
        string strTime = string.Format("{0}:{1}", timeExist / 60, timeExist % 60);
        if (timeExist % 60 < 10) {
            strTime = strTime.Replace(":", ":0");
        }

        string timeHead = GameGlobal.GetLang("倒计时") + ": ";
        // Types 1 and 2 share a header, and 3 and 4 have their own. Every other type, including 5
        // from WorldBossEndTick, keeps the generic header set above.
        switch (timeType) {
            case 1:
            case 2:
                timeHead = GameGlobal.GetLang("开始倒计时") + ": ";
                break;
            case 3:
                timeHead = GameGlobal.GetLang("战斗倒计时") + ": ";
                break;
            case 4:
                timeHead = GameGlobal.GetLang("清场倒计时") + ": ";
                break;
        }
        this.txt_countDown.text = string.Format("{0}{1}", timeHead, strTime);

        // The start countdown only runs while its label is active, and Refresh decides that.
        if (this.m_txtStartCD != null && this.m_txtStartCD.gameObject.activeSelf)
        {
            if (this.m_iStartCD > 15)
            {
                // A running message-box countdown hides the start countdown for good. Otherwise it
                // shows the value and then drops it by the tick's second and any time spent paused.
                if (HintMsgView.GetCountDownSecond != 0)
                {
                    this.m_txtStartCD.gameObject.SetActive(false);
                    this.m_iStartCD = 0;
                }
                else
                {
                    this.m_txtStartCD.text = string.Format(GameGlobal.GetLang("距离活动正式开始还有:<color=#DFAC54FF>{0}</color>秒"), this.m_iStartCD);
                    // Example: at 40 with 12 paused seconds, the label shows 40 and the value
                    // drops to 27. The paused time is then cleared so it is subtracted only once.
                    this.m_iStartCD -= 1 + (int) (isPauseTime > 0 ? isPauseTime : 0);
                    if (isPauseTime > 0) {
                        isPauseTime = 0;
                    }
                }
            }
            else
            {
                // Once the value is 15 or below, the label is hidden and zeroed, so it does not
                // come back until Refresh runs.
                this.m_txtStartCD.gameObject.SetActive(false);
                this.m_iStartCD = 0;
            }
        }
    }

    /// <summary>
    /// With asset bundles the loaded object itself is placed; otherwise a copy of the loaded prefab
    /// is made. Either way it sits 150 units up under the top root and is destroyed after 3 s.
    /// </summary>
    void LoadDoneCallBack(MeltaZoLoadAysnReq e)
    {
        if (UIManager.Instance.useAB)
        {
            Transform parent = UISystem.GetTopRoot();
            GameObject obj = e.m_loadObj as GameObject;
            obj.transform.parent = parent;
            obj.transform.localScale = Vector3.one;
            obj.transform.localPosition = new Vector3(0, 150, 0);
            Destroy(obj, 3.0f);
        }
        else
        {
            Transform parent = UISystem.GetTopRoot();
            GameObject prefab = e.m_loadObj as GameObject;
            GameObject obj = Instantiate(prefab);
            obj.transform.parent = parent;
            obj.transform.localScale = Vector3.one;
            obj.transform.localPosition = new Vector3(0, 150, 0);
            Destroy(obj, 3.0f);
        }
    }

    void WorldBossEndTick(int tick)
    {
        // Type 5 falls through to the generic header and has no end action in Update.
        SetTimeLeft(tick, 5);
        worldBossEndTicks = tick;

        // Stopping by name before restarting keeps two countdown coroutines from running at once.
        // This works only because the coroutine is started by its string name.
        StopCoroutine("corWBEndTick");
        if(this != null && this.gameObject!=null && this.gameObject.activeInHierarchy == true)
        StartCoroutine("corWBEndTick");
    }

    int worldBossEndTicks;
    IEnumerator corWBEndTick()
    {
        WaitForSeconds waitSec1 = new WaitForSeconds(1f);
        GameObject prefab = UIManager.Instance.LoadUiGameObject("View/FlyMsg");

        // Spawns one message per second counting down from tick to 1. A tick of zero or less
        // spawns none.
        for (int i = worldBossEndTicks; i > 0; --i)
        {
            GameObject go = GameObject.Instantiate(prefab);
            go.transform.SetParent(UISystem.GetTopRoot());
            go.transform.SetAsLastSibling();
            go.transform.localScale = Vector3.one;
            go.transform.localPosition = new Vector3(0, 150, 0);
            Text txt = go.transform.Find("bg/txt_msg").GetComponent<Text>();
            txt.text = string.Format(GameGlobal.GetLang("离本层关闭时间还有{0}秒"), i);

            Image bg = go.transform.Find("bg").GetComponent<Image>();
            // The background is resized to the text's preferred width plus 10, and its height is
            // kept.
            bg.GetComponent<RectTransform>().sizeDelta = new Vector2(txt.preferredWidth+10, bg.GetComponent<RectTransform>().sizeDelta.y);

            RectTransform rt = go.GetComponent<RectTransform>();

            // Timeline: wait 0.625 s, rise 45 over 5/12 s, wait 0.625 s, then rise to +75 while
            // fading over 0.5 s, and finally destroy. That is about 2.17 s, so consecutive
            // messages overlap. Both targets are offsets from the spawn position, read when the
            // tweens are created.
            Sequence mySequence = DOTween.Sequence();
            Tweener fadeout = go.GetComponent<CanvasGroup>().DOFade(0, 0.5f);
            Tweener move1 =rt.DOLocalMoveY(rt.localPosition.y + 45f, 5f / 12f, false);
            Tweener move2 = rt.DOLocalMoveY(rt.localPosition.y + 75f, 5f / 12f, false);

            mySequence.AppendInterval(0.625f);
            mySequence.Append(move1);
            mySequence.AppendInterval(0.625f);
            mySequence.Append(move2);
            mySequence.Join(fadeout);
            mySequence.AppendCallback(() =>
            {
                DestroyImmediate(go);
            });
            yield return waitSec1;
        }
    }
}
