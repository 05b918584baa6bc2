using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One row of the exam ranking list.
/// </summary>
public class AnswerRankItem : MonoBehaviour
{
    /// <summary>
    /// 排名
    /// </summary>
    public Text RankLable;
    /// <summary>
    /// 昵称
    /// </summary>
    public Text NickNameLable;
    /// <summary>
    /// 分数
    /// </summary>
    public Text ScoreLable;

    void Awake()
    {
        // Localizes the fixed texts under this row once, when it is created.
        LanguagesManager.Instance.SetTextsInChildren(this.transform);
    }

    /// <summary>
    /// 设置本条目排名信息
    /// </summary>
    /// <param name="rank">排名</param>
    /// <param name="nickName">昵称</param>
    /// <param name="score">分数</param>
    public void SetExamRankItem(int rank, string nickName, int score)
    {
        // Appending string.Empty turns the number into display text.
        RankLable.text = rank + string.Empty;
        NickNameLable.text = nickName;
        ScoreLable.text = score + string.Empty;
    }
}
