/*
 * Settings window with four tab toggles (exit, game, music, quality), each revealing its own page.
 * The exit page holds buttons that return to login or to role selection through GameSceneNode. A
 * close button calls UISystem.Pop.
 */
using UIFramework;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Context that asks the UI framework for the UIType.Setting view.
/// </summary>
public class SettingContext : BaseContext
{
    /// <summary>
    /// 基本参数：UI类定义
    /// </summary>
    public SettingContext() : base(UIType.Setting)
    {
    }
}

public class SettingView : BaseView
{
    Button btn_close;
    Toggle tgl_exit, tgl_game, tgl_music, tgl_quality;
    GameObject obj_exit, obj_game, obj_music, obj_quality;
    Button btn_quit;
    Button btn_backToLogin;
    Button btn_backToRoleSelector;

    /// <summary>
    /// All listeners are wired here in Awake, so each is bound once per instance.
    /// </summary>
    void Awake()
    {
        btn_close = transform.Find("bg/btn_close").GetComponent<Button>();
        btn_close.onClick.AddListener(btnCloseCallBack);

        tgl_exit = transform.Find("bg/toggleGroup/tgl_exit").GetComponent<Toggle>();
        tgl_game = transform.Find("bg/toggleGroup/tgl_game").GetComponent<Toggle>();
        tgl_music = transform.Find("bg/toggleGroup/tgl_music").GetComponent<Toggle>();
        tgl_quality = transform.Find("bg/toggleGroup/tgl_quality").GetComponent<Toggle>();

        obj_exit = transform.Find("bg/obj_exit").gameObject;
        obj_game = transform.Find("bg/obj_game").gameObject;
        obj_music = transform.Find("bg/obj_music").gameObject;
        obj_quality = transform.Find("bg/obj_quality").gameObject;

        tgl_exit.onValueChanged.AddListener(tglExitCallBack);
        tgl_game.onValueChanged.AddListener(tglGameCallBack);
        tgl_music.onValueChanged.AddListener(tglMusicCallBack);
        tgl_quality.onValueChanged.AddListener(tglQualityCallBack);

        btn_backToLogin = transform.Find("bg/obj_exit/btn_backToLogin").GetComponent<Button>();
        btn_backToRoleSelector = transform.Find("bg/obj_exit/btn_backToRoleSelector").GetComponent<Button>();
        btn_quit = transform.Find("bg/obj_exit/btn_quit").GetComponent<Button>();

        btn_backToLogin.onClick.AddListener(btnBackToLoginCallback);
        btn_backToRoleSelector.onClick.AddListener(btnBackToRoleSelectorCallback);
    }

    /// <summary>
    /// Only an on event switches pages; turning a toggle off leaves the visible page as it is.
    /// </summary>
    void tglExitCallBack(bool b)
    {
        if (b)
            setPage(0);
    }

    void tglGameCallBack(bool b)
    {
        if (b)
            setPage(1);
    }

    void tglMusicCallBack(bool b)
    {
        if (b)
            setPage(2);
    }

    void tglQualityCallBack(bool b)
    {
        if (b)
            setPage(3);
    }

    /// <summary>
    /// Shows only the page whose index matches: 0 exit, 1 game, 2 music, 3 quality; any other index
    /// hides all four.
    /// </summary>
    void setPage(int index)
    {
        obj_exit.SetActive(index == 0);
        obj_game.SetActive(index == 1);
        obj_music.SetActive(index == 2);
        obj_quality.SetActive(index == 3);
    }

    void btnBackToLoginCallback()
    {
        GameSceneNode.Instance.BackToLogin();
    }

    void btnBackToRoleSelectorCallback()
    {
        GameSceneNode.Instance.BackToRoleSelector();
    }

    void btnCloseCallBack()
    {
        // Pop is called without a view type, unlike ServerListView, which names its own type when
        // it closes.
        UISystem.Pop();
    }
}
