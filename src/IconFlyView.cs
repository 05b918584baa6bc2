/*
 * Plays a short animation that moves an icon object from the centre point to a target position,
 * then closes itself and runs an optional callback. OnEnter takes the FlyIconItem and callback
 * from the context and restarts the LoadRes coroutine. LoadRes waits one frame, creates the icon
 * object under Center at local zero and calls PlayFly. PlayFly builds a DOTween sequence that
 * starts the move, waits the same duration and then calls EndFly. The close button kills that
 * sequence and calls EndFly at once.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TeldeRia.Common;
using TeldeRia.Common.Data;
using TeldeRia;
using UIFramework;
using UIFramework.Core;
using DG.Tweening;
using System.Collections;
using TeldeRia.Common.Resource;

/// <summary>
/// 按钮飞动信息
/// </summary>
public class FlyIconItem
{
    public string IconRes;//图标路径
    public string IconAtlas;//图标图集
    public Vector3 EndPos;//终点坐标
    public Vector3 StartPos;//起点坐标
    /// <summary>
    /// In seconds; used both as the length of the move and as the sequence's wait before EndFly.
    /// </summary>
    public float Duartion = 2.5f;//飞动时间
    public string PrefabPath;//飞动图标预制路径-
}
/// <summary>
/// 按钮飞动上下文
/// </summary>
public class IconFlyViewContext : BaseContext
{
    public FlyIconItem Item;
    public delegate void FlyEndCallBack();
    public FlyEndCallBack FlyEndDelegator;


    /// <summary>
    /// 初始化按钮飞动上下文
    /// </summary>
    /// <param name="item">飞动详细信息</param>
    /// <param name="endCallBack">飞动结束回调</param>
    public IconFlyViewContext(FlyIconItem item, FlyEndCallBack endCallBack = null)
        : base(UIType.IconFlyView)
    {
        Item = item;
        FlyEndDelegator = endCallBack;
    }

}
/// <summary>
/// 按钮飞动窗体
/// </summary>
public class IconFlyView : BaseView
{
    [SerializeField]
    private AnimationCurve m_FlyAnimationCurve = null;
    [SerializeField]
    Vector3 m_EndPos = Vector3.zero;

    Transform Center;
    FlyIconItem m_FlyItem = null;
    GameObject m_FlyObj = null;
    IconFlyViewContext.FlyEndCallBack FlyEndCallBack;
    Sequence m_FlySeq = null;

    Button btnClose;

    void Awake()
    {
        btnClose = transform.Find("Btn_Close").GetComponent<Button>();
        Center = transform.Find("CenterPoint").transform;

        // Killing the sequence first stops its pending EndFly callback, so an early close does not
        // close the view or run the callback a second time.
        btnClose.onClick.AddListener(() => { if (m_FlySeq != null) { m_FlySeq.Kill(); m_FlySeq = null; } EndFly(); });
    }

    /// <summary>
    /// Names the loaded object after loader.ResName and passes it on; does nothing when no action
    /// is given.
    /// </summary>
    private void RoleLoaderComplete(MonsterNpcLoader loader, GameObject go, Action<GameObject> action = null)
    {
        if (action != null)
        {
            go.name = loader.ResName;
            action.Invoke(go);
        }
    }

    public override void OnEnter(BaseContext context)
    {
        base.OnEnter(context);
        m_FlyObj = null;
        IconFlyViewContext con = context as IconFlyViewContext;
        m_FlyItem = con.Item;
        FlyEndCallBack = con.FlyEndDelegator;
        // Stops any load still running by name before starting a new one, so entering again does
        // not create two icon objects.
        StopCoroutine("LoadRes");
        StartCoroutine("LoadRes");
    }

    IEnumerator LoadRes()
    {
        yield return null;

        // With asset bundles a fixed prefab path is loaded and PrefabPath is not used; otherwise
        // PrefabPath is loaded from Resources and cloned.
        if (UIManager.Instance.useAB)
        {
            m_FlyObj = UIManager.Instance.LoadUiGameObject("View/FlyBtnItem", null, false);
            m_FlyObj.transform.SetParent(Center, false);
            m_FlyObj.transform.localPosition = Vector3.zero;
            PlayFly();
        }
        else
        {
            //加载图标预制
            m_FlyObj = Resources.Load(m_FlyItem.PrefabPath) as GameObject;
            m_FlyObj = Instantiate(m_FlyObj);
            m_FlyObj.transform.SetParent(Center, false);
            m_FlyObj.transform.localPosition = Vector3.zero;
            PlayFly();
        }
    }
    /// <summary>
    /// 播放飞动
    /// </summary>
    void PlayFly()
    {
        // Timeline with Duartion 2.5: at 0 the move tween starts, and at about 2.5 EndFly runs.
        // The move tween is separate from the sequence, so killing the sequence does not stop it.
        Sequence seq = DOTween.Sequence();
        m_FlySeq = seq;
        seq.AppendCallback(() =>
        {
            //飞动播放       
            m_FlyObj.transform.DOLocalMove(m_FlyItem.EndPos, m_FlyItem.Duartion).SetEase(m_FlyAnimationCurve);
        });
        seq.AppendInterval(m_FlyItem.Duartion);
        seq.AppendCallback(EndFly);
    }
    /// <summary>
    /// 飞动结束
    /// </summary>
    void EndFly()
    {
        // The view is popped before the callback runs, so the callback sees it already closed.
        CloseView();
        if (FlyEndCallBack != null)
        {
            FlyEndCallBack();
        }
    }

    public override void OnPreEnter(BaseContext context)
    {
        base.OnPreEnter(context);
    }

    public override void StartEx()
    {
        base.StartEx();
    }

    private void CloseView()
    {
        // Destroys the flown icon together with anything else under Center.
        UIUtility.DestroyAllChild(Center);
        GlobalMethod.PlayUISound("ui_8", "ui");
        UISystem.Pop(UIType.IconFlyView, true);
    }

    public override void OnExit(BaseContext context)
    {
        base.OnExit(context);
    }

    public override void OnPause(BaseContext context)
    {
        base.OnPause(context);
    }

    public override void OnResume(BaseContext context)
    {
        base.OnResume(context);
    }
}
