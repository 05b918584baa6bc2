/*
 * Shows a battle tutorial prompt that pauses the game until the player moves the joystick in the
 * prompted direction or the main task moves on. Show picks the direction and prompt from the skill
 * ID and schedules StartGuide a second later, which freezes time. Joystick input, the periodic
 * task check or an outside caller then runs Over, which restores time, asks the server to start
 * the monster's skill and destroys the view.
 */
using DG.Tweening;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;
using TeldeRia.Common.Data;
using TeldeRia.Common.Manager;
using TeldeRia.Client.Scene;

public class GuideBattleView : MonoBehaviour {
   

    private Text tipText;
    private CanvasGroup canvasGrop;
    private SkeletonGraphic spineAnimator;

    /// <summary>
    /// Show sets the prompted axis to -0.01 and Over clears both; a joystick value below it ends
    /// the guide.
    /// </summary>
    float conditionLeft;
    float conditionDown;


    /// <summary>
    /// tempAlpha is the pulse direction (1 fading out, -1 fading in) and coolTime the current
    /// alpha. Steps are per frame, not scaled by time, so the pulse keeps running while timeScale
    /// is 0; at 0.06 one fade takes 17 frames.
    /// </summary>
    float tempAlpha = 1f;
    float coolTime = 1;
    float speed = 0.06f;

    int taskID = 1080; 
    int monsterID;

    void Awake() {
        tipText = transform.Find("TipsText").GetComponent<Text>();
        canvasGrop = tipText.GetComponent<CanvasGroup>();

        ETCJoystick joystick = JoyStickInput.joyStickScript;
        joystick.onMove.AddListener(On_JoystickMove);


       spineAnimator = transform.Find("ImageQuan").GetComponent<SkeletonGraphic>();
        spineAnimator.startingAnimation = "";

    }

    void OnDestroy() {
        ETCJoystick joystick = JoyStickInput.joyStickScript;
        if (joystick != null) {
            joystick.onMove.RemoveListener(On_JoystickMove);
        }
    }

    private void On_JoystickMove(Vector2 arg0) {
        if (conditionLeft != 0) {
            if (arg0.x < conditionLeft) {
                Over();
            }
        } else if (conditionDown != 0) {
            if (arg0.y < conditionDown) {
                Over();
            }
        } else if (conditionLeft == 0 && conditionDown == 0) {
            Debug.LogError("+Error+GuideBattleView+Error+");
        }
    }

    void Update() {
        if (WorldSystem.Instance.InBattleGuide == true) {
            if (tempAlpha == 1) {
                coolTime -= speed;
                canvasGrop.alpha = coolTime;
                if (coolTime <= 0) {
                    tempAlpha = -1;
                }
            }
            if (tempAlpha == -1) {
                coolTime += speed;
                canvasGrop.alpha = coolTime;
                if (coolTime >= 1f) {
                    tempAlpha = 1;
                }
            }
        }

        ///是否引导完成
        if (Time.frameCount % 10 ==0) {
            // Every tenth frame the guide ends if the current main task is not this one or has
            // been completed.
            TaskData data = TaskManager.GetTaskData(TaskClasses.Main, 0);
            if (data != null) {
                if (data.DoingTaskID == taskID) {
                    TaskNode node = DataTableManager.Get<ConfigTasks>().GetTaskXmlNodeByID(taskID);
                    if (node != null) {
                        bool pass = TaskManager.TaskIsComplete(node);
                        if (pass) {
                            Over();
                        }
                    }
                } else {
                    Over();
                }

            }
        }
    }



    public void Show(int skillID, int monsterID) {
        this.monsterID = monsterID;

        UISystem.PopAllView(true);
        if (skillID == WorldSystem.Instance.guideSkillID2) {
            conditionLeft = -0.01f;
            tipText.text = GameGlobal.GetLang("鬼王即将释放技能，向左移动轮盘躲避红色预警区域！");
            spineAnimator.startingAnimation = "left";
            SpineExt.Play(spineAnimator, true, 1f);
        } else if(skillID == WorldSystem.Instance.guideSkillID1) {
            conditionDown = -0.01f;
            tipText.text = GameGlobal.GetLang("鬼王即将释放技能，向下移动轮盘躲避红色预警区域！");
            spineAnimator.startingAnimation = "down";
            SpineExt.Play(spineAnimator, true, 1f);
        }

        if (WorldSystem.Instance.guideSkillID2 == 0 || WorldSystem.Instance.guideSkillID1 == 0) {
            Debug.LogError("++Error++GuideBattleView++Show+Void+");
        }

        // Invoke runs on scaled time, so the call is made before StartGuide sets timeScale to 0.
        Invoke("StartGuide", 1f);
    }

    void StartGuide() {
        UISystem.PopAllView(true);
        WorldSystem.Instance.InBattleGuide = true;
        Time.timeScale = 0;
    }

    public void Over() {

        WorldSystem.Instance.InBattleGuide = false;
        Time.timeScale = 1;
        conditionLeft = 0;
        conditionDown = 0;

        // Cancelling the pending StartGuide stops it from freezing time again after Over has
        // restored it.
        CancelInvoke();
        GameNetworkManager.SendStartMonSkill(monsterID);
        UISystem.guideManager.SetBattleGuideDone();
        Destroy(gameObject);
    }
}
