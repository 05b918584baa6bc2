using TeldeRia.Client.Skill;
using TeldeRia.Common.Data;
using TeldeRia.Common.Manager;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One row of a buff icon box's tips list: the buff's icon, name, description and the seconds it
/// had left when the list was opened.
/// </summary>
public class BufferTipsItem : MonoBehaviour
{
    [HideInInspector]
    public Buff buff;

    private Image icon;
    private Text txtName, txtTips, txtTime;

    void Awake()
    {
        icon = transform.Find("Image").GetComponent<Image>();
        txtName = transform.Find("txt_name").GetComponent<Text>();
        txtTips = transform.Find("txt_tips").GetComponent<Text>();
        txtTime = transform.Find("txt_time").GetComponent<Text>();
    }

    /// <summary>Shows buff buffID; lefttime is whole seconds left, 0 or less for a buff without end.</summary>
    public void SetBuffCD(int buffID, int lefttime)
    {
        NodeBuff node = DataTableManager.Get<ConfigBuff>().GetNodeByID(buffID);
        if (node == null)
        {
            gameObject.SetActive(false);
            return;
        }
        MeltaZoLoadAysnMgr.Instance.OnLoadSprite(icon, "goods", node.IconName.ToString(), false, false);
        txtName.text = GameGlobal.GetLang(node.buffName);
        txtTips.text = GameGlobal.GetLang(node.tips);
        txtTime.text = node.duration == -1 || lefttime <= 0 ? string.Empty : string.Format(GameGlobal.GetLang("剩余{0}秒"), lefttime);
    }
}
