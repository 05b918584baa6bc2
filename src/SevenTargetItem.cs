using TeldeRia.Common.Data;
using UnityEngine.UI;

/// <summary>
/// 七日目标item
/// </summary>
public class SevenTargetItem : NKMonoBehaviour
{
    /// <summary>
    /// 货币图片对象
    /// </summary>
    private Image GoodIcon;
    /// <summary>
    /// 驻扎金(任务名称)
    /// </summary>
    private Text TaskName;
    /// <summary>
    /// 货币图片
    /// </summary>
    private Image Money;
    /// <summary>
    /// 驻扎金数量
    /// </summary>
    private Text Price;
    /// <summary>
    /// 达成目标进度
    /// </summary>
    private Text progress;
    /// <summary>
    /// 领取
    /// </summary>
    private Button btn_get;
    /// <summary>
    /// 按钮上文字
    /// </summary>
    private Text btn_title;
    /// <summary>
    /// Each child is looked up by name, so renaming one in the prefab makes Find return null and
    /// the following GetComponent call throw.
    /// </summary>
    private void Awake()
    {
        GoodIcon = transform.Find("GoodIcon").GetComponent<Image>();
        TaskName = transform.Find("TaskName").GetComponent<Text>();
        Money = transform.Find("Money").GetComponent<Image>();
        Price = transform.Find("Price").GetComponent<Text>();
        progress = transform.Find("btn_get").GetComponent<Text>();
        btn_get = transform.Find("btn_get").GetComponent<Button>();
        btn_title = transform.Find("btn_title").GetComponent<Text>();
        // Runs after all references are cached, so the localized texts are applied to the children
        // found above.
        LanguagesManager.Instance.SetTextsInChildren(transform);
    }
}
