/*
 * A main-UI button for a skill granted by the role's current task. Init and RefreshSkillData scan
 * the task list, keep the task whose TaskSkillType is nonzero, and show the button with that
 * skill's icon or hide it. Releasing the button, unless blocked by the control flag or
 * leader-following, runs DownSkill: types 1 and 3 start a 4-second progress bar, type 2 first
 * checks the selected player's occupation, sex and distance before a 2-second bar. SetSkillCD
 * drives a cooldown fill and countdown with a DOTween tween. SoulTaskContext carries a task node
 * to open the soul task view.
 */
using DG.Tweening;
using TeldeRia.Common.Data;
using TeldeRia.Common.EvnetSystem;
using TeldeRia.Common.Manager;
using TeldeRia.Client.GameObjects;
using TeldeRia.Client.Scene;
using TeldeRia.Client.Kernel;
using UnityEngine;
using UnityEngine.UI;
using TeldeRia.Client.Main.UISystem;

public class SoulTaskSkill : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so it refers to the most recently awakened instance.
    /// </summary>
    public static SoulTaskSkill instance;

    private Image img_icon;
    private Image img_cd;
    private Image img_lock;
    private Text txt_lock;
    private Text txt_cd;
    private GameObject obj_particle;
    private GameObject jinenghuoqu;
    private ParticleSystem par;
    private Tweener tw;

    private Transform _transform;
    private NKCharacterInfo target;
    private int skillType;
    /// <summary>
    /// One object is reused: each scan overwrites its node and data, and it is passed on as param2
    /// of the progress bar.
    /// </summary>
    private TaskManager.TaskAllInfo taskInfo = new TaskManager.TaskAllInfo();

    void Awake()
    {
        instance = this;
        _transform = this.transform.Find("root/SoulTaskSkill/SoulTaskSkill");
        img_icon = _transform.Find("img_icon").GetComponent<Image>();
        img_cd = _transform.Find("img_icon/cd_mask").GetComponent<Image>();
        txt_cd = _transform.Find("img_icon/cd_mask/lab_cd_time").GetComponent<Text>();
        // 强制显示技能CD时间
        txt_cd.gameObject.SetActive(true);

        img_lock = _transform.Find("img_suo").GetComponent<Image>();
        txt_lock = _transform.Find("img_suo/Text").GetComponent<Text>();
        obj_particle = _transform.Find("obj_Particle_1").gameObject;
        par = obj_particle.GetComponentInChildren<ParticleSystem>();
        jinenghuoqu = _transform.Find("jinenghuoqu").gameObject;
        img_cd.fillAmount = 0;
        txt_cd.text = string.Empty;
        
        // Subscribed in Awake, so task updates are handled even before Init runs.
        MonoEventManager.Subscribe<int>(this.gameObject, LogicEventName.EVE_UPDATETASK, LogicEventName.EVE_SKILLUI, this.RefreshSkillData);
   
    }

    public void Init()
    {
        skillType = 0;
        // Every matching task overwrites the previous one, so the last match in the list wins:
        // with task A of type 1 and B of type 2, skillType ends as 2 with B's data.
        for (int i = 0; i < GameGlobal.Data.roleData.TaskDataList.Count; i++)
        {
            TaskNode taskNode = DataTableManager.Get<ConfigTasks>().GetTaskXmlNodeByID(GameGlobal.Data.roleData.TaskDataList[i].DoingTaskID);
            if (taskNode.TaskSkillType != 0)
            {
                _transform.gameObject.SetActive(true);
                taskInfo.taskNode = taskNode;
                taskInfo.taskData = TaskManager.GetTaskData((TaskClasses)taskNode.TaskClass, taskNode.ID);
                skillType = taskNode.TaskSkillType;
            }
        }

        if (skillType == 0)
        {
            this._transform.gameObject.SetActive(false);
        }
        else
        {
            // The sprite name is built from the type, so type 2 loads "jineng_2"; the icon is
            // forced to 53 by 53.
            MeltaZoLoadAysnMgr.Instance.OnLoadSprite(img_icon, "skillicon", "jineng_" + skillType, false);
            Vector2 size = new Vector2(53f, 53f);
            this.img_icon.GetComponent<RectTransform>().sizeDelta = size;
            this.img_icon.gameObject.SetActive(true);
            this.img_lock.gameObject.SetActive(false);
        }

        // Handlers are assigned with "=", not added, so calling Init again replaces them rather
        // than stacking them.
        EventTriggerListener.Get(gameObject).onDown = (GameObject g) =>
        {
            GlobalMethod.PlayButtonDown(_transform);
        };

        EventTriggerListener.Get(gameObject).onUp = (GameObject g) =>
        {
            GlobalMethod.PlayButtonUp(_transform);
            // While m_OpenControll is true a release only plays the button animation.
            if (GameGlobal.Data.m_OpenControll)
            {
                return;
            }

            if (TeamManager.IsFollowLeader())
            {
                HintMsgView.Hint(GameGlobal.GetLang("请先取消跟随"));
                return;
            }

            DownSkill();
        };
    }

    /// <summary>
    /// Rescans the whole task list instead of looking only at the given task. When no role exists
    /// it returns with skillType 0 and leaves the button's visibility unchanged.
    /// </summary>
    void RefreshSkillData(int TaskID)
    {
        skillType = 0;
        if (GameGlobal.IsRoleExist() == false)
            return;
        for (int i = 0; i < GameGlobal.Data.roleData.TaskDataList.Count; i++)
        {
            TaskNode taskNode = DataTableManager.Get<ConfigTasks>().GetTaskXmlNodeByID(GameGlobal.Data.roleData.TaskDataList[i].DoingTaskID);

            if (taskNode.TaskSkillType != 0)
            {
                _transform.gameObject.SetActive(true);
                taskInfo.taskNode = taskNode;
                taskInfo.taskData = TaskManager.GetTaskData((TaskClasses)taskNode.TaskClass, taskNode.ID);
                skillType = taskNode.TaskSkillType;
            }
        }

        if (skillType == 0)
        {
            this._transform.gameObject.SetActive(false);
        }
        else
        {
            MeltaZoLoadAysnMgr.Instance.OnLoadSprite(img_icon, "skillicon", "jineng_" + skillType, false);
            Vector2 size = new Vector2(53f, 53f);
            this.img_icon.GetComponent<RectTransform>().sizeDelta = size;
            this.img_icon.gameObject.SetActive(true);
            this.img_lock.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Each time the object is enabled both effects start hidden.
    /// </summary>
    private void OnEnable()
    {
        this.obj_particle.SetActive(false);
        this.jinenghuoqu.SetActive(false);
    }

    /// <summary> 设置技能CD
    /// </summary>
    /// <param name="CoolDownTime"></param>
    private void SetSkillCD(float CoolDownTime)
    {
        // The old tween is killed so two countdowns never drive the same fill.
        if (this.tw != null)
        {
            this.tw.Pause();
            this.tw.Kill();
        }
        this.img_cd.fillAmount = 1;
        // The cooldown is given in milliseconds: 3000 becomes a 3-second tween.
        float time = CoolDownTime / 1000;
        float last_time = time;
        this.tw = img_cd.DOFillAmount(0, time).SetEase(Ease.Linear);

        // Stopping before Play makes the particle restart from the beginning even if it is still
        // playing.
        this.tw.OnStart(() =>
        {
            if (!obj_particle.activeSelf)
            {
                this.obj_particle.SetActive(true);
            }
            if (this.par.isPlaying)
            {
                this.par.Stop();
            }
            this.par.Play();
        });

        this.tw.OnComplete(() =>
        {
            if (!obj_particle.activeSelf)
            {
                this.obj_particle.SetActive(true);
            }
            if (this.par.isPlaying)
            {
                this.par.Stop();
            }

            this.par.Play();
            this.txt_cd.text = string.Empty;
        });


        this.tw.OnUpdate(() =>
        {
            if (time < 0)
            {
                this.txt_cd.text = string.Empty;
            }
            else
            {
                // The shown number is the remaining time truncated plus one: with 2.4 seconds left
                // it shows "3", and it counts down to "1" in the last second.
                this.txt_cd.text = ((int)last_time + 1).ToString();
            }
            last_time -= Time.deltaTime;
        });
    }

    private void DownSkill()
    {
        // Types 1 and 3 start a 4-second bar at once, type 2 goes through the target checks, and
        // any other type only logs.
        if (skillType == 1 || skillType == 3)
        {
            MainUI_ProgressBar.Par task_par = new MainUI_ProgressBar.Par()
            {
                type = MainUI_ProgressBar.BarType.SoulTaskSkill,
                timer = 4.0f,
                param1 = this.skillType,
                param2 = this.taskInfo,
            };

            LogicEvnetSystem.Publish(LogicEventName.EVE_ShowProgressBarAndPlay, LogicEventName.GROUP_UI, task_par);
        }
        else if (skillType == 2)
        {
            this.AbsorbNimbusCallBack();
        }

        NKDebugTool.Log("技能键按下去了！！" + "DownSkill/n" + this.skillType);
    }

    private void AbsorbNimbusCallBack()
    {
        if (WorldSystem.Instance.TragetCharInfo != null)
        {
            if (WorldSystem.Instance.TragetCharInfo.CastRoleInfo() != null)
            {
                int roundedX;

                // The cast truncates toward zero, so x 5.8 becomes 5 and -2.7 becomes -2; height
                // is dropped, and the distance is measured on the XZ plane only.
                roundedX = (int)GameSystem.Instance.PlayerSelf.transform.localPosition.x;

                int roundedZ;

                roundedZ = (int)GameSystem.Instance.PlayerSelf.transform.localPosition.z;

                Vector3 selfPos = new Vector3(roundedX, 0, roundedZ);

                target = WorldSystem.Instance.TragetCharInfo;

                Vector3 targetPos = new Vector3(target.Pos.x, 0, target.Pos.z);
                float dis = Vector3.Distance(targetPos, selfPos);

                // 职业要求
                if (this.taskInfo.taskNode.TargetOcc1 != target.CastRoleInfo().Occupation)
                {
                    HintMsgView.Hint(GameGlobal.GetLang("目标职业不符,无法摄魂！"));
                    return;
                }

                // 性别要求
                if (this.taskInfo.taskNode.TargetSex1 != target.CastRoleInfo().RoleData.RoleSex)
                {
                    HintMsgView.Hint(GameGlobal.GetLang("目标性别不符，无法摄魂！"));
                    return;
                }

                // A distance of exactly 12 is still accepted.
                if (dis > 12)
                {
                    HintMsgView.Hint(GameGlobal.GetLang("目标距离过远！"));
                    return;
                }
                else
                {
                    MainUI_ProgressBar.Par task_par = new MainUI_ProgressBar.Par()
                    {
                        type = MainUI_ProgressBar.BarType.SoulTaskSkill,
                        timer = 2.0f,
                        param1 = this.skillType,
                        param2 = this.taskInfo,
                    };

                    LogicEvnetSystem.Publish(LogicEventName.EVE_ShowProgressBarAndPlay, LogicEventName.GROUP_UI, task_par);
                    return;
                }
            }
        }

        // Reached when there is no target or the target has no role info.
        HintMsgView.Hint(GameGlobal.GetLang("请选择想要摄取灵魂的玩家目标！"));
    }
}

/// <summary>
/// Holds the task node for the SoulTaskView that this context opens.
/// </summary>
public class SoulTaskContext : UIFramework.BaseContext
{
    public TaskNode taskNode;
    public SoulTaskContext(TaskNode taskNode) : base(UIFramework.UIType.SoulTaskView)
    {
        this.taskNode = taskNode;
    }
}
