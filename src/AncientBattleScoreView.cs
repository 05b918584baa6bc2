/*
 * Shows the battlefield scoreboard for two camps: one scroll list of player rows per camp, the
 * camp totals and occupation points, and, once a match has ended, win and lose markers, effects
 * and a button to claim double points. OnEnter resets the panel, then either renders score data
 * passed in through the context or asks the server for it. StartEx registers listeners so the
 * server's score reply reaches refreshContent and the double-claim reply reaches doubleResult.
 * Rows come from one pool shared by both camps. Each refresh places them under the left or right
 * list by the viewer's side: a viewer on CampId_2 sees that camp on the left, and anyone else sees
 * CampId_1 there.
 */
using DG.Tweening;
using TeldeRia.Common.Data;
using TeldeRia.Network.EventSystem;
using System;
using System.Collections.Generic;
using UIFramework;
using UnityEngine;
using UnityEngine.UI;

public class AncientBattleScoreView : BaseView
{
    private Button btn_close;
    private Text txt_camp1;
    private Text txt_camp2;
    private Text txt_totalScoreB;
    private Text txt_occupyScoreB;
    private Text txt_totalScoreR;
    private Text txt_occupyScoreR;
    private ScrollRect scl_left;
    private ScrollRect scl_right;
    private GameObject obj_leftArrow;
    private GameObject obj_rightArrow;
    private Text txt_des;
    private Button btn_double;
    private Text txt_double;
    private GameObject prefabScoreItem;
    private Transform tr_win;
    private Transform tr_lose;
    private GameObject winEff;
    private GameObject loseEff;

    /// <summary>
    /// Filled in Awake in a fixed order; playWinOrLose animates entries 0 and 1 for a win and
    /// entries 2 and 3 for a loss.
    /// </summary>
    private Image[] animImg = new Image[4];

    /// <summary>
    /// Resting anchored positions, matched to animImg by index; each slide-in starts from one of
    /// these plus an offset.
    /// </summary>
    private Vector2[] animPos = new Vector2[] {
        new Vector2(-95,260),
        new Vector2(95,240),
        new Vector2(-65,250),
        new Vector2(65,250),
    };

    /// <summary>
    /// Row pool for both camps: the first campInfo1.player.Count entries hold CampId_1's players,
    /// the next ones CampId_2's, and any left over are hidden. With 3 and 2 players, indices 0-2
    /// are CampId_1, 3-4 are CampId_2, and 5 onward are hidden.
    /// </summary>
    private List<AncientBattleScoreItem> lstItems = new List<AncientBattleScoreItem>();

    /// <summary>
    /// Null until the asynchronous load in Awake calls back, so every use must check it.
    /// </summary>
    private CoinSpine coin;

    /// <summary>
    /// Double claims still available, kept between setTimes calls and never below zero.
    /// </summary>
    private int leftTimes;

    /// <summary>
    /// Every child is looked up by a fixed path; if a node is renamed, Find returns null and the
    /// chained GetComponent throws.
    /// </summary>
    private void Awake()
    {
        // The coin bar loads asynchronously, so coin stays null until this callback runs.
        UIUtility.AysnAddCoinSpine(transform.Find("CoinRoot"), (coinSpine) =>
        {
            coin = coinSpine;
            // The coin bar's back action pops this view, which is the only close path because
            // btn_close is hidden below.
            coinSpine.SetMoneys(false, GameGlobal.GetLang("战况"), btnCloseCallback);
        });
        btn_close = transform.Find("bg/btn_close").GetComponent<Button>();
        txt_camp1 = transform.Find("bg/txt_camp1").GetComponent<Text>();
        txt_camp2 = transform.Find("bg/txt_camp2").GetComponent<Text>();
        txt_totalScoreB = transform.Find("bg/txt_totalScoreB").GetComponent<Text>();
        txt_occupyScoreB = transform.Find("bg/txt_occupyScoreB").GetComponent<Text>();
        txt_totalScoreR = transform.Find("bg/txt_totalScoreR").GetComponent<Text>();
        txt_occupyScoreR = transform.Find("bg/txt_occupyScoreR").GetComponent<Text>();
        scl_left = transform.Find("bg/scl_left").GetComponent<ScrollRect>();
        scl_right = transform.Find("bg/scl_right").GetComponent<ScrollRect>();
        obj_leftArrow = transform.Find("bg/leftArrow").gameObject;
        obj_rightArrow = transform.Find("bg/rightArrow").gameObject;
        txt_des = transform.Find("bg/txt_des").GetComponent<Text>();
        btn_double = transform.Find("bg/btn_double").GetComponent<Button>();
        txt_double = transform.Find("bg/btn_double/txt_double").GetComponent<Text>();
        animImg[0] = transform.Find("sheng").GetComponent<Image>();
        animImg[1] = transform.Find("li").GetComponent<Image>();
        animImg[2] = transform.Find("shi").GetComponent<Image>();
        animImg[3] = transform.Find("bai").GetComponent<Image>();
        tr_win = transform.Find("bg/tr_win");
        tr_lose = transform.Find("bg/tr_lose");
        winEff = transform.Find("Effect/shengli").gameObject;
        loseEff = transform.Find("Effect/shibai").gameObject;
        prefabScoreItem = transform.Find("prefabScoreItem").gameObject;
        initialText();

        btn_close.gameObject.SetActive(false);

        // The win and lose marker images get language-specific sprites from the same atlas.
        LanguagesManager.Instance.OnLoadSprite(transform.Find("bg/tr_win").GetComponent<Image>(), "ancientbattle", "win");
        LanguagesManager.Instance.OnLoadSprite(transform.Find("bg/tr_lose").GetComponent<Image>(), "ancientbattle", "lose");
       
    }

    /// <summary>
    /// Sets the static header labels once; the labels ending in B and in R get the same keys, one
    /// set per column.
    /// </summary>
    void initialText()
    {
        Transform wordTr = transform.Find("bg/staticText").transform;

        wordTr.Find("title").GetComponent<Text>().text = GameGlobal.GetLang("仙域战场");
        wordTr.Find("zongB").GetComponent<Text>().text = GameGlobal.GetLang("总分");
        wordTr.Find("zhanlinB").GetComponent<Text>().text = GameGlobal.GetLang("占领分");
        wordTr.Find("zongR").GetComponent<Text>().text = GameGlobal.GetLang("总分");
        wordTr.Find("zhanlinR").GetComponent<Text>().text = GameGlobal.GetLang("占领分");
        wordTr.Find("wanjiaB").GetComponent<Text>().text = GameGlobal.GetLang("玩家");
        wordTr.Find("zhandoufenB").GetComponent<Text>().text = GameGlobal.GetLang("战斗分");
        wordTr.Find("qitafenB").GetComponent<Text>().text = GameGlobal.GetLang("其他分");
        wordTr.Find("zongfenB").GetComponent<Text>().text = GameGlobal.GetLang("总分");
        wordTr.Find("wanjiaR").GetComponent<Text>().text = GameGlobal.GetLang("玩家");
        wordTr.Find("zongfenR").GetComponent<Text>().text = GameGlobal.GetLang("总分");
        wordTr.Find("zhandoufenR").GetComponent<Text>().text = GameGlobal.GetLang("战斗分");
        wordTr.Find("qitafenR").GetComponent<Text>().text = GameGlobal.GetLang("其他分");
    }

    /// <summary>
    /// Resets the coin bar only if its asynchronous load has already finished.
    /// </summary>
    public override void PreExit()
    {
        base.PreExit();
        if (coin != null)
        {
            coin.ResetPlay();
        }
    }

    /// <summary>
    /// The scroll listeners keep the arrows current while the user drags; the server listeners are
    /// bound to this gameObject through MonoEventManager.
    /// </summary>
    public override void StartEx()
    {
        base.StartEx();
        btn_double.onClick.AddListener(btnDoubleCallback);
        scl_left.onValueChanged.AddListener((v) =>
        {
            updateScrollArrow(true);
        });
        scl_right.onValueChanged.AddListener((v) =>
        {
            updateScrollArrow(false);
        });
        MonoEventManager.AddServerMsgListener(this.gameObject, (int)ServerMessageType.PALAEOID_COMPETE_INFO_RESULT, refreshContent);
        MonoEventManager.AddServerMsgListener(this.gameObject, (int)ServerMessageType.PALAEOID_DOUBLE_POINT_RESULT, doubleResult);
    }

    /// <summary>
    /// Shows an arrow only when the list content is taller than its viewport and the list is not
    /// scrolled to the bottom, where verticalNormalizedPosition is 0. For content 800 high in a 500
    /// viewport at position 0.5, the arrow shows; at 0, or with content 400 high, it hides.
    /// </summary>
    void updateScrollArrow(bool bLeft)
    {
        if (bLeft)
        {
            obj_leftArrow.SetActive(scl_left.content.sizeDelta.y > scl_left.GetComponent<RectTransform>().rect.height && scl_left.verticalNormalizedPosition > 0.001f);
        }
        else
        {
            obj_rightArrow.SetActive(scl_right.content.sizeDelta.y > scl_right.GetComponent<RectTransform>().rect.height && scl_right.verticalNormalizedPosition > 0.001f);
        }
    }

    private void btnCloseCallback()
    {
        UISystem.Pop(UIType.AncientBattleScore);
    }

    /// <summary>
    /// Clears the previous match's markers, effects, description and double button before new data
    /// arrives. The camp titles follow the same side rule as the row lists.
    /// </summary>
    public override void OnEnter(BaseContext context)
    {
        base.OnEnter(context);
        tr_win.gameObject.SetActive(false);
        tr_lose.gameObject.SetActive(false);
        winEff.SetActive(false);
        loseEff.SetActive(false);
        updateScrollArrow(true);
        updateScrollArrow(false);
        txt_des.gameObject.SetActive(false);
        btn_double.gameObject.SetActive(false);
        if (GameGlobal.Data.roleData != null && GameGlobal.Data.roleData.BattleWhichSide == AncientBattleManager.Instance.CampId_2)
        {
            txt_camp1.text = GameGlobal.GetLang(AncientBattleManager.Instance.CampName_2);
            txt_camp2.text = GameGlobal.GetLang(AncientBattleManager.Instance.CampName_1);
        }
        else
        {
            txt_camp1.text = GameGlobal.GetLang(AncientBattleManager.Instance.CampName_1);
            txt_camp2.text = GameGlobal.GetLang(AncientBattleManager.Instance.CampName_2);
        }
        // The result images start fully transparent, and only the tweens in playWinOrLose fade
        // them in.
        Color c = new Color(1, 1, 1, 0);
        for (int i = 0; i < 4; i++)
        {
            animImg[i].color = c;
        }
        // The context must be an AncientBattleScoreContext. With no data in it, the score is
        // requested and the reply comes back through the PALAEOID_COMPETE_INFO_RESULT listener
        // into refreshContent.
        var ctx = context as AncientBattleScoreContext;
        var e = ctx.netData;
        if (e == null)
        {
            GameNetworkManager.GetAncientBattleScore();
        }
        else
        {
            refreshContent(e);
        }
    }

    /// <summary>
    /// Only a callback value of 2 sends the claim; displays lists the cancel label first and the
    /// confirm label second.
    /// </summary>
    private void btnDoubleCallback()
    {
        GlobalMethod.PlayUISound("ui_5", "ui");
        string[] displays = new string[2] { GameGlobal.GetLang("取消"), GameGlobal.GetLang("确定") };
        HintMsgView.ShowMessageBox(GameGlobal.GetLang("提示"), GameGlobal.GetLang("您确定要领取双倍积分吗？"), displays, (i) =>
        {
            if (i == 2)
            {
                GameNetworkManager.GetDoubleAward();
            }
        });
    }

    /// <summary>
    /// Expects e.protoObj to hold a PalaeoidBattleFieldInfor. With fewer than two camps, every
    /// pooled row is hidden and all four score labels read 0.
    /// </summary>
    public void refreshContent(NetworkEventArgs e)
    {
        PalaeoidBattleFieldInfor info = e.protoObj as PalaeoidBattleFieldInfor;
        int totalScore1 = 0;
        int totalScore2 = 0;
        if (info.battleinfo == null || info.battleinfo.Count < 2)
        {
            for (int i = 0; i < lstItems.Count; i++)
            {
                lstItems[i].gameObject.SetActive(false);
            }
            txt_totalScoreB.text = "0";
            txt_totalScoreR.text = "0";
            txt_occupyScoreB.text = "0";
            txt_occupyScoreR.text = "0";
            return;
        }
        // Only the first entry's camp is checked, and it is swapped with the second whenever it is
        // not CampId_1.
        PalaeoidCamp campInfo1 = info.battleinfo[0];
        PalaeoidCamp campInfo2 = info.battleinfo[1];
        if (campInfo1.camp != AncientBattleManager.Instance.CampId_1)
        {
            var tmp = campInfo1;
            campInfo1 = campInfo2;
            campInfo2 = tmp;
        }

        // Sorts by fightpoint plus restspoint, highest first, with ties in ascending roleID. For
        // totals of 20, 15 and 15, the 20 comes first, then the two 15s by roleID.
        campInfo1.player.Sort((x, y) =>
        {
            if (x.fightpoint + x.restspoint != y.fightpoint + y.restspoint)
                return (y.fightpoint + y.restspoint).CompareTo(x.fightpoint + x.restspoint);
            return x.roleID.CompareTo(y.roleID);
        });

        campInfo2.player.Sort((x, y) =>
        {
            if (x.fightpoint + x.restspoint != y.fightpoint + y.restspoint)
                return (y.fightpoint + y.restspoint).CompareTo(x.fightpoint + x.restspoint);
            return x.roleID.CompareTo(y.roleID);
        });

        // The side test is repeated for each row, so the same pooled row can move between the
        // lists from one refresh to the next.
        for (int i = 0; i < campInfo1.player.Count; i++)
        {
            Transform ts;
            if (GameGlobal.Data.roleData != null && GameGlobal.Data.roleData.BattleWhichSide == AncientBattleManager.Instance.CampId_2)
            {
                ts = scl_right.content;
            }
            else
            {
                ts = scl_left.content;
            }
            // The pool only grows, adding a row when the index passes its end; otherwise the
            // existing row is shown again and refilled.
            if (i >= lstItems.Count)
            {
                GameObject go = GameObject.Instantiate(prefabScoreItem);
                go.SetActive(true);
                go.transform.SetParent(ts, false);
                go.transform.SetAsLastSibling();
                var item = go.AddComponent<AncientBattleScoreItem>();
                // The first argument is the player's rank within the camp, not the pool index.
                item.SetContent(i, true, campInfo1.player[i]);
                lstItems.Add(item);
            }
            else
            {
                var item = lstItems[i];
                item.gameObject.SetActive(true);
                item.SetContent(i, true, campInfo1.player[i]);
                item.transform.SetParent(ts, false);
                // Re-parenting and then moving to the last sibling in sorted order makes the order
                // in the list equal the rank order.
                item.transform.SetAsLastSibling();
            }
            totalScore1 += campInfo1.player[i].fightpoint + campInfo1.player[i].restspoint;
        }
        // A camp total is the sum of every player's fightpoint plus restspoint, plus the camp's
        // occupypoint. Players at 15 and 20 with 30 occupation points give 65.
        totalScore1 += campInfo1.occupypoint;
        for (int i = 0; i < campInfo2.player.Count; i++)
        {
            Transform ts;
            if (GameGlobal.Data.roleData != null && GameGlobal.Data.roleData.BattleWhichSide == AncientBattleManager.Instance.CampId_2)
            {
                ts = scl_left.content;
            }
            else
            {
                ts = scl_right.content;
            }
            // CampId_2's rows sit after CampId_1's in the pool, so the pool index is offset by
            // CampId_1's player count.
            if (i + campInfo1.player.Count >= lstItems.Count)
            {
                GameObject go = GameObject.Instantiate(prefabScoreItem);
                go.SetActive(true);
                go.transform.SetParent(ts, false);
                go.transform.SetAsLastSibling();
                var item = go.AddComponent<AncientBattleScoreItem>();
                item.SetContent(i, true, campInfo2.player[i]);
                lstItems.Add(item);
            }
            else
            {
                var item = lstItems[i + campInfo1.player.Count];
                item.gameObject.SetActive(true);
                item.SetContent(i , true , campInfo2.player[i]);
                item.transform.SetParent(ts, false);
                item.transform.SetAsLastSibling();
            }
            totalScore2 += campInfo2.player[i].fightpoint + campInfo2.player[i].restspoint;
        }
        totalScore2 += campInfo2.occupypoint;
        // Hides pooled rows that were not used by this refresh, such as rows left over from a
        // larger earlier list.
        for(int i = campInfo1.player.Count + campInfo2.player.Count; i < lstItems.Count; i++)
        {
            lstItems[i].gameObject.SetActive(false);
        }
        // The labels ending in B get the left-hand camp's scores, using the same side rule as the
        // lists.
        if (GameGlobal.Data.roleData != null && GameGlobal.Data.roleData.BattleWhichSide == AncientBattleManager.Instance.CampId_2)
        {
            txt_totalScoreB.text = totalScore2.ToString();
            txt_totalScoreR.text = totalScore1.ToString();
            txt_occupyScoreB.text = campInfo2.occupypoint.ToString();
            txt_occupyScoreR.text = campInfo1.occupypoint.ToString();
        }
        else
        {
            txt_totalScoreB.text = totalScore1.ToString();
            txt_totalScoreR.text = totalScore2.ToString();
            txt_occupyScoreB.text = campInfo1.occupypoint.ToString();
            txt_occupyScoreR.text = campInfo2.occupypoint.ToString();
        }
        // Type 1 shows the result block and type 2 hides it; any other value leaves those controls
        // as they were.
        switch (info.type)
        {
            case 1:
                txt_des.gameObject.SetActive(true);
                btn_double.gameObject.SetActive(true);
                // doublenum is the number of claims already used, so setTimes works out how many
                // remain.
                setTimes(info.doublenum);
                txt_des.text = string.Format(GameGlobal.GetLang("您本次仙域战场获得了<color=#71d3aa>{0}</color>分"), info.score);
                // Only campInfo1.win equal to 1 makes CampId_1 the winner; any other value makes
                // CampId_2 the winner.
                int winnerCamp = campInfo1.win == 1 ? campInfo1.camp : campInfo2.camp;
                tr_win.gameObject.SetActive(true);
                tr_lose.gameObject.SetActive(true);
                // The two markers swap x positions between -30 and 30, so the win marker sits at
                // -30 when the viewer's side won.
                if (winnerCamp == GameGlobal.Data.roleData.BattleWhichSide)
                {
                    tr_win.localPosition = new Vector3(-30, tr_win.localPosition.y , 0);
                    tr_lose.localPosition = new Vector3(30, tr_lose.localPosition.y, 0);
                }
                else
                {
                    tr_win.localPosition = new Vector3(30, tr_win.localPosition.y, 0);
                    tr_lose.localPosition = new Vector3(-30, tr_lose.localPosition.y, 0);
                }
                // Only the matching effect is turned on, and its child meshes get
                // language-specific textures.
                if (GameGlobal.Data.roleData.BattleWhichSide == winnerCamp)
                {
                    winEff.SetActive(true);

                    // Each effect child is looked up and null-checked, so a missing child or
                    // renderer is skipped without stopping the others.
                    Transform teshengli = base.transform.Find("Effect/shengli/sheng");
                    if (teshengli != null)
                    {
                        MeshRenderer shengliRendere = teshengli.GetComponent<MeshRenderer>();
                        if (shengliRendere != null)
                        {
                            LanguagesManager.Instance.setEffectTexture(shengliRendere, "effectTexture", "sheng");
                        }
                    }
                    Transform teli = base.transform.Find("Effect/shengli/li");
                    if (teli != null)
                    {
                        MeshRenderer liRendere = teli.GetComponent<MeshRenderer>();
                        if (liRendere != null)
                        {
                            LanguagesManager.Instance.setEffectTexture(liRendere, "effectTexture", "li");
                        }
                    }
                }
                else
                {
                    // The lose effect has six textured children: shi, bai, and the 01 and 02
                    // variant of each.
                    loseEff.SetActive(true);
                    Transform teshi = base.transform.Find("Effect/shibai/shi");
                    if (teshi != null)
                    {
                        MeshRenderer shiRendere = teshi.GetComponent<MeshRenderer>();
                        if (shiRendere != null)
                        {
                            LanguagesManager.Instance.setEffectTexture(shiRendere, "effectTexture", "shi");
                        }
                    }

                    Transform tebai = base.transform.Find("Effect/shibai/bai");
                    if (tebai != null)
                    {
                        MeshRenderer baiRendere = tebai.GetComponent<MeshRenderer>();
                        if (baiRendere != null)
                        {
                            LanguagesManager.Instance.setEffectTexture(baiRendere, "effectTexture", "bai");
                        }
                    }

                    Transform teshi1 = base.transform.Find("Effect/shibai/shi01");
                    if (teshi1 != null)
                    {
                        MeshRenderer shi1Renderer = teshi1.GetComponent<MeshRenderer>();
                        if (shi1Renderer != null)
                        {
                            LanguagesManager.Instance.setEffectTexture(shi1Renderer, "effectTexture", "shi01");
                        }
                    }

                    Transform teshi2 = base.transform.Find("Effect/shibai/shi02");
                    if (teshi2 != null)
                    {
                        MeshRenderer shi2Renderer = teshi2.GetComponent<MeshRenderer>();
                        if (shi2Renderer != null)
                        {
                            LanguagesManager.Instance.setEffectTexture(shi2Renderer, "effectTexture", "shi02");
                        }
                    }

                    Transform tebai1 = base.transform.Find("Effect/shibai/bai01");
                    if (tebai1 != null)
                    {
                        MeshRenderer bai1Renderer = tebai1.GetComponent<MeshRenderer>();
                        if (bai1Renderer != null)
                        {
                            LanguagesManager.Instance.setEffectTexture(bai1Renderer, "effectTexture", "bai01");
                        }
                    }

                    Transform tebai2 = base.transform.Find("Effect/shibai/bai02");
                    if (tebai2 != null)
                    {
                        MeshRenderer bai2Renderer = tebai2.GetComponent<MeshRenderer>();
                        if (bai2Renderer != null)
                        {
                            LanguagesManager.Instance.setEffectTexture(bai2Renderer, "effectTexture", "bai02");
                        }
                    }
                }
                break;
            case 2:
                txt_des.gameObject.SetActive(false);
                btn_double.gameObject.SetActive(false);
                break;

        }
        // Arrow visibility is rechecked after the list contents change, because it depends on the
        // content height.
        updateScrollArrow(true);
        updateScrollArrow(false);
    }

    /// <summary>
    /// Two modes: with bGot false, the remaining count is DoubleTime minus used claims; with bGot
    /// true, it drops by one after a successful claim and the button is always disabled. With
    /// DoubleTime 3 and 1 used, the label shows 2 of 3 and the button is enabled; a claim then
    /// makes it 1 and disables the button.
    /// </summary>
    private void setTimes(int uesedTimes, bool bGot = false)
    {
        if (!bGot)
        {
            leftTimes = AncientBattleManager.Instance.DoubleTime - uesedTimes;
        }
        else
        {
            leftTimes--;
        }
        if (leftTimes < 0)
            leftTimes = 0;
        txt_double.text = string.Format(GameGlobal.GetLang("双倍积分({0}/{1})"), leftTimes, AncientBattleManager.Instance.DoubleTime);
        if (leftTimes <= 0 || bGot)
        {
            btn_double.interactable = false;
        }
        else
        {
            btn_double.interactable = true;
        }
    }

    private void playWin()
    {
        playWinOrLose(true);
    }

    private void playLose()
    {
        playWinOrLose(false);
    }

    /// <summary>
    /// The four images move under the top UI root so they draw above other views. After 2 seconds
    /// they are made transparent again and returned under this view. A win slides images 0 and 1 in
    /// from 1000 units left and right; a loss drops images 2 and 3 from 500 units above, with
    /// staggered delays on the fades and the second drop.
    /// </summary>
    private void playWinOrLose(bool bWin)
    {
        Color tc = new Color(1, 1, 1, 0);
        for (int i = 0; i < 4; i++)
        {
            animImg[i].color = tc;
            animImg[i].transform.SetParent(UISystem.GetTopRoot(), false);
        }
        // The 2-second interval runs alongside the move and fade tweens, so the images are
        // restored after the longest of them, 0.8 s delay plus 0.5 s, has finished.
        var seq = DOTween.Sequence();
        seq.AppendInterval(2f);
        seq.AppendCallback(()=> {
            for (int i = 0; i < 4; i++)
            {
                animImg[i].color = tc;
                animImg[i].transform.SetParent(transform, false);
            }
        });
        if (bWin)
        {

            animImg[0].rectTransform.anchoredPosition = (animPos[0] + new Vector2(-1000, 0));
            animImg[1].rectTransform.anchoredPosition = (animPos[1] + new Vector2(1000, 0));
            animImg[0].rectTransform.DOLocalMove(animPos[0], 0.5f).SetEase(Ease.InOutCubic);
            animImg[0].DOFade(1, 0.5f);
            animImg[1].rectTransform.DOLocalMove(animPos[1], 0.5f).SetEase(Ease.InOutCubic);
            animImg[1].DOFade(1, 0.5f);
        }
        else
        {
            animImg[2].rectTransform.anchoredPosition = (animPos[2] + new Vector2(0, 500));
            animImg[3].rectTransform.anchoredPosition = (animPos[3] + new Vector2(0, 500));
            animImg[2].rectTransform.DOLocalMove(animPos[2], 0.5f).SetEase(Ease.InOutBounce);
            animImg[2].DOFade(1, 0.5f).SetDelay(0.3f);
            animImg[3].rectTransform.DOLocalMove(animPos[3], 0.5f).SetEase(Ease.InOutBounce).SetDelay(0.5f);
            animImg[3].DOFade(1, 0.5f).SetDelay(0.8f);
        }
    }

    /// <summary>
    /// fields[1] holds the claim result; only 1 counts as success and updates the count, and any
    /// other value leaves the panel unchanged.
    /// </summary>
    void doubleResult(NetworkEventArgs e)
    {
        int result = Convert.ToInt32(e.fields[1]);
        if (result != 1)
        {
            return;
        }
        setTimes(0, true);
    }
}
