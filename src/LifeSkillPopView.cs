/*
 * Shows the quantity dialog for one life skill and starts it. OnEnter reads the skill ID from
 * LifeSkillPopData, looks up its small and big category in the config table, picks one of two
 * input layouts and resets the quantity to 1. RefreshData then clamps the quantity, sets the plus
 * and minus buttons, and updates the activity cost and material text. The plus and minus buttons
 * and the number keyboard all write costCount and call RefreshData again, as does the
 * LifeSkillPopContextRefreshData event. Confirming checks activity points, then either hands
 * gather or fishing straight to LifeSkillManager or opens LifeSkillSmallPopView for medicine or
 * cooking.
 */
using DG.Tweening;
using UIFramework;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using TeldeRia.Common.Data;
using TeldeRia.Common.Manager;

/// <summary>
/// 生活技能界面上的添加对话框
/// </summary>
public class LifeSkillPopView : BaseView
{
    Button btn_confirm; //确定按钮   
    Button btn_close; //关闭按钮  

    Text text_title;
    Text Xn; //数量文本

    Transform input1;
    Transform input2;

    Button btn_add;
    Button btn_Reduce;

    Transform inputBtn;
    Text inputtext;

    Text content_title;

    Text text_have; //拥有
    Text text_consume; //消耗
 
    Sprite sprite_add1; //采药背包已满
    Sprite sprite_add2; //钓鱼背包已满
    Sprite sprite_add3; //活跃度达到上限

    Sprite sprite_add4; //背包已满

    Image Icon1;
    Image Icon2;
    Image Icon3;
    Text Icon3text;
    Button btn_get;
    ClickGoodsIocn clickTips;
    Slider bar;
    /// <summary>
    /// Quantity the player chose. GetMaxNum keeps it between 1 and the maximum, and it is
    /// multiplied into the activity cost, the material need and the request data.
    /// </summary>
    int costCount = 1;

    /// <summary>
    /// Created on the first InputBtn call and reused afterward.
    /// </summary>
    private NumberKeyboardUI _keyBoard;

    private Sequence mySequence;

    /// <summary>
    /// 找到我们需要的ui控件
    /// </summary>
    private void Awake()
    {
        // Every control is found by a fixed child path; if a child is renamed, Find returns null
        // and the GetComponent call throws a NullReferenceException.
        btn_confirm = transform.Find("UINode/BtnOK").GetComponent<Button>();
        btn_close = transform.Find("UINode/Btn_Close").GetComponent<Button>();

        text_title = transform.Find("UINode/Title").GetComponent<Text>();

        input1 = transform.Find("UINode/Content/input1").transform;
        input2 = transform.Find("UINode/Content/input2").transform;

        Icon1 = input1.Find("Icon/Sprite").GetComponent<Image>();
        Icon2 = input2.Find("Icon/Sprite").GetComponent<Image>();
        Icon3 = input2.Find("Icon (1)/Sprite").GetComponent<Image>();

        clickTips = Icon3.GetComponent<ClickGoodsIocn>();

        Icon3text = input2.Find("Icon (1)/num").GetComponent<Text>();
        btn_get = input2.Find("Icon (1)/BtnGet").GetComponent<Button>();
        btn_get.onClick.AddListener(Btn_Get);

        btn_add = transform.Find("UINode/Content/ButtonAdd").GetComponent<Button>();
        btn_Reduce = transform.Find("UINode/Content/ButtonReduce").GetComponent<Button>();

        inputBtn = transform.Find("UINode/Content/inputBtn").transform;

        inputtext = inputBtn.Find("Text").GetComponent<Text>();
        EventTriggerListener.Get(inputBtn.gameObject).onClick += InputBtn;

        content_title = transform.Find("UINode/Content/title").GetComponent<Text>();
        Xn = transform.Find("UINode/Content/XXX").GetComponent<Text>();

        text_have = transform.Find("UINode/Coin (2)/have").GetComponent<Text>();
        text_consume = transform.Find("UINode/Coin (1)/Consume").GetComponent<Text>();

        bar = transform.Find("UINode/Content/input2/Bar").GetComponent<Slider>();
        
        btn_confirm.onClick.AddListener(StartSkillID); // 添加监听
        btn_close.onClick.AddListener(CloseView);

        btn_add.onClick.AddListener(Btn_ADD);  
        btn_Reduce.onClick.AddListener(Btn_Reduce);

        // The close sound plays on pointer down, separately from the onClick listener that closes
        // the view.
        EventTriggerListener.Get(btn_close.gameObject).onDown = obj =>
        {
            GlobalMethod.PlayUISound("ui_8", "ui");
        };
        // Lets other code run RefreshData by raising LifeSkillPopContextRefreshData.
        MonoEventManager.Subscribe(gameObject, "LifeSkillPopContextRefreshData", "UI", RefreshData);
    }


    protected override void OnDestroy()
    {
        base.OnDestroy();
        // Removes the button listeners added in Awake.
        btn_confirm.onClick.RemoveListener(StartSkillID);
        btn_close.onClick.RemoveListener(CloseView);
        btn_add.onClick.RemoveListener(Btn_ADD);
        btn_Reduce.onClick.RemoveListener(Btn_Reduce);
        btn_get.onClick.RemoveListener(Btn_Get);
        EventTriggerListener.Get(inputBtn.gameObject).onClick -= InputBtn;
    }

    /// <summary>
    /// 点击获取
    /// </summary>
    private void Btn_Get()
    {
        // getGoodsID stays 0 unless OnEnter found a prize probability item for a skill in big
        // category 3 or 4, so in every other case the button does nothing.
        if (getGoodsID <= 0)
        {
            return;
        }
        GlobalMethod.PlayUISound("ui_6", "ui");
        UISystem.Push(new GonglueGuideUIViewContent(getGoodsID));
    }

    //关闭界面
    private void CloseView()
    {
        UISystem.Pop(UIType.LifeSkillPopView);
    }

    /// <summary>
    /// 消耗物品
    /// </summary>
    private void StartSkillID()
    {
        GlobalMethod.PlayUISound("ui_5", "ui");
        // The config rows are looked up again on each press rather than cached.
        LifeSkillsSmallCategory smallSkill = DataTableManager.Get<ConfigLifeSkill>().GetSkillsSmallCategory(currentLifeSkillID);
        if (smallSkill == null)
        {
            return;
        }
        LifeSkillsCategory bigSkill = DataTableManager.Get<ConfigLifeSkill>().GetSkillsCategory(smallSkill.SubLifeSkillId);
        if (bigSkill == null)
        {
            return;
        }

        // The big category ID is cast straight to LifeSkillCategory, so the switch below depends
        // on those IDs matching the enum values; an ID that matches no case falls through and
        // nothing starts.
        LifeSkillCategory type = (LifeSkillCategory)bigSkill.ID;
 
        //请求状态
        if(!LifeSkillManager.CheckState())
        {
            return;
        }
        //活跃度判断
        if (LifeSkillManager.GetHuoyuLi() < smallSkill.CostActivePoint * costCount)
        {
            // Reached when points are below CostActivePoint times costCount, e.g. 5 × 3 = 15
            // needed.
            HintMsgView.Hint(GameGlobal.GetLang("活跃度不足"));
            return;
        }

        LifeSKData curLifeSkillData;
        switch (type)
        { 
            // Gather and fishing need no further checks here and go to LifeSkillManager with the
            // chosen count.
            case LifeSkillCategory.Gather:
            case LifeSkillCategory.Fishing:
                //采集或钓鱼 直接赋值service
                curLifeSkillData = new LifeSKData();
                curLifeSkillData.lifeSkillID = currentLifeSkillID;
                curLifeSkillData.category = type;
                curLifeSkillData.costCount = costCount;
                LifeSkillManager.StartFishingOrGather(curLifeSkillData);
                break;
            case LifeSkillCategory.Medicine:
            case LifeSkillCategory.Cooking:
                // Medicine and cooking are refused while the player follows a team leader, then
                // must pass the usable-skill check and the material check.
                if (TeamManager.IsFollowLeader())
                {
                    HintMsgView.Hint(GameGlobal.GetLang("请先取消跟随"));
                    return;
                }
                //是否可使用开启生活技能    
                if (!LifeSkillManager.IsCanUseLifeSkill(currentLifeSkillID))
                {
                    return;
                }
                //原材料是否足够
                bool isCanmake = LifeSkillManager.isFull(smallSkill.UseConsumGoodsID);
                if(!isCanmake)
                {
                    HintMsgView.Hint(GameGlobal.GetLang("原材料不足"));
                    return;
                }
                // curState must be set before the progress view opens, because
                // LifeSkillSmallPopView.OnComplete only keeps looping while curState is Cooking or
                // Medicine.
                LifeSkillManager.curState = type;
                //制药或者炼金
                curLifeSkillData = new LifeSKData();
                curLifeSkillData.lifeSkillID = currentLifeSkillID;
                curLifeSkillData.category = type;
                curLifeSkillData.costCount = costCount;
                // The timed loop and the Request_LifeSkillUse calls happen in
                // LifeSkillSmallPopView, which this context opens.
                UISystem.Push(new LifeSkillSmallPopContext(curLifeSkillData));
                break;
        }
    }

    private void OnComplete()
    {
        if (mySequence != null)
        {
            mySequence.Kill(false);
        }

        bar.gameObject.SetActive(false);
        bar.value = 0f;

        //发送请求
        LifeSKData curLifeSkillData = new LifeSKData();
        curLifeSkillData.lifeSkillID = currentLifeSkillID;
        curLifeSkillData.costCount = costCount;
        LifeSkillManager.Request_LifeSkillUse(curLifeSkillData);
    }

    private void SetBarValue(float v)
    {
        bar.value = v;
    }

    /// <summary>
    /// 数量加1
    /// </summary>
    void Btn_ADD()
    {
        // UpdateBtns writes costCount into inputtext, so the text holds the current quantity;
        // empty text skips the change.
        if(string.IsNullOrEmpty(inputtext.text))
        {
            return;
        }
        GlobalMethod.PlayUISound("ui_5", "ui");
        costCount = int.Parse(inputtext.text);
        // Going past the maximum is undone by GetMaxNum during RefreshData: with max 5 and text
        // "5", costCount becomes 6 and is clamped back to 5.
        costCount++;
        RefreshData();
    }

    /// <summary>
    /// 数量减1
    /// </summary>
    void Btn_Reduce()
    {
        if (string.IsNullOrEmpty(inputtext.text))
        {
            return;
        }
        GlobalMethod.PlayUISound("ui_5", "ui");
        costCount = int.Parse(inputtext.text);
        // Dropping below 1 is raised back to 1 by GetMaxNum during RefreshData.
        costCount--;
        RefreshData();
    }

    /// <summary>
    /// 打开输入面板
    /// </summary>
    /// <param name="obj"></param>
    private void InputBtn(GameObject obj)
    {
        GlobalMethod.PlayUISound("ui_5", "ui");
        if (_keyBoard == null)
        {
            _keyBoard = UIUtility.AddNumberKeyboard(this.transform.Find("UINode/Content/Num_keyCode"));
        }

        // Called before opening so costCount is clamped first, and the keyboard limits input to 1
        // through this maximum.
        int maxNum = GetMaxNum();

        // The chosen number comes back through NumValue.
        _keyBoard.OpenKeyboardUI(1, maxNum, (i) =>
        {
            NumValue(i);
        }, inputtext);
    }

    /// <summary>
    /// 键盘输入值
    /// </summary>
    void NumValue(int value)
    {
        // No clamping here; RefreshData calls UpdateBtns, which calls GetMaxNum to enforce the
        // range.
        costCount = value;
        RefreshData();
    }

    /// <summary>
    /// 获取最大数量
    /// </summary>
    /// <returns></returns>
    int GetMaxNum()
    {
        // Clamps costCount as a side effect and returns the unclamped maximum. The upper bound is
        // applied first, so when max is 0, costCount is set to 0 and then raised to 1, which
        // leaves it above max.
        int max = LifeSkillManager.GetMaxCostNumber(currentLifeSkillID);

        if (costCount > max)
        {
            costCount = max;
        }
        if (costCount <= 0)
        {
            costCount = 1;
        }

        return max;
    }

    //生活技能id
    int currentLifeSkillID;
    //界面显示采集按钮置灰
    bool isbtngray;

    //获取物品id
    int getGoodsID = 0;

    /// <summary>
    /// 刷新UI
    /// </summary>
    /// <param name="context"></param>
    public override void OnEnter(BaseContext context)
    {
        base.OnEnter(context);

        // Returns without touching the view when the context data is not LifeSkillPopData.
        LifeSkillPopData content = context.ViewType.Data as LifeSkillPopData;
        if (content == null)
        {
            return;
        }

        //技能Id
        currentLifeSkillID = content.lifeSkillID;
        isbtngray = content.btnGray;
        // A skill ID of 0 closes the dialog at once.
        if (currentLifeSkillID == 0)
        {
            CloseView();
            return;
        }

        // Reset on each entry so Btn_Get cannot reuse an item from an earlier skill.
        getGoodsID = 0;

        LifeSkillsSmallCategory smallSkill = DataTableManager.Get<ConfigLifeSkill>().GetSkillsSmallCategory(currentLifeSkillID);
        if (smallSkill == null)
        {
            return;
        }

        LifeSkillsCategory bigSkill = DataTableManager.Get<ConfigLifeSkill>().GetSkillsCategory(smallSkill.SubLifeSkillId);
        if (bigSkill == null)
        {
            return;
        }

        // The prize icon loads only when the goods table has a node for PrizeItemId.
        GoodNode tempNode = DataTableManager.Get<ConfigGoods>().GetGoodsXmlNodeByID(smallSkill.PrizeItemId);

        // Big category 1 or 2 uses the single-icon layout with a prompt title; 3 or 4 uses the
        // layout with the material icon and get button. Any other ID leaves both panels as they
        // were.
        if (bigSkill.ID == 1 || bigSkill.ID == 2)
        {
            if (tempNode != null)
            {
                GlobalMethod.AsynLoadSprite(Icon1, "goods", tempNode.IconCode);
            }
            content_title.text = string.Format(GameGlobal.GetLang("请输入{0}数量"), GameGlobal.GetLang(bigSkill.LifeSkillName)); //"请输入采药数量："
            content_title.gameObject.SetActive(true);
            input1.gameObject.SetActive(true);
            input2.gameObject.SetActive(false);
        }
        else if (bigSkill.ID == 4 || bigSkill.ID == 3)
        {
            if (tempNode != null)
            {
                GlobalMethod.AsynLoadSprite(Icon2, "goods", tempNode.IconCode);
            }
            // Only the first item ID in the returned list feeds Icon3 and the get button.
            var prizeItemId = LifeSkillManager.GetPrizeProbItemID(smallSkill.UseConsumGoodsID);
            if (prizeItemId.Count > 0)
            {
                GoodNode tempNode1 = DataTableManager.Get<ConfigGoods>().GetGoodsXmlNodeByID(prizeItemId[0]);
                if (tempNode1 != null)
                {
                    getGoodsID = tempNode1.ID;
                    GlobalMethod.AsynLoadSprite(Icon3, "goods", tempNode1.IconCode);
                }
            }
            content_title.gameObject.SetActive(false);
            input1.gameObject.SetActive(false);
            input2.gameObject.SetActive(true);
        }
        // The confirm label and the dialog title both show the big category's localized name.
        btn_confirm.transform.Find("Text").GetComponent<Text>().text = GameGlobal.GetLang(bigSkill.LifeSkillName);
        text_title.text = GameGlobal.GetLang(bigSkill.LifeSkillName);

        text_have.text = LifeSkillManager.GetHuoyuLi().ToString();
        // isbtngray turns off both the button and its ButtonScale, so it neither clicks nor
        // animates.
        if (isbtngray)
        {
            btn_confirm.interactable = false;
            btn_confirm.GetComponent<ButtonScale>().enabled = false;
        }
        else
        {
            btn_confirm.interactable = true;
            btn_confirm.GetComponent<ButtonScale>().enabled = true;
        }
        // Each entry starts at quantity 1 before the first refresh clamps it.
        costCount = 1;
        RefreshData();
    }

    //刷新
    void RefreshData()
    {
        LifeSkillsSmallCategory smallSkill = DataTableManager.Get<ConfigLifeSkill>().GetSkillsSmallCategory(currentLifeSkillID);
        if (smallSkill == null)
        {
            return;
        }
        //按钮状态
        UpdateBtns();
        //消耗品
        RefreshText(smallSkill.UseConsumGoodsID);

        // Xn shows a multiplier only when smallSkill.Num is above 1, e.g. Num 3 shows "X3"; a Num
        // of 1 or less clears it.
        if (smallSkill.Num > 1)
        {
            Xn.text = string.Format("X{0}", smallSkill.Num);
        }
        else
        {
            Xn.text =string.Empty;
        }
        text_have.text = LifeSkillManager.GetHuoyuLi().ToString();
    }

    //消耗文本
    void RefreshText(string UseConsumGoods)
    {
        var goods = LifeSkillManager.GetUseConsumGoodsID(UseConsumGoods);
        if (goods == null || goods.Count <= 0)
        {
            // Without material data the text shows a red 0/0.
            Icon3text.text = "<color=#ed4343>0</color>/<color=#ed4343>0</color>";
        }
        else
        {
            // The loop breaks after one pass, so only the first entry the dictionary enumerates is
            // shown.
            foreach (int key in goods.Keys)
            {
                //拥有物品数量
                int count = LifeSkillManager.GetGoodsCount(key);

                // With none owned, the get button is shown; otherwise the tooltip is pointed at
                // this item and the get button is hidden.
                if (count <= 0)
                {
                    btn_get.gameObject.SetActive(true);
                }
                else
                {
                    clickTips.GoodsID = key;
                    btn_get.gameObject.SetActive(false);
                }
                // Needed amount is the per-use quantity times costCount: 2 per use, costCount 3
                // and 5 owned gives red "5/6"; 6 owned gives green "6/6".
                if (goods[key]*costCount > count)
                {
                    Icon3text.text = string.Format("<color=#ed4343>{0}</color>/{1}", count, goods[key] * costCount);
                }
                else
                {
                    Icon3text.text = string.Format("<color=#1df26d>{0}</color>/{1}", count, goods[key] * costCount);
                }
                break;
            }
        }
    }

    /// <summary>
    /// 改变ui按钮状态
    /// </summary>
    public void UpdateBtns()
    {
        LifeSkillsSmallCategory smallSkill = DataTableManager.Get<ConfigLifeSkill>().GetSkillsSmallCategory(currentLifeSkillID);
        if (smallSkill == null)
        {
            return;
        }

        // GetMaxNum runs first so costCount is already clamped when the button states and texts
        // are set.
        int maxNum = GetMaxNum();
        //可制作数量是1 减号置灰
        if (costCount <= 1)
        {
            SetBtn_Reduce(false);
        }
        else 
        {
            SetBtn_Reduce(true);
        }
        // Plus stays enabled only below the maximum; with max 5 and costCount 5 it is disabled.
        if (costCount < maxNum)
        {
            SetBtn_Add(true);
        }
        else 
        {
            SetBtn_Add(false);
        }
        inputtext.text = costCount.ToString();
        // The shown cost matches the check in StartSkillID: CostActivePoint times costCount.
        text_consume.text = (smallSkill.CostActivePoint * costCount).ToString();
    }

    private void SetBtn_Add(bool state)
    {
        btn_add.interactable = state;
    }
    private void SetBtn_Reduce(bool state)
    {
        btn_Reduce.interactable = state;
    }
}
