/*
 * A list cell that shows one life skill's prize item icon and reports clicks. init must run first,
 * since it caches the Icon and Select children the other methods use and localizes child texts.
 * RefeshData then stores the ID and loads the icon, and clickSmallCell passes that ID to
 * smallcellEvent.
 */
using UnityEngine;
using UnityEngine.UI;
using TeldeRia.Common.Data;
using TeldeRia.Common.Manager;

/// <summary>
/// 生活技能二级按钮脚本
/// </summary>
public class LifeSkillSmallCell : MonoBehaviour
{
    Image icon;
    Transform img_select;

    /// <summary>
    /// Stays -1 until RefeshData runs, so a click before then reports -1.
    /// </summary>
    int m_lifeSkillID = -1; //生活技能ID

    public delegate void SmallCell(int lifeSkillID);
    public SmallCell smallcellEvent;


    void Start()
    {
        
    }

    void Update()
    {

    }

    /// <summary>
    /// 初始化
    /// </summary>
    public void init()
    {
        icon = transform.Find("Icon").GetComponent<Image>();
        img_select = transform.Find("Select").transform;

        LanguagesManager.Instance.SetTextsInChildren(transform);
    }

    /// <summary>
    /// 设置数据
    /// </summary>
    public void RefeshData(int lifeSkillID)        
    {
        // The ID is stored before the lookups, so it is kept even when the skill or its goods row
        // is missing and the icon is left unchanged.
        m_lifeSkillID = lifeSkillID;
        LifeSkillsSmallCategory smallSkill = DataTableManager.Get<ConfigLifeSkill>().GetSkillsSmallCategory(lifeSkillID);

        if (smallSkill == null)
        {
            return;
        }

        GoodNode tempNode = DataTableManager.Get<ConfigGoods>().GetGoodsXmlNodeByID(smallSkill.PrizeItemId);
        if (tempNode == null)
        {
            return;
        }

        GlobalMethod.AsynLoadSprite(icon, "goods", tempNode.IconCode);
    }

    /// <summary>
    /// 显示选中图片
    /// </summary>
    public void SetSelectImg(bool state)
    {
        if (img_select != null)
        {
            img_select.gameObject.SetActive(state);
        }
    }

    /// <summary>
    /// 二级按钮点击回调
    /// </summary>
    public void clickSmallCell()
    {
        // With no subscriber the click does nothing, not even the sound.
        if (smallcellEvent != null)
        {
            GlobalMethod.PlayUISound("ui_4", "ui");
            smallcellEvent(m_lifeSkillID);
        }
    }

    /// <summary>
    /// 技能ID
    /// </summary>
    public int GetlifeSkillID()
    {
        return m_lifeSkillID;
    }

    /// <summary>
    /// 置灰
    /// </summary>
    bool isGray;
    public void SetIocnGray(bool state)
    {
        isGray = state;
        LifeSkillManager.SetImageGray(icon, state);
    }
}
