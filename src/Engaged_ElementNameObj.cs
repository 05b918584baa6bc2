/*
 * Component on each friend-list row. setData shows the friend's name, and Start localizes the
 * row's child texts. EngagedView reads nameTxt back when the row is clicked.
 */
using UnityEngine;
using UnityEngine.UI;
using TeldeRia.Common.Data;

public class Engaged_ElementNameObj : MonoBehaviour {
  public Text nameTxt;      //名称文字
  public GameObject selectObj;//选择状态图片
  [HideInInspector]
  public string engagedName  = string.Empty;//名字
  /// <summary>
  /// 初始化
  /// </summary>
  void Start() {
    LanguagesManager.Instance.SetTextsInChildren(transform);
  }
  public void setData(FriendData data) {
    // EngagedView copies this displayed text into its name field, so what is shown here is also
    // the name the search is run on.
    nameTxt.text = data.OtherRoleName;
  }
}
