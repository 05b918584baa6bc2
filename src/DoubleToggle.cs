/*
 * Builds and drives a two-level collapsible toggle menu. Each key of a name-to-array dictionary
 * becomes a clone of the MainToggle child, stacked down by Spacing, and each array element becomes
 * a clone of ViceToggle placed under that entry's ViceToggles group. Type1 and Type2 hold the
 * 1-based positions of the open entry and its chosen sub-entry; the toggle listeners set them, and
 * once Init has finished the Type2 setter reads the chosen label into Name2 and reports all four
 * values through onValueChanged. Opening an entry tweens the main entries with DOTween so the open
 * sub list fits below it, and closing slides them back and fades the sub-entries out. Init has a
 * plain mode, where object names are positions, and a ranking mode, where keys read "label|id",
 * names read "id|position" and changes also refresh the linked PaiHangBangView.
 */
using DG.Tweening;
using TeldeRia.Common.Data;
using TeldeRia.Common.Manager;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class DoubleToggle : MonoBehaviour
{
    /// <summary>
    /// Invoked with Type1, Type2, Name1 and Name2 after a sub-choice is applied; Init stores it and
    /// Clear sets it to null.
    /// </summary>
    public Action<int, int, string, string> onValueChanged;
    /// <summary>
    /// Called with true each time the plain-mode main handler opens an entry as a new choice.
    /// </summary>
    public Action<bool> firstTouch;
    /// <summary>
    /// Called with 1 by CloseMainTagAnimation, once per main entry, while the menu collapses.
    /// </summary>
    public Action<int> resetSize;
    /// <summary>
    /// Text2 label of the main entry last written by the Type2 setter, kept so the next setting can
    /// blank it before writing a new one.
    /// </summary>
    Text text2;

    #region 公共属性及方法

    public int getMainTagsCount()
    {
        return mainTags.Count;
    }

    public int getViceTagsCount()
    {
        return viceTags.Count;
    }

    /// <summary>
    /// Counts the sub-entries of the open entry; the dictionary indexer throws unless Type1 lies
    /// between 1 and the number of main entries.
    /// </summary>
    public int getCurrentViceTagsCount()
    {
        return viceTags[Type1 - 1].Count;
    }

    public float MaxHeight
    {
        get
        {
            // Spacing is negative, so the product is a positive height: 3 main entries and an open
            // list of 2 at -52 give 5 * 52 = 260.
            return (mainTags.Count + viceTags[Type1 - 1].Count) * -Spacing;
        }
    }

    private GameObject mainCell;

    // 一级菜单项的原型
    private GameObject viceCell;

    // 二级菜单项的原型
    private GameObject signSelectToggle1;

    // 一级菜单标记
    private GameObject signSelectToggle2;

    // 二级菜单标记
    private Dictionary<int, GameObject> onedic;
    // 排行榜一级菜单
    private Dictionary<int, GameObject> twodic;
    // 排行榜二级菜单
    private List<Transform> mainTags = new List<Transform>();
    /// <summary>
    /// Sub-entry lists keyed by the 0-based position of their main entry, so the open list is
    /// always viceTags[Type1 - 1].
    /// </summary>
    private Dictionary<int, List<Transform>> viceTags = new Dictionary<int, List<Transform>>();
    /// <summary>
    /// Dictionary passed to Init; its key order sets the main positions, and ResetDoubleToggle and
    /// the plain-mode handler read array lengths from it.
    /// </summary>
    private Dictionary<string, string[]> tagCount;

    /// <summary>
    /// AnimationDuration和Speed是为了实现爆气追加动画而出现的属性
    /// 爆气过渡结束后恢复Speed
    /// </summary>
    private float AnimationDuration = 0.15f;
    // 当前动画持续时长
    private float Speed = 0.15f;
    // 常规动画持续时长
    private float startSpeed;
    // 初始化动画持续时长
    public float Spacing = -52; // 每个菜单项之间的间距

    // 当前被选装的一级菜单序号（默认为1）
    public int Type1
    {
        get
        {
            return type1;
        }
        set
        {
            type1 = value;
        }
    }

    // 当前被选装的二级菜单序号（默认为1）
    public int Type2
    {
        get
        {
            return type2;
        }
        // Before Init finishes only the value is stored. Afterwards the checks stop the work
        // unless Type1 names a built entry, and value must then be a 1-based position in that
        // entry's list, since it indexes the list directly.
        set
        {
            type2 = value;
            // Blanks the label written on the previously chosen main entry, so only the entry
            // handled below shows a sub name.
            if (text2 != null)
            {
                text2.text = string.Empty;
            }
            if (isInited)
            {
                if (viceTags == null)
                    return;
                if (mainTags == null)
                    return;
                if (Type1 - 1 < 0)
                    return;
                if (Type1 - 1 >= viceTags.Count)
                    return;
                if (Type1 - 1 >= mainTags.Count)
                    return;

                if (viceTags[Type1 - 1].Count > 0)
                {
                    var viceItem = viceTags[Type1 - 1][value - 1];
                    Name2 = viceItem.Find("Text").GetComponent<Text>().text;
                    // Switching the toggle on runs its own listener, whose check finds Type2
                    // already equal to this position, so the setter is not entered again.
                    viceItem.GetComponent<Toggle>().isOn = true;
                    onValueChanged(Type1, Type2, Name1, Name2);
                    var text2Trans = mainTags[Type1 - 1].Find("Text2");
                    if (text2Trans != null)
                    {
                        text2Trans.GetComponent<Text>().text = viceTags[Type1 - 1][value - 1].Find("Text").GetComponent<Text>().text;
                        text2 = text2Trans.GetComponent<Text>();
                    }
                }
                else
                {
                    // An entry with no sub-entries still reports the change, with an empty Name2
                    // and whatever Type2 was given.
                    Name2 = string.Empty;
                    onValueChanged(Type1, Type2, Name1, Name2);
                    var text2Trans = mainTags[Type1 - 1].Find("Text2");
                    if (text2Trans != null)
                    {
                        text2Trans.GetComponent<Text>().text = string.Empty;
                        text2 = text2Trans.GetComponent<Text>();
                    }
                }
                if (!isPaiHangbang)
                {
                    GlobalMethod.PlayUISound("ui_4", "ui");
                }
            }
        }
    }

    // 当前被选中的一级菜单名称
    public string Name1
    {
        get;
        set;
    }

    // 当前被选中的二级菜单名称
    public string Name2
    {
        get;
        set;
    }

    /// <summary>
    /// True while the open entry's sub list is shown; the main handlers flip it when the open entry
    /// is switched on again, to collapse or reopen it.
    /// </summary>
    public bool isshow = true;//一级子菜单标志
    /// <summary>
    /// Arrow images of ranking-mode main entries, used by main position; they line up with mainTags
    /// only while every entry has the Background/Checkmark/Image child.
    /// </summary>
    List<Transform> listArrow = new List<Transform>();

    public void setPrevView(PaiHangBangView paiHangBangView)
    {
        this.paiHangBangView = paiHangBangView;
    }
    /// <summary>
    /// Main entry found by SetTypeValue and returned by getMainItemObj; Clear and clearMainItemObj
    /// reset it to null.
    /// </summary>
    Transform currentMainItem = null;
    /// <summary>
    /// types[0] is matched against main labels and types[1] against the sub labels of the resulting
    /// entry; if no main label matches, Type1 keeps its earlier value and the sub search runs in
    /// that entry's list.
    /// </summary>
    public void SetTypeValue(string[] types)
    {
        foreach (var tag in mainTags)
        {
            var btext = tag.Find("Text").GetComponent<Text>().text;
            if (btext == types[0])
            {
                // The entry is switched on before Type1 is stored, so its listener opens it as a new
                // choice rather than taking the tap-again branch.
                tag.GetComponent<Toggle>().isOn = true;
                Type1 = mainTags.IndexOf(tag) + 1;
                Name1 = types[0];
                currentMainItem = tag;
                break;
            }
        }
        List<Transform> list = viceTags[Type1 - 1];
        foreach (var _tag in list)
        {
            var btext = _tag.Find("Text").GetComponent<Text>().text;
            if (btext == types[1])
            {
                // Type2 is set before the toggle is switched on because, once Init has run, the
                // setter itself switches it on and calls onValueChanged; the isOn line that
                // follows then finds it already on.
                Type2 = list.IndexOf(_tag) + 1;
                Name2 = types[1];
                _tag.GetComponent<Toggle>().isOn = true;
                break;
            }
        }

        // This reports the result once more, also when neither name matched.
        if (onValueChanged != null)
        {
            onValueChanged(Type1, Type2, Name1, Name2);
        }
    }
    /// <summary>
    /// 设置菜单按钮标记
    /// </summary>
    public void SignSelectToggle()
    {
        // Moves the marker images: each Image shown earlier is hidden, then the open main entry's
        // is shown, and the chosen sub-entry's as well if Type2 falls inside its list.
        if (signSelectToggle1 != null)
        {
            signSelectToggle1.SetActive(false);
        }
        signSelectToggle1 = mainTags[Type1 - 1].Find("Image").gameObject;
        signSelectToggle1.SetActive(true);
        if (signSelectToggle2 != null)
        {
            signSelectToggle2.SetActive(false);
        }
        if (viceTags[Type1 - 1].Count > Type2 - 1)
        {
            signSelectToggle2 = viceTags[Type1 - 1][Type2 - 1].Find("Image").gameObject;
            signSelectToggle2.SetActive(true);
        }
    }
    /// <summary>
    /// 取消菜单按钮标记
    /// </summary>
    public void CancelSignSelectToggle()
    {
        // Hides both markers but keeps the references, so the next SignSelectToggle hides them
        // again before showing new ones.
        if (signSelectToggle1 != null)
        {
            signSelectToggle1.SetActive(false);
        }
        if (signSelectToggle2 != null)
        {
            signSelectToggle2.SetActive(false);
        }
    }
    // 清除所有的子菜单项
    public void Clear()
    {
        // Resetting isInited lets Init build again; until then the Type2 setter only stores
        // values.
        isInited = false;
        foreach (var tag in mainTags)
        {
            // Sub-entries are children of the main entries and are destroyed with them; Unity
            // carries out Destroy after the current frame's update.
            UnityEngine.Object.Destroy(tag.gameObject);
        }
        currentMainItem = null;
        onValueChanged = null;
        firstTouch = null;
        resetSize = null;
        tagCount = null;
        mainTags.Clear();
        // Type1, Type2 and the listArrow, onedic and twodic contents keep their values here; a
        // ranking-mode Init replaces the last three.
        viceTags.Clear();
    }
    #endregion


    #region 非公共属性及方法

    /// <summary>
    /// Set once the build in Init completes; it stops a second build and gates the Type2 setter's
    /// work.
    /// </summary>
    private bool isInited = false;
    // 是否初始化过变量（防止出现递归调用初始化问题）
    public bool isPaiHangbang = false;

    // 是否是排行榜项目
    private PaiHangBangView paiHangBangView = null;
    public int aimLevel = 0;
    // 排行榜指定等级

    public void setFirstTouchCallBack(Action<bool> firstTouch)
    {
        this.firstTouch = firstTouch;
    }
    /// <summary>
    /// When true, plain-mode entries whose sub array is null hide their Arrow child.
    /// </summary>
    public bool isHideArrow = false;
    // 关系界面是否隐藏箭头
    private int type1;
    private int type2;
    /// <summary>
    /// 初始化函数
    /// </summary>
    /// <param name="names">一二级菜单名字</param>
    /// <param name="onValueChanged">选项改变回调函数</param>
    /// <param name="one">默认值</param>
    /// <param name="two">默认值</param>
    public void Init(Dictionary<string, string[]> tagCount, Action<int, int, string, string> onValueChanged, int one = 1, int two = 1, bool ispaihang = false, Action<int> resetSize = null)
    {
        // The early returns leave an already built menu, or an empty dictionary, untouched. one
        // and two are 1-based positions in plain mode but ids taken from the key strings in
        // ranking mode.
        if (isInited)
            return;

        if (tagCount.Count == 0)
            return;

        // The prototypes stay among this object's children, and every clone is made from them.
        mainCell = transform.Find("MainToggle").gameObject;
        viceCell = transform.Find("ViceToggle").gameObject;

        this.tagCount = tagCount;
        this.onValueChanged = onValueChanged;
        this.resetSize = resetSize;

        if (!ispaihang)
        {
            int i = 0;

            // startSpeed sets the tween length for the build-time layout; Speed is restored at the
            // end, so later taps animate at the normal pace.
            AnimationDuration = startSpeed;//爆气初始化动画事件持续时间

            Toggle mainToggle = null;
            Toggle viceToggle = null;
            foreach (var key in tagCount.Keys)
            {
                var go = Instantiate(mainCell);

                if (go == null)
                    continue;

                go.transform.SetParent(transform);
                go.transform.Find("Text").GetComponent<Text>().text = key;

                go.transform.Find("TextShow").GetComponent<Text>().text = GameGlobal.GetLang(key);
                if (go.transform.Find("Text2") != null)
                    go.transform.Find("Text2").GetComponent<Text>().text = string.Empty;

                // Start position before the first layout pass: entry i sits at i * Spacing, so the
                // third entry sits at -104.
                go.transform.localPosition = new Vector3(0, i * Spacing);
                go.transform.localScale = Vector3.one;
                // The name is the 1-based position, and the handlers parse it back into Type1, so
                // it must stay numeric.
                go.name = (i + 1).ToString();
                go.SetActive(true);

                // The closure captures this iteration's go, so each listener passes its own entry.
                go.GetComponent<Toggle>().onValueChanged.AddListener((bool b) =>
                {
                    OnValueChangePaihang1(b, go);
                });
                // The toggle is only remembered here; it is switched on after the loop, once every
                // list exists.
                if (i + 1 == one)//Type1
                {
                    mainToggle = go.GetComponent<Toggle>();
                }
                mainTags.Add(go.transform);

                int j = 0;
                var arraySecond = new List<Transform>();
                if (tagCount[key] != null)
                {
                    foreach (var skey in tagCount[key])
                    {
                        var _go = Instantiate(viceCell);
                        if (_go == null)
                            continue;

                        _go.transform.Find("Text").GetComponent<Text>().text = skey;
                        _go.transform.Find("TextShow").GetComponent<Text>().text = GameGlobal.GetLang(skey);
                        // Every sub-entry starts at its parent's origin with alpha 0 and is laid
                        // out only when its entry is opened.
                        _go.transform.SetParent(go.transform.Find("ViceToggles").transform);
                        _go.transform.localPosition = Vector3.zero;
                        _go.transform.localScale = Vector3.one;
                        _go.name = (j + 1).ToString();
                        _go.SetActive(true);

                        _go.GetComponent<Toggle>().onValueChanged.AddListener((bool b) =>
                        {
                            OnValueChangePaihang2(b, _go);
                        });

                        CanvasGroup canvasGroup = _go.GetComponent<CanvasGroup>();
                        if (null != canvasGroup)
                        {
                            canvasGroup.alpha = 0;
                        }

                        // This runs for every main entry whose list is long enough, so the toggle
                        // kept is the one at position two in the last such list.
                        if (j + 1 == two)//Type2
                        {
                            viceToggle = _go.GetComponent<Toggle>();
                        }

                        // The ToggleGroup keeps at most one sub-entry of this list on at a time.
                        _go.GetComponent<Toggle>().group = go.transform.Find("ViceToggles").GetComponent<ToggleGroup>();
                        arraySecond.Add(_go.transform);
                        ++j;
                    }
                }
                else
                {
                    if (isHideArrow)
                    {
                        Transform arrow = go.transform.Find("Arrow");
                        arrow.gameObject.SetActive(false);
                    }
                }
                // Keyed by the same counter as the main position, so viceTags[i] belongs to
                // mainTags[i].
                viceTags[i] = arraySecond;
                ++i;
            }
            // isInited is set before the toggles below are switched on, so the Type2 setter does
            // its full work from here on.
            isInited = true;

            // On a fresh component Type1 is still 0 here, so the setter's range checks stop it
            // after it stores two.
            Type2 = two;
            if (mainToggle)
            {
                // Switching the remembered entry on runs OnValueChangePaihang1, which sets Type1,
                // Name1 and Type2 and lays the menu out.
                mainToggle.isOn = true;
            }
            if (viceToggle)
            {
                // This runs OnValueChangePaihang2, which moves Type2 to this sub-entry's position
                // if it differs.
                viceToggle.isOn = true;
            }
            PlayMainTagAnimation();

            AnimationDuration = Speed;
        }
        else
        {
            // The ranking arrows are collected again for this build.
            listArrow.Clear();

            int k = 0;
            // onedic maps main ids, and twodic maps sub ids across all lists, to their entries;
            // Dictionary.Add throws on a repeated id, so ids must be unique across the whole menu.
            onedic = new Dictionary<int, GameObject>();
            twodic = new Dictionary<int, GameObject>();
            foreach (var key in tagCount.Keys)
            {
                var go = Instantiate(mainCell);

                if (go == null)
                    continue;

                go.transform.SetParent(transform);
                // A key such as "A|7" shows "A" and gives the first entry the name "7|1"; a key
                // without "|" throws at the [1] index.
                go.transform.Find("Text").GetComponent<Text>().text = key.Split('|')[0];
                go.transform.localPosition = new Vector3(0, k * Spacing);
                go.transform.localScale = Vector3.one;
                go.name = key.Split('|')[1] + "|" + (k + 1);
                go.SetActive(true);
                // The id part must parse as an int, or int.Parse throws.
                onedic.Add(int.Parse(go.name.Split('|')[0]), go);


                go.GetComponent<Toggle>().onValueChanged.AddListener((bool b) =>
                {
                    OnValueChange1(b, go);
                });
                // The first entry is switched on right after its listener is attached, before it
                // joins mainTags or has a sub list, so the layout pass its handler starts covers
                // only the entries already added.
                if (k == 0)
                {
                    go.GetComponent<Toggle>().isOn = true;
                }
                mainTags.Add(go.transform);

                // Collected only when present; PlayMainTagAnimation and CloseMainTagAnimation
                // rotate these by main position.
                var arrow = go.transform.Find("Background/Checkmark/Image");
                if (arrow != null)
                {
                    listArrow.Add(arrow);
                }

                int j = 0;
                var arraySecond = new List<Transform>();
                // Every ranking key needs a non-null array, since it is enumerated here without a
                // check.
                foreach (var skey in tagCount[key])
                {
                    var _go = Instantiate(viceCell);
                    if (_go == null)
                        continue;

                    _go.transform.Find("Text").GetComponent<Text>().text = skey.Split('|')[0];
                    _go.transform.SetParent(go.transform.Find("ViceToggles").transform);
                    _go.transform.localPosition = Vector3.zero;
                    _go.transform.localScale = Vector3.one;
                    _go.name = skey.Split('|')[1] + "|" + (j + 1);
                    CanvasGroup canvasGroup = _go.GetComponent<CanvasGroup>();
                    if (null != canvasGroup)
                    {
                        canvasGroup.alpha = 0;
                    }

                    _go.SetActive(true);
                    twodic.Add(int.Parse(_go.name.Split('|')[0]), _go);
                    _go.GetComponent<Toggle>().onValueChanged.AddListener((bool b) =>
                    {
                        OnValueChange2(b, _go);
                    });
                    // The first sub-entry of every list is switched on; its handler at most stores
                    // Type2, since the setter does nothing more before isInited is set.
                    if (j == 0)
                    {
                        _go.GetComponent<Toggle>().isOn = true;
                    }
                    _go.GetComponent<Toggle>().group = go.transform.Find("ViceToggles").GetComponent<ToggleGroup>();
                    arraySecond.Add(_go.transform);
                    ++j;
                }
                viceTags[k] = arraySecond;
                ++k;
            }
            GameObject goone = null;
            // Both values are looked up as ids, and both must be present in the keys, since the
            // names of the found entries are parsed below.
            onedic.TryGetValue(one, out goone);
            GameObject gotwo = null;
            twodic.TryGetValue(two, out gotwo);

            isInited = true;

            // The positions come from the found names, so "7|3" gives 3; Type1 is set first
            // because the Type2 setter looks up the list at Type1.
            Type1 = int.Parse(goone.name.Split('|')[1]);
            Type2 = int.Parse(gotwo.name.Split('|')[1]);
            PlayMainTagAnimation();
        }
        // Every direct child, the two prototypes included, gets TextShow from its localized Text,
        // so each child needs both; in ranking mode this is where TextShow is first filled.
        for (int n = 0; n < this.transform.childCount; n++)
        {
            var item = this.transform.GetChild(n);
            item.Find("TextShow").GetComponent<Text>().text = GameGlobal.GetLang(item.Find("Text").GetComponent<Text>().text);

        }
        // Sub-entries live under ViceToggles, not directly under this object, so they get their
        // own pass.
        foreach (var item in viceTags)
        {
            foreach (var item1 in item.Value)
            {
                item1.Find("TextShow").GetComponent<Text>().text = GameGlobal.GetLang(item1.Find("Text").GetComponent<Text>().text);

            }
        }
    }

    //更新选中项
    public void SetValueWithData()
    {
        // Selects the entry whose label equals the Name of the table row for
        // TeamManager.TeamListMatchType: a main entry first, else a sub-entry together with its
        // main entry. The toggles' listeners then do the selecting.
        var nameFlag = false;
        var tableData = DataTableManager.Get<ConfigBuildTeamButtonData>().FindTeamButtonDataByTypeId(TeamManager.TeamListMatchType);
        // A match type with no table row selects nothing.
        if (tableData == null)
            return;
        for (int i = 0; i < mainTags.Count; i++)
        {
            var name = mainTags[i].Find("Text").GetComponent<Text>().text;
            if (name == tableData.Name)
            {
                mainTags[i].GetComponent<Toggle>().isOn = true;
                nameFlag = true;
                break;
            }
        }
        if (!nameFlag)
        {
            var subToggles = new List<Transform>();
            // The break leaves only the inner loop, so each list holding a matching label has its
            // main and sub toggle switched on in turn.
            foreach (var tag in viceTags)
            {
                if (tag.Value.Count > 0)
                {
                    for (var j = 0; j < tag.Value.Count; j++)
                    {
                        var name = tag.Value[j].Find("Text").GetComponent<Text>().text;
                        if (name == tableData.Name)
                        {
                            // The main entry is switched on first, so its handler sets Type1
                            // before the sub toggle's handler sets Type2 in that list.
                            mainTags[tag.Key].GetComponent<Toggle>().isOn = true;
                            subToggles = viceTags[tag.Key];
                            subToggles[j].GetComponent<Toggle>().isOn = true;
                            break;
                        }
                    }
                }
            }
        }
    }

    // 一级菜单变更
    public void OnValueChangePaihang1(bool b, GameObject toggle)
    {

        // Plain-mode handler for a main entry; the sound plays on every change, switching off
        // included. It has three cases: switched on as a new entry, switched on while it is
        // already Type1, and switched off.
        GlobalMethod.PlayUISound("ui_2", "ui");
        var icon = toggle.transform.Find("Arrow");

        if (b && Type1 != int.Parse(toggle.name))
        {
            // Type1 must be set before Type2, since the Type2 setter reads the list at Type1.
            Type1 = int.Parse(toggle.name);
            Name1 = toggle.transform.Find("Text").GetComponent<Text>().text;
            if (firstTouch != null)
            {
                firstTouch(true);
            }

            // For a label containing this text the last sub-entry is chosen, so an array of 4
            // gives Type2 = 4; any other label opens on the first.
            if (Name1.IndexOf("荒古禁地") > -1)
            {
                if (tagCount.ContainsKey(Name1) && tagCount[Name1] != null)
                {
                    Type2 = tagCount[Name1].Length;
                }
            }
            else
            {
                Type2 = 1;
            }
            PlayMainTagAnimation();

            if (icon)
            {
                icon.rotation = Quaternion.Euler(new Vector3(0, 0, -90));
            }

            isshow = true;
        }
        else if (b && Type1 == int.Parse(toggle.name))
        {
            // isshow decides whether switching the open entry on again collapses it or reopens it
            // as in the first case; it is flipped after either path.
            if (isshow)
            {
                CloseMainTagAnimation(toggle);
                CloseViceToggleAnimation(int.Parse(toggle.name));
                if (icon)
                {
                    icon.rotation = Quaternion.Euler(new Vector3(0, 0, 0));
                }
            }
            else
            {
                Type1 = int.Parse(toggle.name);
                Name1 = toggle.transform.Find("Text").GetComponent<Text>().text;
                if (firstTouch != null)
                {
                    firstTouch(true);
                }

                if (Name1.IndexOf("荒古禁地") > -1)
                {
                    if (tagCount.ContainsKey(Name1))
                    {
                        Type2 = tagCount[Name1].Length;
                    }
                }
                else
                {
                    Type2 = 1;
                }
                PlayMainTagAnimation();

                if (icon)
                {
                    icon.rotation = Quaternion.Euler(new Vector3(0, 0, -90));
                }
            }
            isshow = !isshow;
        }
        else
        {
            // Switching off collapses the layout and the sub list at this entry's position and
            // marks the list as closed.
            CloseMainTagAnimation(toggle);
            CloseViceToggleAnimation(int.Parse(toggle.name));
            if (icon)
            {
                icon.rotation = Quaternion.Euler(new Vector3(0, 0, 0));
            }

            isshow = false;
        }


        // IsSelect, if present, follows the toggle's state.
        if (toggle.transform.Find("IsSelect") is Transform trans)
        {
            if (trans)
            {
                trans.gameObject.SetActive(b);
            }
        }
    }

    /// <summary>
    /// index is a 1-based sub position in the open list; switching that toggle on lets its listener
    /// set Type2 and report it.
    /// </summary>
    public void setType2(int index)
    {
        if (viceTags.ContainsKey(Type1 - 1) && viceTags[Type1 - 1] != null)
        {
            if (viceTags[Type1 - 1].Count > index - 1)
            {
                var obj = viceTags[Type1 - 1][index - 1];
                obj.GetComponent<Toggle>().isOn = true;
            }
        }
    }

    private void OnValueChangePaihang2(bool b, GameObject toggle)
    {

        // Acts only when switched on to a different position; the Type2 setter then reads the
        // label, switches the toggle and reports, and Name2 is set to that same label again.
        if (b && Type2 != int.Parse(toggle.name))
        {
            Type2 = int.Parse(toggle.name);
            Name2 = toggle.transform.Find("Text").GetComponent<Text>().text;
        }

        if (toggle.transform.Find("IsSelect") is Transform trans)
        {
            if (trans)
            {
                trans.gameObject.SetActive(b);
            }
        }
    }

    /// <summary>
    /// Ranking handler for a main entry, whose name reads "id|position"; only the position part is
    /// compared with Type1.
    /// </summary>
    private void OnValueChange1(bool b, GameObject toggle)
    {
        if (b && Type1 != int.Parse(toggle.name.Split('|')[1]))
        {
            GlobalMethod.PlayUISound("ui_4", "ui");
            Type1 = int.Parse(toggle.name.Split('|')[1]);
            Name1 = toggle.transform.Find("Text").GetComponent<Text>().text;
            // Each newly opened main entry starts on its first sub-entry.
            Type2 = 1;
            if (null != paiHangBangView)
            {
                paiHangBangView.TopTglGroupPosRefurbish();
            }
            // The resize runs after Type1 changes, since it reads the sub count at that position,
            // and between the two view refreshes.
            ResetDoubleToggle();
            if (null != paiHangBangView)
            {
                paiHangBangView.LeftListScrollRefurbish();
            }
            PlayMainTagAnimation();
            isshow = true;
        }
        else if (b && Type1 == int.Parse(toggle.name.Split('|')[1]))
        {
            GlobalMethod.PlayUISound("ui_4", "ui");
            if (isshow)
            {
                CloseMainTagAnimation(toggle);
            }
            else
            {
                PlayMainTagAnimation();
            }
            isshow = !isshow;
        }
        else
        {
            // Switching off only hides this entry's sub list; the main layout is left to the entry
            // being switched on.
            CloseViceToggleAnimation(int.Parse(toggle.name.Split('|')[1]));
        }
    }

    private void OnValueChange2(bool b, GameObject toggle)
    {
        // Names without a "|" are ignored.
        var names = toggle.name.Split('|');
        if (names.Length >= 2)
        {
            if (b && Type2 != int.Parse(names[1]))
            {
                if (null != paiHangBangView)
                {
                    paiHangBangView.TopTglGroupPosRefurbish();
                }
                // The label is read before Type2 is set; the setter reads the same label again and
                // then reports through onValueChanged.
                Name2 = toggle.transform.Find("Text").GetComponent<Text>().text;
                Type2 = int.Parse(names[1]);
            }
        }
    }

    private void ResetDoubleToggle()
    {
        if (null != paiHangBangView)
        {
            // The height covers all main entries plus the open sub list: 5 main and 4 sub-entries
            // at -52 give 468. The open list is the tagCount entry at main position Type1, as the
            // entries were built, whatever id its key holds.
            paiHangBangView.DoubleToggle.sizeDelta = new Vector2(paiHangBangView.DoubleToggle.sizeDelta.x, -Spacing * (tagCount.Keys.Count + tagCount.Values.ElementAt(Type1 - 1).Length));
        }
    }

    // 一级菜单动画的播放
    private void PlayMainTagAnimation()
    {
        // Lays out the open state: the open entry's arrow turns to -90 while the others reset, and
        // each main entry tweens to its slot, with entries after the open one pushed down by its
        // sub count.
        for (int i = 0; i < mainTags.Count; i++)
        {
            if (Type1 == i + 1)
            {
                if (listArrow.Count > i)
                {
                    listArrow[i].localRotation = Quaternion.Euler(0, 0, -90);
                }
            }
            else
            {
                if (listArrow.Count > i)
                {
                    listArrow[i].localRotation = Quaternion.Euler(0, 0, 0);
                }
            }
            float posy = 0.0f;
            // i is 0-based and Type1 1-based, so this branch covers the open entry and those above
            // it.
            if (i < Type1)
            {
                posy = i * Spacing + Spacing * 0.5f;
            }
            else
            {
                // At Spacing -52, with Type1 = 2 and 3 sub-entries, positions 0 and 1 go to -26
                // and -78, and position 2 goes to -104 - 156 - 26 = -286.
                posy = i * Spacing + viceTags[Type1 - 1].Count * Spacing + Spacing * 0.5f;
            }
            CanvasGroup canvasGroup = mainTags[i].GetComponent<CanvasGroup>();
            if (null != canvasGroup)
            {
                canvasGroup.alpha = 1;
            }
            mainTags[i].GetComponent<RectTransform>().DOLocalMoveY(posy, AnimationDuration);
            // Called inside the loop, so the sub-entry tweens are started once per main entry.
            PlayViceToggleAnimation();
        }
    }

    private void CloseMainTagAnimation(GameObject go)
    {
        // Collapses every main entry back to i * Spacing + Spacing / 2, the slots used above the
        // open entry, and resets all arrows.
        for (int i = 0; i < mainTags.Count; i++)
        {
            if (listArrow.Count > i)
            {
                listArrow[i].localRotation = Quaternion.Euler(0, 0, 0);
            }
            mainTags[i].GetComponent<RectTransform>().DOLocalMoveY(i * Spacing + Spacing * 0.5f, AnimationDuration);
            string index = string.Empty;
            // Ranking names are "id|position" and the second part is taken; plain names are the
            // position itself.
            if (go.name.Contains('|'))
            {
                index = go.name.Split('|')[1];
            }
            else
            {
                index = go.name;
            }
            // This closing pass and the resetSize call run once per main entry.
            CloseViceToggleAnimation(int.Parse(index));
            if (resetSize != null)
            {
                resetSize(1);
            }
        }
    }

    /// <summary>
    /// Sub-entries of the open list move within their ViceToggles parent to (i + 1) * Spacing, that
    /// is -52, -104, -156, and become visible only when their tween completes.
    /// </summary>
    private void PlayViceToggleAnimation()
    {
        for (int i = 0; i < viceTags[Type1 - 1].Count; i++)
        {
            var item = viceTags[Type1 - 1][i];
            var tween = viceTags[Type1 - 1][i].GetComponent<RectTransform>().DOLocalMoveY((i + 1) * Spacing, AnimationDuration);
            CanvasGroup canvasGroup = item.GetComponent<CanvasGroup>();
            if (null != canvasGroup)
            {
                tween.OnComplete(() =>
                {
                    canvasGroup.alpha = 1;
                });
            }
        }
    }

    private void CloseViceToggleAnimation(int index)
    {
        // index is the 1-based main position of the list to close; it and Type1 must both fall
        // within viceTags, otherwise nothing happens.
        if (viceTags.Count <= index - 1 || viceTags.Count <= Type1 - 1)
            return;

        for (int i = 0; i < viceTags[index - 1].Count; i++)
        {
            var item = viceTags[index - 1][i];
            // Every sub-entry slides back to the first slot under its entry and fades out once it
            // arrives.
            var tween = viceTags[index - 1][i].GetComponent<RectTransform>().DOLocalMoveY(Spacing, AnimationDuration);
            CanvasGroup canvasGroup = item.GetComponent<CanvasGroup>();
            if (null != canvasGroup)
            {
                tween.OnComplete(() =>
                {
                    canvasGroup.alpha = 0;
                });
            }
        }
    }
    #endregion

    /// <summary>
    /// Null until SetTypeValue finds a main label, and again after Clear or clearMainItemObj.
    /// </summary>
    public Transform getMainItemObj()
    {
        return currentMainItem;
    }

    public void clearMainItemObj()
    {
        currentMainItem = null;
    }
}
