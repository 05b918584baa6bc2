/*
 * Shows the three occupy points' progress as paired left and right sliders, with the camp names
 * arranged so the player's own camp is on the left, a swap toggle and a kill-streak popup. Awake
 * caches child widgets and subscribes to camp allocation. OnEnable resets every point to an even
 * split, and Start fills the names and registers the server progress listener (message 1255) and
 * the "showCombo" listener. updateProgress writes a percent and a per-second speed for each point,
 * seen from the player's side, into fPercents and fSpeeds. Update then advances those values each
 * frame and pushes them into the sliders.
 */
using UnityEngine;
using TeldeRia.Common.EvnetSystem;
using UnityEngine.UI;
using TeldeRia.Common.Data;
using TeldeRia.Network.EventSystem;
using DG.Tweening;
using System;

public class AncientBattleBox : MonoBehaviour
{
    Text txt_nameLeft;
    Text txt_nameRight;

    /// <summary>
    /// Index i in these arrays is the same as index i in
    /// AncientBattleManager.Instance.occupyPoints, and Start reads the first three points, so the
    /// manager must hold at least three.
    /// </summary>
    Text[] txt_points = new Text[3];
    Slider[] sld_lefts = new Slider[3];
    Slider[] sld_rights = new Slider[3];

    /// <summary>
    /// fPercents stays in the range 0..100 and gives the player's share of each point. fSpeeds is
    /// in percent per second, because Update multiplies it by deltaTime.
    /// </summary>
    float[] fPercents = new float[3];
    float[] fSpeeds = new float[3];

    Transform tr_combo;
    Text txt_combo;
    /// <summary>
    /// Kept so that a new combo can kill the running sequence before starting its own.
    /// </summary>
    Sequence sq_combo;

    public Button btn_swap;
    public Button btn_swap2;

    void Awake()
    {
        txt_nameLeft = transform.Find("txt_nameLeft").GetComponent<Text>();
        txt_nameRight = transform.Find("txt_nameRight").GetComponent<Text>();

        // Child names are numbered from 1, so slot 0 reads txt_point_1, sld_left_1 and
        // sld_right_1.
        for (int i = 0; i < 3; i++) {
            txt_points[i] = transform.Find(string.Format("txt_point_{0}", (i + 1))).GetComponent<Text>();
            sld_lefts[i] = transform.Find(string.Format("sld_left_{0}", (i + 1))).GetComponent<Slider>();
            sld_rights[i] = transform.Find(string.Format("sld_right_{0}", (i + 1))).GetComponent<Slider>();
        }

        tr_combo = transform.Find("obj_combo");
        txt_combo = transform.Find("obj_combo/txt_combo").GetComponent<Text>();

        // These public fields are always replaced by the child lookup, so anything assigned in the
        // inspector is overwritten.
        btn_swap = transform.Find("btn_swap").GetComponent<Button>();
        btn_swap2 = transform.Find("btn_swap2").GetComponent<Button>();

        LanguagesManager.Instance.SetTextsInChildren(this.transform);

        MonoEventManager.Subscribe(this.gameObject, LogicEventType.EVE_AncientBattleAllocCamp, OnAllocCamp);
    }
	
	void OnEnable()
    {
        // 50 is an even split at rest. This runs on every enable, so the bars start from the
        // middle until the next server update arrives.
        for (int i = 0; i < 3; i++) {
            fPercents[i] = 50;
            fSpeeds[i] = 0;
        }
    }

	void Start ()
    {
        // The IsRoleExist check comes first, so roleData is only read when a role exists. Without
        // a role, the camp 1 name goes on the left.
        if (GameGlobal.IsRoleExist() && GameGlobal.Data.roleData.BattleWhichSide == AncientBattleManager.Instance.CampId_2) {
            txt_nameLeft.text = GameGlobal.GetLang(AncientBattleManager.Instance.CampName_2);
            txt_nameRight.text = GameGlobal.GetLang(AncientBattleManager.Instance.CampName_1);
        }
        else {
            txt_nameLeft.text = GameGlobal.GetLang(AncientBattleManager.Instance.CampName_1);
            txt_nameRight.text = GameGlobal.GetLang(AncientBattleManager.Instance.CampName_2);
        }

        for (int i = 0; i < 3; i++) {
            txt_points[i].text = GameGlobal.GetLang(AncientBattleManager.Instance.occupyPoints[i].name);
        }

        btn_swap.onClick.AddListener(btnSwapCallback);
        btn_swap2.onClick.AddListener(btnSwap2Callback);

        MonoEventManager.AddServerMsgListener(this.gameObject, 1255, updateProgress);
        MonoEventManager.Subscribe<int>(this.gameObject, "showCombo", "ancientBattleBox", showCombo);
    }

    /// <summary>
    /// The two buttons stand in for each other: a click hides the pressed button, shows the other
    /// and publishes true or false accordingly.
    /// </summary>
    void btnSwapCallback()
    {
        btn_swap.gameObject.SetActive(false);
        btn_swap2.gameObject.SetActive(true);
        LogicEvnetSystem.Publish("setBox", "topiconbox", true);
    }

    void btnSwap2Callback()
    {
        btn_swap2.gameObject.SetActive(false);
        btn_swap.gameObject.SetActive(true);
        LogicEvnetSystem.Publish("setBox", "topiconbox", false);
    }

    void updateProgress(NetworkEventArgs e)
    {
        PalaeoidOccupyState data = e.protoObj as PalaeoidOccupyState;
        for (int i = 0; i < data.occupyinfo.Count; i++) {
            OccupyGrop oginfo = data.occupyinfo[i];
            AncientOccupyPoint ap = null;

            // Points are matched by keyID. An entry that matches no point changes no slider but
            // still goes through the color step below.
            for (int j = 0; j < AncientBattleManager.Instance.occupyPoints.Length; j++) {
                if (AncientBattleManager.Instance.occupyPoints[j].keyID == oginfo.keyID) {
                    ap = AncientBattleManager.Instance.occupyPoints[j];

                    // Example: the other camp holds a point with progressbarcurrent 30 and speed
                    // 5. This stores 70 and -5, so the player's left bar shows 70 and shrinks as
                    // that camp advances.
                    if (oginfo.camp == GameGlobal.Data.roleData.BattleWhichSide) {
                        fPercents[j] = oginfo.progressbarcurrent;
                        fSpeeds[j] = oginfo.speed;
                    }
                    else {
                        fPercents[j] = 100 - oginfo.progressbarcurrent;
                        fSpeeds[j] = -oginfo.speed;
                    }
                    break;
                }
            }

            // Only a message of type 2 colors the point by its camp. Every other type passes -1.
            if (data.type == 2) {
                AncientBattleManager.Instance.SetPointColor(oginfo.keyID, oginfo.camp);
            }
            else {
                AncientBattleManager.Instance.SetPointColor(oginfo.keyID, -1);
            }
        }
    }

    void Update()
    {
        float dt = Time.deltaTime;

        // Example: with percent 98, speed 4 and dt 0.75, the sum 101 is clamped to 100, so the
        // left slider is full and the right slider is at 0.
        for (int i = 0; i < 3; i++) {
            fPercents[i] += fSpeeds[i] * dt;

            if (fPercents[i] > 100) {
                fPercents[i] = 100;
            }
            if (fPercents[i] < 0) {
                fPercents[i] = 0;
            }

            sld_lefts[i].value = fPercents[i];
            sld_rights[i].value = 100 - fPercents[i];
        }
    }

    void showCombo(int num)
    {
        // Counts of 1 or less show nothing. The checks overwrite each other in rising order, so 2
        // gets no suffix, 3–4 gets "!", 5–9 gets "!!" and 10 or more gets "!!!".
        if (num <= 1) {
            return;
        }

        string str = string.Empty;
        if (num >= 3) {
            str = "!";
        }
        if (num >= 5) {
            str = "!!";
        }
        if (num >= 10) {
            str = "!!!";
        }

        // Killing the old sequence first stops its delayed hide callback from closing the new
        // popup halfway through.
        if (sq_combo != null) {
            sq_combo.Kill();
        }
        tr_combo.transform.localScale = Vector3.zero;
        txt_combo.text = string.Format("{0}{1}{2}", num, GameGlobal.GetLang("连杀"), str);
        tr_combo.gameObject.SetActive(true);
        sq_combo = DOTween.Sequence();
        // The popup bounces from scale 0 to 1 in 0.5 s, holds for 1 s and then hides, about 1.5 s
        // in total.
        sq_combo.Append(tr_combo.DOScale(Vector3.one, 0.5f).SetEase(Ease.InOutBounce));
        sq_combo.AppendInterval(1);
        sq_combo.AppendCallback(() => {
            tr_combo.gameObject.SetActive(false);
        });
    }

    /// <summary>
    /// Runs the same left/right name choice as Start again, because the player's camp may only be
    /// known once it has been allocated.
    /// </summary>
    void OnAllocCamp(LogicEventType e, params object[] t)
    {
        if (GameGlobal.IsRoleExist() && GameGlobal.Data.roleData.BattleWhichSide == AncientBattleManager.Instance.CampId_2) {
            txt_nameLeft.text = GameGlobal.GetLang(AncientBattleManager.Instance.CampName_2);
            txt_nameRight.text = GameGlobal.GetLang(AncientBattleManager.Instance.CampName_1);
        }
        else {
            txt_nameLeft.text = GameGlobal.GetLang(AncientBattleManager.Instance.CampName_1);
            txt_nameRight.text = GameGlobal.GetLang(AncientBattleManager.Instance.CampName_2);
        }
    }
}
