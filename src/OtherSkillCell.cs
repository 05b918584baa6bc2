/*
 * Fills one skill row for another role's skill list from a SkillView.RightData entry. Init must
 * run before RefreshData or ShowLimit, because it caches the Text and Image children under "Root"
 * that they write to. An inactive skill gets its icon drawn with a gray material.
 */
using TeldeRia.Common.Data;
using TeldeRia.Common.Manager;
using UnityEngine;
using UnityEngine.UI;

public class OtherSkillCell : MonoBehaviour
{
    Text m_skillName, m_skillDec, m_skillLimit;
    Image m_skillIocn;

    void Start()
    {
    }

    void Update()
    {
    }

    public void Init()
    {
        Transform root = this.transform.Find("Root");
        m_skillName = root.Find("txt_skill_title").GetComponent<Text>();
        m_skillDec = root.Find("txt_skill_desc").GetComponent<Text>();
        m_skillLimit = root.Find("txt_open_tips").GetComponent<Text>();
        m_skillIocn = root.Find("img_icon").GetComponent<Image>();
    }

    /// <summary>
    /// Copies name, description and unlock text, loads the icon sprite from the data's pack, then
    /// grays the icon when isactive is false.
    /// </summary>
    public void RefreshData(SkillView.RightData cellData)
    {
        m_skillName.text = cellData.name;
        m_skillDec.text = cellData.dec;
        m_skillLimit.text = cellData.limit;
        m_skillIocn.LoadSprite(cellData.pack, cellData.Iocn, true, null, false);
        SetImageGray(m_skillIocn, !cellData.isactive);
    }

    public void ShowLimit(bool state)
    {
        m_skillLimit.gameObject.SetActive(state);
    }

    /// <summary>
    /// 技能图标变灰;
    /// </summary>
    /// <param name="isSetGray"></param>
    void SetImageGray(Image img, bool isSetGray = true)
    {
        if (isSetGray)
        {
            Material mat = new Material(Shader.Find("SelneVo/UI/Default-Gray"));
            mat.mainTexture = img.mainTexture;
            img.material = mat;
        }
        else
        {
            img.material = null;
        }
    }
}
