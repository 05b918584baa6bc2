/*
 * Real-name registration panel: shows the rewards configured on mail node 10000001 and submits the
 * entered name and ID number for verification. Awake caches the inputs and the award row template,
 * and Start wires the send button and builds the reward list.
 */
using UnityEngine;
using UnityEngine.UI;
using TeldeRia.Common.Manager;
using TeldeRia.Common.Data;

public class RealNameRegister:MonoBehaviour
{
    private Button btn_Send;
    private InputField _txtInputRealName;
    private InputField _txtInputRealID;
    private Transform _rootAward;
    private GameObject _PackItem;

    void Awake() {
        btn_Send = transform.Find("ButtonSend").GetComponent<Button>(); 
        _rootAward = transform.Find("AwardRoot");
        _txtInputRealName = transform.Find("InputFieldRealName").GetComponent<InputField>();
        _txtInputRealID = transform.Find("InputFieldRealID").GetComponent<InputField>();
        _PackItem = transform.Find("PackItem").gameObject;
        LanguagesManager.Instance.SetTextsInChildren(this.transform);
    }
    void Start() {
        btn_Send.onClick.AddListener(OnClickBtnSend);
        SetUpdaAward();
    }

    void SetUpdaAward() {
        // The reward list comes from a fixed mail config node; with no rewards, no cells are
        // added.
        NodeMailData mailConfig= DataTableManager.Get<ConfigMailData>().GetNode(10000001);  
        var totalAward = mailConfig.Rewards;
        if (totalAward == null)
        {
           return;
        }
        foreach (var NodeGoods in totalAward)
        {
            // One cell per reward, cloned from the PackItem template under AwardRoot.
            GameObject mailAwardItem = UIUtility.AddCell(_PackItem, _rootAward);
            GoodNode goodsData = DataTableManager.Get<ConfigGoods>().GetGoodsXmlNodeByID(NodeGoods.ID);
            GoodsData dummyGoodsData = GameGlobal.GetDummyGoodsData(NodeGoods.ID);
            // The label reads the localized title, then "x", then the count, e.g. "Title x3".
            mailAwardItem.transform.Find("Name").GetComponent<Text>().text = string.Format("{0}x{1}", GameGlobal.GetLang(goodsData.Title), NodeGoods.Count);
            GlobalMethod.GetQualityLine(goodsData.QualityID, mailAwardItem.transform.Find("QualityLine").GetComponent<Image>());
            mailAwardItem.transform.Find("Icon").LoadSprite("goods", goodsData.IconCode);
            // Each icon opens a tip for its own reward, because dummyGoodsData is declared inside
            // the loop.
            mailAwardItem.transform.Find("Icon").GetComponent<Button>().onClick.AddListener(() => {
                Btn_TipsCallBack(dummyGoodsData);
           });
        }
   }

    void Btn_TipsCallBack(GoodsData data) {
        var param = new TipsData(data, TipsSender.SysGifts);
        // The tip opens at a fixed offset of -117 on x rather than beside the icon.
        param.m_OverridePos = new Vector3(-117f, 0f, 0f);
        UISystem.Push(new TipsContext(param), false);
    }
    // 提交按钮事件~/~
    private void OnClickBtnSend() {
        GlobalMethod.PlayUISound("ui_5", "ui");
        // A name must be 1 to 5 characters long; otherwise a hint is shown and nothing is sent.
        if (string.IsNullOrEmpty(_txtInputRealName.text) || _txtInputRealName.text.Length < 1 || _txtInputRealName.text.Length > 5) {
            HintMsgView.Hint(GameGlobal.GetLang("请正确输入姓名"));
            return;
        }

        // The ID must be 17 or 18 characters; the name check runs first, so only one hint appears
        // per click.
        if (string.IsNullOrEmpty(_txtInputRealID.text) || _txtInputRealID.text.Length < 17 || _txtInputRealID.text.Length > 18) {
            HintMsgView.Hint(GameGlobal.GetLang("请正确输身份证号码"));
            return;
        }

        GameNetworkManager.SendRealNameVerify(_txtInputRealName.text, _txtInputRealID.text);
    }

}
