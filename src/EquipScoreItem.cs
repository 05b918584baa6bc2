/*
 * Animates one row of a score comparison: name, old score, new score and an up or down arrow.
 * Expected order: SetOrigin resets the row, SetContent fills it, PlayAnim slides and fades it in,
 * and PlayAnimSecond reveals the arrow and counts the new score up. SetOrigin kills running
 * tweens, so the row can be reused before an animation finishes. EquipScoreContext passes an open
 * type to the score UI.
 */
using DG.Tweening;
using System.Collections.Generic;
using UIFramework;
using UnityEngine;
using UnityEngine.UI;

public class EquipScoreItem : MonoBehaviour {
  CanvasGroup canvasG;
  Transform tr_body;
  Text txt_name;
  Text txt_oldScore;
  Transform tr_leftArrow;
  Text txt_newScore;
  GameObject obj_arrows;
  GameObject obj_upArrow;
  GameObject obj_downArrow;

  void Awake() {
    canvasG = GetComponent<CanvasGroup>();
    tr_body = transform.Find("tr_body");
    txt_name = tr_body.Find("ScoreName").GetComponent<Text>();
    txt_oldScore = tr_body.Find("OldScore").GetComponent<Text>();
    tr_leftArrow = tr_body.Find("LeftArrow");
    txt_newScore = tr_body.Find("NewScore").GetComponent<Text>();

    obj_arrows = tr_body.Find("obj_arrows").gameObject;
    obj_upArrow = tr_body.Find("obj_arrows/Up").gameObject;
    obj_downArrow = tr_body.Find("obj_arrows/Down").gameObject;

    LanguagesManager.Instance.SetTextsInChildren(transform);
  }

  /// <summary>
  /// Puts the body 100 units below rest and fully transparent, the start point that PlayAnim tweens
  /// from.
  /// </summary>
  public void SetOrigin(){
    tr_body.transform.localPosition = new Vector3(0f, -100f, 0f);
    tr_body.DOKill();
    canvasG.alpha = 0f;
    canvasG.DOKill();
    if (sqAnimSecond != null){
      sqAnimSecond.Kill();
    }
  }
  public void SetContent(string n,string os,string ns,bool bUp) {
    txt_name.text = n;
    txt_oldScore.text = os;
    txt_newScore.text = ns;
    obj_upArrow.SetActive(bUp);
    obj_downArrow.SetActive(!bUp);
    // Picks one text color for a rise and another for a fall.
    uint color = 0x1df260u;
    if (!bUp){
      color = 0xed4343u;
    }
    txt_newScore.color = GlobalMethod.HexToColorEx(color);
  }

  /// <summary>
  /// Shrinks the parts that PlayAnimSecond will pop in, so they stay hidden while the body slides
  /// up over 0.2 seconds.
  /// </summary>
  public void PlayAnim() {
    tr_leftArrow.localScale = Vector3.zero;
    txt_newScore.transform.localScale = Vector3.zero;
    obj_arrows.transform.localScale = Vector3.zero;
    tr_body.DOLocalMoveY(0f, 0.2f).SetEase( Ease.OutBack );
    canvasG.DOFade(1f, 0.2f);
  }
  

  /// <summary>
  /// Kept as a field so that SetOrigin can kill it.
  /// </summary>
  Sequence sqAnimSecond;
  public void PlayAnimSecond() {
    bool isHave = false;
    sqAnimSecond = DOTween.Sequence();
    Tweener arLeftW = tr_leftArrow.DOScale(Vector3.one, 0.2f);
    sqAnimSecond.Append(arLeftW);
    // Remembers the percent sign, which is stripped before parsing and added back on every tween
    // step. For example, "85%" counts from 0% to 85%.
    isHave = txt_newScore.text.Contains("%");
    if (txt_newScore.text.Contains("%")) {
      txt_newScore.text = txt_newScore.text.Remove(txt_newScore.text.Length - 1, 1);
    }
    // Throws if the text is not an integer once the percent sign is removed.
    int ns = int.Parse(txt_newScore.text);
    txt_newScore.text = "0";
    Tweener txtwWShow = txt_newScore.transform.DOScale(Vector3.one, 0.1f);
    sqAnimSecond.Append(txtwWShow);
    Tweener txtTweenr = DOTween.To(()=> { return int.Parse(txt_newScore.text); }, (n) => {
      if (!isHave) {
        txt_newScore.text = n.ToString();
      }
      else {
        txt_newScore.text = string.Format("{0}%", n);
      } 
    }, ns, 0.5f);
    sqAnimSecond.Append(txtTweenr);

    // The 0.8 second delay inside the sequence holds the arrows back until after the count-up
    // ends; the whole sequence runs about 1.7 seconds.
    Tweener arrowScale = obj_arrows.transform.DOScale(Vector3.one, 0.1f).SetDelay(0.8f);
    sqAnimSecond.Append(arrowScale);
  }
}


public class EquipScoreContext : BaseContext {
  public EquipScoreContext(object openType) : base(UIType.EquipScoreUI) {
    // The open type is stored on the view type's Data for the score UI to read.
    ViewType.Data = openType;
  }
}
