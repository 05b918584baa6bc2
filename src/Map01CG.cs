/*
 * Runs a scripted cutscene for map 01 on top of CGBase: the base class calls StartCG,
 * CameraChange, AnimChange, StateChange and EndCG, and this class answers each with models,
 * effects, animations and tweened moves. PrePlayCG asks PreLoadModels for every model and effect
 * type, with callbacks that park each delivered object as a "<name>(Clone)" child of
 * PreShowTransform. Later GetObjByModelType finds an object there by name, and ShowModel or
 * ShowEffect moves it onto a scene anchor. Lookup only searches PreShowTransform's direct
 * children, so an object moved away is found again only after it is parented back, which is why
 * some camera steps return effects to the pool before reusing them. EndCG restores map music,
 * releases bundles and clears the start flag.
 */
using TeldeRia.Common.Data;
using System.Collections;
using UnityEngine;
using DG.Tweening;

public class Map01CG : CGBase
{
    /// <summary>
    /// Pool of preloaded objects; every lookup by model type searches only its direct children, so
    /// it must hold assets before any scene step can show them.
    /// </summary>
    public Transform PreShowTransform;
    public Transform BossTransform;
    public Transform PrinceTransform;
    public Transform Prince_Q_Transform;
    public Transform Monster_303_Transform;
    public Transform Monster_305_Transform;
    public Transform Monster_306_Transform;
    public Transform Monster_307_Transform;
    public Transform PM_00_Transform;
    public Transform PM_01_Transform;
    public Transform PM_02_Transform;
    /// <summary>
    /// Parent for the corpses and fire effects placed by loadDieMens.
    /// </summary>
    public Transform DieMen_Transform;

    //动作轨迹
    public Animation ani1;
    public Animation ani4;
    public Animation ani5;
    public Animation ani10;
    public Animation ani11;

    /// <summary>
    /// Anchor for the portal effect; step 2 clears its children.
    /// </summary>
    public Transform Effect_MoFaMen_Transform;

    public NKAudioTrack m_audioTrack;

    /// <summary>
    /// Smoke effect taken at step 1; later steps park it back in the pool through this reference so
    /// it can be found again.
    /// </summary>
    GameObject yanwuEffectobj;
    /// <summary>
    /// Effect shown on the prince at step 10, returned to the pool at step 11 so the same type can
    /// be shown on the monster.
    /// </summary>
    GameObject QitiaoEffctobj;
    /// <summary>
    /// Guards StartCG against running twice; only EndCG resets it.
    /// </summary>
    bool isStart;
    /// <summary>
    /// Running or finished preload coroutine; it is not cleared when the coroutine ends, so any
    /// later PrePlayCG call also empties the pool before reloading.
    /// </summary>
    Coroutine PrePlayCGCor = null;

    AssetBundle m_AssetBundle_Model = null;

    /// <summary>
    /// Length in seconds of the portal's grow animation in PlayEffectMofamenCor.
    /// </summary>
    float DurationTime = 2.0f;

    /// <summary>
    /// Values 1 to 10 are models bounded by Max, and 101 to 111 are effects bounded by Effect and
    /// MaxEfects; the preload and release loops walk these ranges by integer, so new members must
    /// stay contiguous inside their bounds.
    /// </summary>
    enum DH_MODEL_TYPE
    {
        None = 0,
        //MODEL
        Boss = 1,//jt01
        Prince = 2,
        Prince_Q = 3,
        Monster_303 = 4,
        Monster_305 = 5,
        Monster_306 = 6,
        Monster_307 = 7,
        PM_00 = 8,
        PM_01 = 9,
        PM_02 = 10,
        Max = 11,

        //特效
        Effect = 100,
        Effect_MoFaMen = 101,
        FX_Balrog_Breath = 102,
        YanWu = 103,
        ZhaDi = 104,
        Huo1 = 105,
        Huo2 = 106,
        MaPaoBu = 107,
        QiTiao = 108,
        Skill306 = 109,
        Skill307 = 110,
        Skill305 = 111,
        MaxEfects = 112,
    };

    public override void PlayCG()
    {
        base.PlayCG();
    }

    /// <summary>
    /// Runs once per start: the flag makes repeat calls return before the base start, the portal or
    /// the music run again.
    /// </summary>
    public override void StartCG()
    {
        if (isStart == true)
            return;

        base.StartCG();
        isStart = true;

        ShowChuangSongMen();
        if (!GameGlobal.Data.SysSetting.CloseGameMusic)
        {
            GameGlobal.BackgroundAudio43D.PlayAudio("Audio/Map/bgm.mp3", true, false, 0, 1);
        }
    }

    /// <summary>
    /// If the pool is empty, preloading runs first and PlayCG plus the callback wait until the end
    /// of the next frame; otherwise both run at once.
    /// </summary>
    public void Play(System.Action callBack)
    {
        if (PreShowTransform.childCount == 0)
        {
            PrePlayCG(() =>
            {
                PlayCG();
                if(callBack != null)
                {
                    callBack();
                }
            });
        }
        else
        {
            PlayCG();
            if (callBack != null)
            {
                callBack();
            }
        }
    }

    /// <summary>
    /// Map music comes back only when music is enabled and role data exists; bundles are released
    /// and the start flag is cleared in every case.
    /// </summary>
    public override void EndCG()
    {
        base.EndCG();

        if (!GameGlobal.Data.SysSetting.CloseGameMusic && GameGlobal.Data.roleData != null)
        {
            GameGlobal.BackgroundAudio43D.PlayAudio(GameGlobal.GetMapMusicFileByCode(GameGlobal.Data.roleData.MapCode, false), true, false, 0, 1);
        }
        ReleaseAllAssetBundle();
        isStart = false;
    }

    //播放指定音效
    private void PlayAudioStep(int step)
    {
        if (m_audioTrack == null)
            return;

        m_audioTrack.PlayAudio(step);
    }

    //镜头变化
    public override void CameraChange(int index)
    {
        base.CameraChange(index);

        // Camera cues map to audio steps offset by 100, so cue 3 plays step 103.
        PlayAudioStep(100 + index);

        if (index == 0)
        {

        }
        else if (index == 1)
        {
            // The boss is shown at half scale here and raised to 0.8 at step 2.
            ShowModel(DH_MODEL_TYPE.Boss, BossTransform, Vector3.zero, Quaternion.Euler(Vector3.zero), Vector3.one * 0.5f);

            ani1.Play("Take 001");


            // Paths start at "<resource name>(Clone)" because the pooled object keeps the name it
            // had in the pool; if a bone is missing, Find returns null and the effect is skipped.
            string prePath = string.Format("{0}(Clone)/Dummy001/Dummy203/Dummy013", GetResName(DH_MODEL_TYPE.Boss));
            Transform targetTran = BossTransform.Find(prePath);

            if (targetTran != null)
            {
                // Keeping the smoke reference lets step 3 rescue it from the boss before the boss
                // is destroyed.
                yanwuEffectobj = ShowModel(DH_MODEL_TYPE.YanWu, targetTran, new Vector3(-0.15f, -0.46f, 2.86f), Quaternion.Euler(new Vector3(0, 0, 0)), Vector3.one);
            }

            string prePath_2 = string.Format("{0}(Clone)/Dummy001/Dummy205/Dummy005/Bip01 1/Bip01 Spine 1/Bip01 Spine1 1/Bip01 Spine2/Bip01 Neck 1/Bip01 Head 1/Effect", GetResName(DH_MODEL_TYPE.Boss));
            Transform targetTran_2 = BossTransform.Find(prePath_2);

            if (targetTran_2 != null)
            {
                ShowModel(DH_MODEL_TYPE.FX_Balrog_Breath, targetTran_2, Vector3.zero, Quaternion.Euler(new Vector3(0, 0, -160f)), Vector3.one);
            }

            // Parented straight to the portal anchor, so the destruction at step 2 removes this
            // effect along with the portal.
            ShowModel(DH_MODEL_TYPE.ZhaDi, Effect_MoFaMen_Transform, new Vector3(5.95f, 0, -3.28f), Quaternion.Euler(new Vector3(0, 0, 0)), Vector3.one * 0.5f);
        }
        else if (index == 2)
        {
            // Scales the boss model itself, child 0 of the anchor.
            if (BossTransform.childCount > 0)
            {
                BossTransform.GetChild(0).transform.localScale = Vector3.one * 0.8f;
            }

            DestoryObj(Effect_MoFaMen_Transform);

            // Places corpses and fires; unlike the pooled steps, each goes through PreLoadModels
            // with its own placement callback.
            loadDieMens();
        }
        else if (index == 3)
        {
            // Must happen before the boss is destroyed, since the smoke sits under a boss bone and
            // would be destroyed with it.
            if (yanwuEffectobj != null)
                yanwuEffectobj.transform.SetParent(PreShowTransform);

            DestoryObj(BossTransform);

            // Rotations go on the anchors, so the models placed next inherit them while MoveTo
            // animates only their local position.
            PM_00_Transform.localRotation = Quaternion.Euler(0, 60, 0);
            PM_02_Transform.localRotation = Quaternion.Euler(0, 15, 0);

            ShowModel(DH_MODEL_TYPE.PM_00, PM_00_Transform, Vector3.zero, Quaternion.Euler(Vector3.zero), Vector3.one);
            ShowModel(DH_MODEL_TYPE.PM_02, PM_02_Transform, Vector3.zero, Quaternion.Euler(Vector3.zero), Vector3.one);
            // The clip name must exist in the model's Animation, or the state lookup inside
            // SetAniSpeed has nothing to set.
            SetAniSpeed(PM_02_Transform, "Run", 0.75f);

            // Runs from z -2.6 to 12.5 over 3.3 s, then plays the death clip; PM_00 below covers z
            // -1.75 to 7 in 2.45 s.
            MoveTo(PM_02_Transform, new Vector3(0, 0, -2.6f), new Vector3(0, 0, 12.5f), 3.3f, (Transform tran) =>
            {
                PMPlayAni("Die", PM_02_Transform);
            });

            MoveTo(PM_00_Transform, new Vector3(0, 0, -1.75f), new Vector3(0, 0, 7), 2.45f, (Transform tran) =>
            {
                PMPlayAni("Die", PM_00_Transform);
            });

            ShowModel(DH_MODEL_TYPE.Monster_305, Monster_305_Transform, Vector3.zero, Quaternion.Euler(Vector3.zero), Vector3.one);
            ShowModel(DH_MODEL_TYPE.Monster_306, Monster_306_Transform, Vector3.zero, Quaternion.Euler(Vector3.zero), Vector3.one);
            ShowModel(DH_MODEL_TYPE.Monster_307, Monster_307_Transform, Vector3.zero, Quaternion.Euler(Vector3.zero), Vector3.one * 0.8f);

            PMPlayAni("Run", Monster_306_Transform);
            // The run lasts one second; the skill effect is then attached to the monster model,
            // which ShowEffect needs to exist as child 0.
            MoveTo(Monster_306_Transform, Vector3.zero, new Vector3(0, 0, 3), 1, (Transform tran) =>
            {
                ShowEffect(DH_MODEL_TYPE.Skill306, Monster_306_Transform, Vector3.zero, Quaternion.Euler(Vector3.zero), Vector3.one);
                PMPlayAni("Skill02", Monster_306_Transform);
            });

            string prePath = string.Format("{0}(Clone)/Dummy001/Bip001/Bip001 Prop1", GetResName(DH_MODEL_TYPE.Monster_307));
            Transform targetTran = Monster_307_Transform.Find(prePath);

            if(targetTran != null)
            {
                ShowModel(DH_MODEL_TYPE.Skill307, targetTran, new Vector3(0.15f, 1.1f, -1.54f), Quaternion.Euler(new Vector3(17.706f, 5.034f, -77.875f)), Vector3.one);
            }
        }
        else if (index == 4)
        {
            // Clears every model from the previous shot so their anchors are empty for later
            // steps.
            DestoryObj(Monster_305_Transform);
            DestoryObj(Monster_306_Transform);
            DestoryObj(Monster_307_Transform);
            DestoryObj(PM_01_Transform);
            DestoryObj(PM_02_Transform);

            ShowModel(DH_MODEL_TYPE.Prince_Q, Prince_Q_Transform, Vector3.zero, Quaternion.Euler(Vector3.zero), Vector3.one);
            // ShowEffect attaches under the prince model, so it must come after the ShowModel line
            // above.
            ShowEffect(DH_MODEL_TYPE.MaPaoBu, Prince_Q_Transform, Vector3.zero, Quaternion.Euler(Vector3.zero), Vector3.one);
            
            PMPlayAni("Run", Prince_Q_Transform);

            ani4.Play("Take 001");

            MoveTo(Prince_Q_Transform, new Vector3(0, 0, 0), new Vector3(0, 0, 9), 1.5f, (Transform tran) =>
            {
            });
        }
        else if (index == 5)
        {
            PMPlayAni("Run", Prince_Q_Transform);
            // Continues from z 9, where step 4 ended, to z 26.
            MoveTo(Prince_Q_Transform, new Vector3(0, 0, 9), new Vector3(0, 0, 26), 2.5f, (Transform tran) =>
            {
            });
        }
        else if (index == 6)
        {
            DestoryObj(Prince_Q_Transform);

            ani5.Play("Take 001");

            ShowModel(DH_MODEL_TYPE.Monster_303, Monster_303_Transform, Vector3.zero, Quaternion.Euler(Vector3.zero), Vector3.one);

            // The same smoke type shown at step 1 is found again here only because step 3 returned
            // it to the pool.
            string prePath = string.Format("{0}(Clone)/Dummy001/Bip01/Bip01 Spine/Bip01 Spine1/Dummy010", GetResName(DH_MODEL_TYPE.Monster_303));
            Transform targetTran = Monster_303_Transform.Find(prePath);

            if (targetTran != null)
            {
                ShowModel(DH_MODEL_TYPE.YanWu, targetTran, Vector3.zero, Quaternion.Euler(new Vector3(0, 0, 0)), Vector3.one);
            }

            PMPlayAni("Skill01", Monster_303_Transform);
        }
        else if (index == 7)
        {
            PMPlayAni("Run", Monster_303_Transform);
            // Moves from z 0 to 12 over 1.5 s, then the callback, which gets the model transform,
            // snaps it to 12.5.
            MoveTo(Monster_303_Transform, new Vector3(0, 0, 0), new Vector3(0, 0, 12), 1.5f, (Transform tran) =>
            {
                tran.localPosition = new Vector3(0, 0, 12.5f);
            });
        }
        else if (index == 8)
        {
            ShowModel(DH_MODEL_TYPE.Prince, PrinceTransform, Vector3.zero, Quaternion.Euler(Vector3.zero), Vector3.one);
            // Enters from (1.2, 0.11, -19) to (0.6, 0.11, -10) in 1.5 s, then is set to z 4.32.
            MoveTo(PrinceTransform, new Vector3(1.2f, 0.11f, -19.0f), new Vector3(0.6f, 0.11f, -10), 1.5f, (Transform tran) =>
            {
                SetLocalPosition(PrinceTransform, new Vector3(0, 0, 4.32f));
            });
        }
        else if (index == 9)
        {

        }
        else if (index == 10)
        {
            ani10.Play("Take 001");

            // Returns the smoke to the pool so step 12 can find and attach it again.
            if (yanwuEffectobj != null)
                yanwuEffectobj.transform.SetParent(PreShowTransform);

            // Kept so step 11 can return this effect to the pool before showing the same type on
            // the monster.
            QitiaoEffctobj = ShowEffect(DH_MODEL_TYPE.QiTiao, PrinceTransform, Vector3.zero, Quaternion.Euler(Vector3.zero), Vector3.one);
            PMPlayAni("Hit", PrinceTransform);

            // Moves the anchor itself, not the model under it as SetLocalPosition does.
            Monster_303_Transform.localPosition = new Vector3(49.01f, -1.43f, 36.77f);
        }
        else if (index == 11)
        {
            // Must precede the ShowEffect below; otherwise the QiTiao lookup would not find the
            // object in the pool.
            if(QitiaoEffctobj != null)
            {
                QitiaoEffctobj.transform.SetParent(PreShowTransform);
            }

            ani11.Play("Take 001");

            SetLocalPosition(Monster_303_Transform, new Vector3(0, 0, 4.56f));
            ShowEffect(DH_MODEL_TYPE.QiTiao, Monster_303_Transform, Vector3.zero, Quaternion.Euler(Vector3.zero), Vector3.one);
            PMPlayAni("Hit", Monster_303_Transform);

            StopCoroutine("MoveToCor");
        }
        
        else if(index == 12)
        {
            string prePath = string.Format("{0}(Clone)/Dummy001/Bip01/Bip01 Spine/Bip01 Spine1/Dummy010", GetResName(DH_MODEL_TYPE.Monster_303));
            Transform targetTran = Monster_303_Transform.Find(prePath);

            if (targetTran != null)
            {
                ShowModel(DH_MODEL_TYPE.YanWu, targetTran, Vector3.zero, Quaternion.Euler(new Vector3(0, 0, 0)), Vector3.one);
            }

            // Both models are reset to their anchors' origins before the short moves below.
            SetLocalPosition(PrinceTransform, new Vector3());
            SetLocalPosition(Monster_303_Transform, new Vector3());

            PMPlayAni("Run", PrinceTransform);
            // With 0.01 s, the first frame's delta time usually already exceeds the duration; Lerp
            // clamps at 1, so the model lands on the target at once and then attacks.
            MoveTo(PrinceTransform, new Vector3(0, 0, 1), new Vector3(-3.79f, -1.2f, 10.11f), 0.01f, (Transform tran) =>
            {
                PMPlayAni("Attack01", PrinceTransform);
            });

            PMPlayAni("Run", Monster_303_Transform);
            MoveTo(Monster_303_Transform, new Vector3(0, 0, 0), new Vector3(1.35f, -2.5f, 6.82f), 0.01f, (Transform tran) =>
            {
                PMPlayAni("Attack01", Monster_303_Transform);
            });
        }
    }

    //动作变化
    public override void AnimChange(int index)
    {
        base.AnimChange(index);

        switch (index)
        {
            // Cue 3051 runs monster 305 from its anchor to z 4.5 over 1.5 s, then adds its skill
            // effect and attacks.
            case 3051:
                {
                    PMPlayAni("Run", Monster_305_Transform);
                    MoveTo(Monster_305_Transform, Vector3.zero, new Vector3(0, 0, 4.5f), 1.5f, (Transform tran) =>
                    {
                        ShowEffect(DH_MODEL_TYPE.Skill305, Monster_305_Transform, new Vector3(0.11f, 0, -1.59f), Quaternion.Euler(Vector3.zero), Vector3.one);
                        PMPlayAni("Attack01", Monster_305_Transform);
                    });
                }
                break;
            case 3071:

                break;
        }
    }

    //场景状态变化
    public override void StateChange(int index)
    {
        base.StateChange(index);

        // States 0 and 2 publish an empty talking payload; state 1 publishes one with a localized
        // line for the role.
        switch (index)
        {
            case 0:
                {
                    TeldeRia.Common.EvnetSystem.LogicEvnetSystem.Publish("CGTalkingData", TeldeRia.Common.EvnetSystem.LogicEventName.GROUP_UI, new CGTalkingData());
                }
                break;
            case 1:
                {
                    TeldeRia.Common.EvnetSystem.LogicEvnetSystem.Publish("CGTalkingData", TeldeRia.Common.EvnetSystem.LogicEventName.GROUP_UI, new CGTalkingData() { roleTalking = GameGlobal.GetLang("多好的人类地盘啊!!!") });
                }
                break;
            case 2:
            TeldeRia.Common.EvnetSystem.LogicEvnetSystem.Publish("CGTalkingData",TeldeRia.Common.EvnetSystem.LogicEventName.GROUP_UI,new CGTalkingData() );
                break;
        }
    }

    /// <summary>
    /// 播放音效
    /// </summary>
    /// <param name="index"></param>
    public override void AudioPlay(int index)
    {
        base.AudioPlay(index);
        switch (index)
        {
            case 0:
                break;
            default:
                break;
        }
    }

    //预处理资源
    public void CheckPreLoadAsset()
    {
        // Preloads only when the pool has no children, so repeat calls after a load do nothing.
        if (PreShowTransform.childCount == 0)
        {
            PrePlayCG(null);
        }
    }

    //预处理CG
    public void PrePlayCG(System.Action callBack)
    {
        //预处理播放CG
        if (PrePlayCGCor != null)
        {
            // Stopping the earlier run and emptying the pool stops two loads from filling it with
            // duplicate names.
            DestoryObj(PreShowTransform);
            StopCoroutine(PrePlayCGCor);
            PrePlayCGCor = null;
        }

        PrePlayCGCor = StartCoroutine(PrePlayCGModel(callBack));
    }

    /// <summary>
    /// Starts loads for every type, then waits until the end of the frame before calling back.
    /// </summary>
    IEnumerator PrePlayCGModel(System.Action callBack)
    {
        PreLoadAllModels();
        PreLoadAllEffects();

        yield return new WaitForEndOfFrame();

        if (callBack != null)
        {
            callBack();
        }
    }

    //显示传送门
    void ShowChuangSongMen()
    {
        //传送门
        GameObject effectObj = GetObjByModelType(DH_MODEL_TYPE.Effect_MoFaMen);

        // The portal is only set up if it is already in the pool.
        if (effectObj != null)
        {
            // Wrapper at local y 2 with the effect at y -2 inside it, so scaling the wrapper grows
            // the portal around a point 2 units above the anchor.
            GameObject obj = new GameObject("effectObj");
            obj.transform.SetParent(Effect_MoFaMen_Transform);
            obj.transform.localPosition = new Vector3(0, 2, 0);
            obj.transform.localRotation = Quaternion.Euler(Vector3.zero);
            // Starts at zero scale; PlayEffectMofamen grows it to 0.5.
            obj.transform.localScale = Vector3.zero;

            effectObj.transform.SetParent(obj.transform);
            effectObj.transform.localPosition = new Vector3(0, -2, 0);
            effectObj.transform.localRotation = Quaternion.Euler(Vector3.zero);
            effectObj.transform.localScale = Vector3.one;

            PlayEffectMofamen(obj.transform);
        }
    }

    /// <summary>
    /// Parents the pooled object directly to the target and sets its transform; returns null if the
    /// type is not in the pool.
    /// </summary>
    GameObject ShowModel(DH_MODEL_TYPE modelType, Transform targetTrans, Vector3 localPosition, Quaternion localRotation, Vector3 localScale)
    {
        GameObject obj = GetObjByModelType(modelType);

        if (obj != null)
        {
            obj.transform.SetParent(targetTrans);
            obj.transform.localPosition = localPosition;
            obj.transform.localRotation = localRotation;
            obj.transform.localScale = localScale;
        }

        return obj;
    }

    /// <summary>
    /// Attaches under the target's first child, so the target must already hold a model; with no
    /// child or no pooled object nothing moves, but the found object is still returned.
    /// </summary>
    GameObject ShowEffect(DH_MODEL_TYPE modelType, Transform targetTrans, Vector3 localPosition, Quaternion localRotation, Vector3 localScale)
    {
        GameObject obj = GetObjByModelType(modelType);

        if(targetTrans != null && targetTrans.childCount > 0 && obj != null)
        {
            obj.transform.SetParent(targetTrans.GetChild(0).transform);
            obj.transform.localPosition = localPosition;
            obj.transform.localRotation = localRotation;
            obj.transform.localScale = localScale;
        }

        return obj;
    }

    /// <summary>
    /// Clears all children of an anchor; Destroy takes effect after the frame, so childCount stays
    /// fixed while the loop runs.
    /// </summary>
    void DestoryObj(Transform tran)
    {
        if (tran == null || tran.childCount <= 0)
            return;

        for (int i = 0; i < tran.childCount; i++)
        {
            Object.Destroy(tran.GetChild(i).gameObject);
        }
    }

    //加载死人
    void loadDieMens()
    {
        ShowDieModel(DH_MODEL_TYPE.PM_00, new Vector3(-9.46f, 0, -14.82f), Quaternion.Euler(0, 60, 0), Vector3.one, true);
        ShowDieModel(DH_MODEL_TYPE.PM_01, new Vector3(-1.57f, 0, 4.09f), Quaternion.Euler(0, 30, 0), Vector3.one, true);
        ShowDieModel(DH_MODEL_TYPE.PM_02, new Vector3(1.48f, 0, -12.39f), Quaternion.Euler(0, 0, 0), Vector3.one, true);
        ShowDieModel(DH_MODEL_TYPE.PM_01, new Vector3(-4.93f, 0, -12.83f), Quaternion.Euler(0, -30, 0), Vector3.one, true);
        ShowDieModel(DH_MODEL_TYPE.PM_00, new Vector3(-13.33f, 0, 1.41f), Quaternion.Euler(0, 100, 0), Vector3.one, true);

        ShowDieModel(DH_MODEL_TYPE.Huo1, new Vector3(-2.05f, 0, -6.91f), Quaternion.Euler(Vector3.zero), Vector3.one * 0.5f, false);
        ShowDieModel(DH_MODEL_TYPE.Huo2, new Vector3(-14.72f, 0, 20.35f), Quaternion.Euler(Vector3.zero), Vector3.one * 0.5f, false);
        ShowDieModel(DH_MODEL_TYPE.Huo2, new Vector3(-23.30f, 0, 11.12f), Quaternion.Euler(Vector3.zero), Vector3.one * 0.5f, false);
        ShowDieModel(DH_MODEL_TYPE.Huo2, new Vector3(-12.82f, 0, -1.09f), Quaternion.Euler(Vector3.zero), Vector3.one * 0.5f, false);
        ShowDieModel(DH_MODEL_TYPE.Huo2, new Vector3(1.48f, 0, -12.39f), Quaternion.Euler(Vector3.zero), Vector3.one * 0.5f, false);
        ShowDieModel(DH_MODEL_TYPE.Huo2, new Vector3(-4.93f, 0, -12.83f), Quaternion.Euler(Vector3.zero), Vector3.one * 0.5f, false);

        ShowDieModel(DH_MODEL_TYPE.PM_02, new Vector3(-36.85f, 0.11f, -43.51f), Quaternion.Euler(Vector3.zero), Vector3.one, true);
        ShowDieModel(DH_MODEL_TYPE.Huo1, new Vector3(-40.16f, 1.53f, -49.33f), Quaternion.Euler(Vector3.zero), Vector3.one * 0.5f, false);
        ShowDieModel(DH_MODEL_TYPE.Huo2, new Vector3(-46.88f,1.71f,-41.08f), Quaternion.Euler(Vector3.zero), Vector3.one * 0.5f, false);
        ShowDieModel(DH_MODEL_TYPE.Huo2, new Vector3(-25.46f,0.5f,6.1f), Quaternion.Euler(Vector3.zero), Vector3.one * 0.5f, false);
        ShowDieModel(DH_MODEL_TYPE.Huo2, new Vector3(7.42f, 0, 20.49f), Quaternion.Euler(Vector3.zero), Vector3.one * 0.5f, false);
        ShowDieModel(DH_MODEL_TYPE.Huo2, new Vector3(-10.66f, 0, 29.76f), Quaternion.Euler(Vector3.zero), Vector3.one * 0.5f, false);
    }


    /// <summary>
    /// Flames pass false so no clip is played on them; models play "Die_Stand" if they carry an
    /// Animation.
    /// </summary>
    void ShowDieModel(DH_MODEL_TYPE modelType, Vector3 localPosition, Quaternion localRotation, Vector3 localScale, bool isModel = true)
    {
        PreLoadModels(modelType, (GameObject dieObj) =>
        {
            if (dieObj != null)
            {
                dieObj.transform.SetParent(DieMen_Transform);
                dieObj.transform.localPosition = localPosition;
                dieObj.transform.localRotation = localRotation;
                dieObj.transform.localScale = localScale;

                if (isModel == true)
                {
                    Animation ani = dieObj.GetComponent<Animation>();
                    if (ani != null)
                    {
                        ani.Play("Die_Stand");
                    }
                }
            }
        });
    }

    //PMplay动作
    void PMPlayAni(string AniName, Transform tran)
    {
        // Plays the clip on the anchor's first child, the placed model; an empty anchor or missing
        // Animation is ignored.
        if (tran == null || tran.childCount <= 0)
            return;

        Animation ani = tran.GetChild(0).GetComponent<Animation>();

        if(ani != null)
        {
            ani.Play(AniName);
        }
    }

    void SetAniSpeed(Transform tran, string AniName, float speed)
    {
        if (tran == null || tran.childCount <= 0)
            return;

        Animation ani = tran.GetChild(0).GetComponent<Animation>();

        if (ani != null)
        {
            ani[AniName].speed = speed;
        }
    }

    /// <summary>
    /// Tweens the anchor's first child, not the anchor, and does nothing if the anchor is empty, so
    /// the callback then never runs.
    /// </summary>
    void MoveTo(Transform tran, Vector3 StartPosition, Vector3 targetPos, float DurationTime = 1.0f, System.Action<Transform> callback = null)
    {
        if (tran == null || tran.childCount <= 0)
            return;

        StartCoroutine(MoveToCor(tran.GetChild(0).transform, StartPosition, targetPos, DurationTime,callback));
    }

    /// <summary>
    /// The parameter DurationTime hides the field of the same name.
    /// </summary>
    IEnumerator MoveToCor(Transform tran, Vector3 StartPosition, Vector3 targetPos, float DurationTime = 1.0f, System.Action<Transform> callback = null)
    {
        float StartTime = 0;

        // Time is added before the lerp, so t passes 1 on the last frame; with 1.5 s at 60 fps, t
        // reaches about 1.01 after 91 frames and Lerp clamps it.
        while(StartTime <= DurationTime)
        {
            StartTime += Time.deltaTime;

            if (tran != null)
            {
                tran.localPosition = Vector3.Lerp(StartPosition, targetPos, StartTime / DurationTime);
            }

            yield return null;
        }

        // Sets the exact target after the loop.
        if (tran != null)
        {
            tran.localPosition = targetPos;
        }

        // The callback still runs if the model was destroyed during the move.
        if(callback != null)
            callback(tran);
    }

    /// <summary>
    /// Like MoveTo, this moves the first child and ignores an empty anchor.
    /// </summary>
    void SetLocalPosition(Transform tran, Vector3 position)
    {
        if (tran == null || tran.childCount <= 0)
            return;

        tran.GetChild(0).transform.localPosition = position;
    }


    void PlayEffectMofamen(Transform tran)
    {
        if (tran == null)
            return;

        StopCoroutine("PlayEffectMofamenCor");
        StartCoroutine(PlayEffectMofamenCor(tran));
    }

    /// <summary>
    /// Waits one second, then grows scale from 0 to 0.5 over DurationTime; with 2 s, one second in
    /// gives 0.25.
    /// </summary>
    IEnumerator PlayEffectMofamenCor(Transform tran)
    {
        yield return new WaitForSeconds(1);

        float StartTime = 0;

        while (StartTime <= DurationTime)
        {
            StartTime += Time.deltaTime;

            tran.localScale = Vector3.Lerp(Vector3.zero, Vector3.one *0.5f, StartTime / DurationTime);

            yield return null;
        }

        // Fixes the final scale at exactly 0.5 after the loop.
        tran.localScale = Vector3.one * 0.5f;
    }

    //预加载所有模型
    void PreLoadAllModels()
    {
        // Walks model values 1 through 10.
        for (int i = 1; i < (int)DH_MODEL_TYPE.Max; i++)
        {
            PreLoadModels((DH_MODEL_TYPE)i, (GameObject obj) =>
            {
                if (obj != null)
                {
                    obj.transform.SetParent(PreShowTransform);
                }
            });
        }
    }

    //预加载所有特效
    void PreLoadAllEffects()
    {
        // Starts after the Effect marker, walking 101 through 111.
        for (int i = (int)(DH_MODEL_TYPE.Effect + 1); i < (int)(DH_MODEL_TYPE.MaxEfects); i++)
        {
            PreLoadModels((DH_MODEL_TYPE)i, (GameObject obj) =>
            {
                if (obj != null)
                {
                    obj.transform.SetParent(PreShowTransform);
                }
            });
        }
    }


    //获取对象
    GameObject GetObjByModelType(DH_MODEL_TYPE modelType)
    {
        // Matches the "(Clone)" name the pooled objects carry, such as "jt01(Clone)" for the boss.
        string ObjName = string.Format("{0}(Clone)", GetResName(modelType));

        // Find with a plain name checks only direct children of the pool.
        Transform tran = PreShowTransform.Find(ObjName);

        if (tran == null)
        {
            return null;
        }
        else
        {
            return tran.gameObject;
        }
    }


    //预备模型对象
    void PreLoadModels(DH_MODEL_TYPE modelType, System.Action<GameObject> callback)
    {
    }


    IEnumerator LoadModels(DH_MODEL_TYPE modelType, System.Action<GameObject> callback)
    {
        yield return null;
    }

    /// <summary>
    /// Types from Effect upward come from the specialeffect folder, the rest from Equip; the boss
    /// gives "Equip/jt01.unity3d".
    /// </summary>
    string GetAssetBundleUrl(DH_MODEL_TYPE type)
    {
        if (type >= DH_MODEL_TYPE.Effect)
        {
            return GameGlobal.WebPath(string.Format("specialeffect/{0}.unity3d", GetResName(type)));
        }
        else
        {
            return GameGlobal.WebPath(string.Format("Equip/{0}.unity3d", GetResName(type)));
        }
    }

    /// <summary>
    /// Types without a case, including the range markers, fall through to null.
    /// </summary>
    string GetResName(DH_MODEL_TYPE type)
    {
        switch (type)
        {
            case DH_MODEL_TYPE.Boss:
                return "jt01";
            case DH_MODEL_TYPE.Prince:
                return "jt_wz";
            case DH_MODEL_TYPE.Prince_Q:
                return "jt_wz_q";
            case DH_MODEL_TYPE.Monster_303:
                return "jt_monster_303";
            case DH_MODEL_TYPE.Monster_305:
                return "jt_monster_305";
            case DH_MODEL_TYPE.Monster_306:
                return "jt_monster_306";
            case DH_MODEL_TYPE.Monster_307:
                return "jt_monster_307";
            case DH_MODEL_TYPE.PM_00:
                return "jt_pm_00";
            case DH_MODEL_TYPE.PM_01:
                return "jt_pm_01";
            case DH_MODEL_TYPE.PM_02:
                return "jt_pm_02";
            case DH_MODEL_TYPE.Effect_MoFaMen:
                return "chuansongmen";
            case DH_MODEL_TYPE.FX_Balrog_Breath:
                return "FX_Balrog_Breath";
            case DH_MODEL_TYPE.YanWu:
                return "yanwu";
            case DH_MODEL_TYPE.ZhaDi:
                return "zhadi";
            case DH_MODEL_TYPE.Huo1:
                return "huo01";
            case DH_MODEL_TYPE.Huo2:
                return "huo02";
            case DH_MODEL_TYPE.MaPaoBu:
                return "ma_paobu";
            case DH_MODEL_TYPE.QiTiao:
                return "qitiao";
            case DH_MODEL_TYPE.Skill306:
                return "Monster_306_Skill02";//306技能
            case DH_MODEL_TYPE.Skill307:
                return "fx_balrog_breath01";//307的技能 火
            case DH_MODEL_TYPE.Skill305:
                return "monster_205_attack01";//305的技能 不明黑球
            default:
                break;
        }
        return null;
    }

    //释放所有模型AB包资源
    public void ReleaseAllAssetBundle()
    {
        // Releases models 1 to 10, then the portal and effects 102 to 111.
        for (int i = 1; i < (int)DH_MODEL_TYPE.Max; i++)
        {
            ReleaseAssetBundle((DH_MODEL_TYPE)i);
        }

        ReleaseAssetBundle(DH_MODEL_TYPE.Effect_MoFaMen);

        for (int i = (int)DH_MODEL_TYPE.FX_Balrog_Breath; i < (int)DH_MODEL_TYPE.MaxEfects; i++)
        {
            ReleaseAssetBundle((DH_MODEL_TYPE)i);
        }
    }

    //释放对应模型AB包资源
    void ReleaseAssetBundle(DH_MODEL_TYPE type)
    {
    }
}
