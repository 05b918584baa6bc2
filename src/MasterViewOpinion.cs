/*
 * Asks the player to rate their master with three answers, sending Request_MasterEvaluate with
 * rating 1, 2 or 3 and then popping the view. masterID is set in OnEnter and read when a button is
 * clicked, so ratings go to the id from the latest OnEnter.
 */
using TeldeRia.Common.Data;
using UnityEngine.UI;

public class MasterViewOpinion : UIFramework.BaseView
{
    private int masterID;

    private void Awake()
    {
        // Closing is not a skip: it sends rating 1, the same as the first answer.
        base.transform.Find("Btn_Close").GetComponent<Button>().onClick.AddListener(delegate ()
        {
            GameNetworkManager.Request_MasterEvaluate(masterID, 1);
            UISystem.Pop(UIFramework.UIType.MasterViewOpinion);
        });

        base.transform.Find("Title (1)").GetComponent<Text>().text  = GameGlobal.GetLang("师傅评价");
        base.transform.Find("Title (2)").GetComponent<Text>().text  = GameGlobal.GetLang("您觉得当前阶段师傅对您的帮助是否有效?");

        base.transform.Find("Btns/Button (1)/Text").GetComponent<Text>().text  = GameGlobal.GetLang("是的, 师傅尽力了");
        base.transform.Find("Btns/Button (1)").GetComponent<Button>().onClick.AddListener(delegate ()
        {
            GameNetworkManager.Request_MasterEvaluate(masterID, 1);
            UISystem.Pop(UIFramework.UIType.MasterViewOpinion);
        });

        base.transform.Find("Btns/Button (2)/Text").GetComponent<Text>().text  = GameGlobal.GetLang("师傅对我有帮助, 只是一般");
        base.transform.Find("Btns/Button (2)").GetComponent<Button>().onClick.AddListener(delegate ()
        {
            GameNetworkManager.Request_MasterEvaluate(masterID, 2);
            UISystem.Pop(UIFramework.UIType.MasterViewOpinion);
        });

        base.transform.Find("Btns/Button (3)/Text").GetComponent<Text>().text  = GameGlobal.GetLang("师傅对我没有帮助");
        base.transform.Find("Btns/Button (3)").GetComponent<Button>().onClick.AddListener(delegate ()
        {
            GameNetworkManager.Request_MasterEvaluate(masterID, 3);
            UISystem.Pop(UIFramework.UIType.MasterViewOpinion);
        });
    }

    public override void OnEnter( UIFramework.BaseContext context)
    {
        // A null or non-int UItype.Data throws here, leaving masterID at its previous value, 0 if
        // never set.
        masterID =(int) this.UItype.Data;
    }
}
