/*
 * Plays two full-screen celebration effects, a mission-complete panel and a level-up panel, driven
 * by two events subscribed in Start. The taskPlay and levelUpPlay flags keep the effects from
 * overlapping. A level-up that arrives during a task effect is held until HideTask shows it. A
 * task completion that arrives while a level-up is marked as playing is dropped. Timed steps run
 * through Invoke with method names as strings, so renaming HideTask, HideLevel_internal or
 * HideLevel breaks them silently.
 */
using ICSharpCode.SharpZipLib.Zip;
using System;
using UIFramework;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using Spine.Unity;
using TeldeRia.Common.EvnetSystem;
using DG.Tweening;
using TeldeRia.Common.Data;
using TeldeRia.Common.Manager;
/// <summary>
/// 显示一些表现
/// </summary>
public class ShowEffect : MonoBehaviour
{
    GameObject LevelUp;
    GameObject MissionComplete;
    Image levelUPImage;
    Text levelTxt;
    EffectType SelectType;
    SkeletonGraphic LevelSpineAnimator;
    /// <summary>
    /// True from the moment a task effect is requested until HideTask runs two seconds later.
    /// </summary>
    bool taskPlay = false;
    /// <summary>
    /// True from the LevelUp event until HideLevel runs, even while the level-up is still waiting
    /// for a task effect to end.
    /// </summary>
    bool levelUpPlay = false;

    void Start()
    {
        LevelUp = transform.Find("LevelUp").gameObject;
        LevelSpineAnimator = LevelUp.GetComponentInChildren<SkeletonGraphic>();
        levelTxt = LevelUp.transform.Find("levelup/Text").GetComponent<Text>();
        MissionComplete = transform.Find("MissionComplete").gameObject;
        levelUPImage = LevelUp.transform.Find("levelup/Image").GetComponent<Image>();
        // The image is enabled before the localized sprite is loaded into it, so the loaded sprite
        // is visible.
        levelUPImage.GetComponent<Image>().enabled = true;
        LanguagesManager.Instance.OnLoadSprite(levelUPImage, "mainui", "shengji");
        MonoEventManager.Subscribe<EffectType, float>(gameObject, LogicEventName.EVE_ShowEffect, LogicEventName.GROUP_UI, Show);
        MonoEventManager.Subscribe<int>(gameObject, "EVE_COMPLETE_TASK", "EVE_GROUP_TASK", TaskComplete);
    }

    /// <summary>
    /// 完成任务 
    /// </summary>
    private void TaskComplete(int taskID)
    {
        // A task completion during a level-up is ignored, not queued.
        if (!levelUpPlay)
        {
            taskPlay = true;
            ShowTask();
        }
    }

    private void Show(EffectType type, float hideTimer)
    {
        // Moving to the last sibling draws this object above its UI siblings.
        transform.SetAsLastSibling();
        SelectType = type;
        switch (SelectType)
        {
            case EffectType.LevelUp:
                levelUpPlay = true;
                // When a task effect is showing, only the flag is set, and HideTask starts the
                // level-up when the task effect ends.
                if (!taskPlay)
                {
                    ShowLevelUp();
                }                
                break;
            case EffectType.YTLOver:
                break;
            case EffectType.MissionComplete:
                break;
            default:
                NKDebugTool.LogErrorFormat("未知类型: {0}", SelectType);
                break;
        }
        transform.SetAsLastSibling();
    }

    private void ShowTask()
    {
        // Hide clears both panels first, so only one effect is visible at a time.
        Hide();
        GlobalMethod.PlayUISound("effect_04","effect");
        MissionComplete.SetActive(true);
        LanguagesManager.Instance.setEffectTexture(transform.Find("MissionComplete/renwuwancheng/renwuwancheng/Quad").GetComponent<MeshRenderer>(), "effectTexture", "wanchengrenwu", "_MainTex");
        Invoke("HideTask", 2);
        transform.SetAsLastSibling();
    }

    private void ShowLevelUp()
    {
        Hide();
        GlobalMethod.PlayUISound("gongxishengji", "ui");     
        levelUPImage.gameObject.SetActive(true);
        levelTxt.gameObject.SetActive(true);
        LevelUp.SetActive(true);
        LevelSpineAnimator.Play(true);
        // The image and text disappear at 2.3 seconds, while the Spine animation keeps the panel
        // up until HideLevel at 3 seconds.
        Invoke("HideLevel_internal", 2.3f);
        Invoke("HideLevel", 3);
        // The level is read when the effect starts, so it shows the role level at that moment.
        levelTxt.text = GameGlobal.Data.roleData.Level.ToString();
    }
    private void Hide()
    {
        LevelUp.SetActive(false);
        MissionComplete.SetActive(false);
    }
    private void HideTask()
    {
        taskPlay = false;
        MissionComplete.SetActive(false);
        if (levelUpPlay)
        {
            ShowLevelUp();
        }
    }
    private void HideLevel_internal()
    {
        levelUPImage.gameObject.SetActive(false);
        levelTxt.gameObject.SetActive(false);
    }
    private void HideLevel()
    {
        levelUpPlay = false;
        LevelUp.SetActive(false);

        // Chains to a pending task effect, in the same way HideTask chains to a pending level-up.
        if (taskPlay)
        {
            ShowTask();
        }
    }
}
