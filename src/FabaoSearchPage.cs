/*
 * Drives a filter page of four dropdown lists (level, colour, position class and name) whose
 * options come from the MarketFaBao.xml config and from goods lists supplied at run time. Awake
 * finds the child widgets by fixed paths, wires the click handlers and calls DataManage, which
 * loads the config and picks default choices before OnEnable runs Refresh(0). The choices live in
 * m_mark1 to m_mark4 and cascade: the level limits which colours are offered, and level plus
 * colour limit which positions are offered. Refresh(index) rebuilds only the lists after the
 * changed step and then sends a classify request with m_mark1 to m_mark3. The name list is filled
 * by AddNoticeFabaoSearch or AddFabaoButtonfromServer, and the search button sends m_mark4 and
 * m_mark2 through BuyPageUI, or through TradeNotice when BuyPageUI is null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using TeldeRia.Common.Data;
using UnityEngine;
using TeldeRia;
using TeldeRia.Common;
using TeldeRia.Common.Manager;
using UnityEngine.UI;



    /// <summary>
    /// Expects to sit directly under an object whose TradeGoldUI can be picked up when BuyPageUI is
    /// not assigned, and expects the child layout named in Awake to exist.
    /// </summary>
    public class FabaoSearchPage : MonoBehaviour
    {

		/// <summary>
		/// Filled from the parent in Awake when it is not assigned. Whether it exists and is active
		/// in the hierarchy decides the request type (0 or 1) of both requests. Its CatalogueList
		/// feeds AddFabaoButtonfromServer.
		/// </summary>
		[HideInInspector]
		public TradeGoldUI BuyPageUI;
		private GameObject BuyPage;

        /// <summary>
        /// Written by the header click handlers. Which dropdown opens depends on the argument
        /// passed to SetActive, not on this field.
        /// </summary>
        [HideInInspector]
        public ButtonState BState = ButtonState.NONE;

		/// <summary>
		/// Receives the search request only when BuyPageUI is null.
		/// </summary>
		[HideInInspector]
		public TradeNoticeGoodsUI TradeNotice;

        /// <summary>
        /// Header buttons; each one opens its own dropdown through SetActive.
        /// </summary>
        private Button BTN_Level;
        private Button BTN_Color;
        private Button BTN_POS;
        private Button BTN_Name;

        /// <summary>
        /// Arrow buttons that are only rotated. SetActive turns the open one to -90 degrees, or +90
        /// for the name arrow, and SetAllfalse resets all four to 0.
        /// </summary>
        private Button BTN_Level_Arrow;
        private Button BTN_Color_Arrow;
        private Button BTN_POS_Arrow;
        private Button BTN_Name_Arrow;

        /// <summary>
        /// Show the current choice of each filter. InitLabel rewrites the first three, and the name
        /// handlers or list builders rewrite Label_Name.
        /// </summary>
        private Text Label_Level;
        private Text Label_Color;
        private Text Label_POS;
        private Text Label_Name;


        /// <summary>
        /// Scroll views shown and hidden as dropdowns. Panel_Name2 replaces Panel_Name when a name
        /// list has more than five entries.
        /// </summary>
        private GameObject Panel_Level;
        private GameObject Panel_Color;
        private GameObject Panel_POS;
        private GameObject Panel_Name;
        private GameObject Panel_Name2;

        /// <summary>
        /// Parents of the generated cells. Clearing keeps only the object whose own name is
        /// "Content".
        /// </summary>
        private GameObject Content_Level;
        private GameObject Content_Color;
        private GameObject Content_POS;
        private GameObject Content_Name;
        private GameObject Content_Name2;
        
        /// <summary>
        /// The highlighted cell of each list. A list builder reassigns it when it creates the cell
        /// that matches the current choice.
        /// </summary>
        private SearchItemCell CurLevelButton;
        private SearchItemCell CurColorButton;
        private SearchItemCell CurPOSButton;
        private SearchItemCell CurNameButton;

        /// <summary>
        /// Captured once in Awake so that every resize recentres a panel from its original spot and
        /// not from the previous shift. The position panel is never recentred, so it has no entry
        /// here.
        /// </summary>
        private Vector3 Panel_Name_Pos;
        private Vector3 Panel_Name2_Pos;
        private Vector3 Panel_Color_Pos;
        private Vector3 Panel_Level_Pos;

        /// <summary>
        /// Config rows parsed by DataManage. LDList drives the level list and the colour and
        /// position lookups, CDList drives the colour list and PDList drives the position list.
        /// </summary>
        [HideInInspector]
        private List<LevelData> LDList = new List<LevelData>();
        private List<ColorData> CDList = new List<ColorData>();
        private List<PosClassData> PDList = new List<PosClassData>();
        private List<NameClassData> NDList = new List<NameClassData>();

        /// <summary>
        /// Background objects of the four panels, in the order level, colour, position, name.
        /// SetActive uses the same order, and a click on any of them closes every dropdown.
        /// </summary>
        private GameObject[] Closeobj = new GameObject[4];

        /// <summary>
        /// SetUpdate marks the list picked last as UPDATE and the other three as NOT_UPDATE. They
        /// stay NONE until the first pick.
        /// </summary>
        [HideInInspector]
        public ButtonUpdateState Level_UPDate = ButtonUpdateState.NONE;
        [HideInInspector]
        public ButtonUpdateState Color_UPDate = ButtonUpdateState.NONE;
        [HideInInspector]
        public ButtonUpdateState POSClass_UPDate = ButtonUpdateState.NONE;
        [HideInInspector]
        public ButtonUpdateState NameClass_UPDate = ButtonUpdateState.NONE;

        private Button SearchButton;

        private bool IsSecleced = false;

        /// <summary>
        /// Set by the name list builders from the size of the last list. SetActive(NAME) uses it to
        /// pick Panel_Name or Panel_Name2.
        /// </summary>
        private bool NeedDouble = false;

        /// <summary>
        /// 筛选ID，需要向服务器发送筛选ID请求
        /// </summary>
        private int m_mark1;
        /// <summary>
        /// m_mark1 holds the chosen level value, m_mark2 the colour id, m_mark3 the position-class
        /// id and m_mark4 the goods id of the chosen name, or 0 when the name list is empty. The
        /// first three go into the classify request; m_mark4 and m_mark2 go into the search
        /// request.
        /// </summary>
        private int m_mark2;
        private int m_mark3;
        private int m_mark4 = 0;

        int[] colorMark = new int[] { -1, -1, -1, -1, -1 };

        Dictionary<int, int[]> propTabDict = new Dictionary<int, int[]>();

        [HideInInspector]
        public int PropTab2 = 1;

        /// <summary>
        /// Template cell loaded once in Awake and kept inactive. Every list cell is an Instantiate
        /// copy of it that is switched on.
        /// </summary>
        private GameObject SearchItem2;

        /// <summary>
        /// Scratch buffers that the lookup helpers overwrite on every call; no value carries over
        /// between calls.
        /// </summary>
        private string[] strTmp;
        private string[] strTmp1;
        private string strXml;
        /// <summary>
        /// Scratch for the translated label of the cell being built.
        /// </summary>
        private string cname = string.Empty;


        /// <summary>
        /// Every Find path must exist or the chained GetComponent or gameObject access throws.
        /// Panel positions are read here, before any resize moves the panels, and DataManage runs
        /// last so the defaults are ready for the Refresh(0) that OnEnable performs.
        /// </summary>
        void Awake()
        {
            // Template instance parented under this page and hidden so that only its copies
            // appear.
            this.SearchItem2 = UIFramework.Core.UIManager.Instance.LoadUiGameObject("View/SearchItem2", this.transform);
            this.SearchItem2.SetActive(false);

            this.SearchButton = this.transform.Find("SearchBtn").GetComponent<Button>();

            this.Content_Level = transform.Find("Panel/Panel01/Scroll View/Viewport/Content").gameObject;
            this.Content_Color = transform.Find("Panel/Panel02/Scroll View/Viewport/Content").gameObject;
            this.Content_POS = transform.Find("Panel/Panel03/Scroll View/Viewport/Content").gameObject;
            this.Content_Name = transform.Find("Panel/Panel04/Scroll View/Viewport/Content").gameObject;
            this.Content_Name2 = transform.Find("Panel/Panel04/Scroll View2/Viewport/Content").gameObject;

            BTN_Level = transform.Find("BtnContiner/btn1/Button").GetComponent<Button>();
            BTN_Color = transform.Find("BtnContiner/btn2/Button").GetComponent<Button>();
            BTN_POS = transform.Find("BtnContiner/btn3/Button").GetComponent<Button>();
            BTN_Name = transform.Find("BtnContiner/btn4/Button").GetComponent<Button>();

            BTN_Level_Arrow = transform.Find("BtnContiner/btn1/Button1").GetComponent<Button>();
            BTN_Color_Arrow = transform.Find("BtnContiner/btn2/Button1").GetComponent<Button>();
            BTN_POS_Arrow = transform.Find("BtnContiner/btn3/Button1").GetComponent<Button>();
            BTN_Name_Arrow = transform.Find("BtnContiner/btn4/Button1").GetComponent<Button>();

            Label_Level = transform.Find("BtnContiner/btn1/dec").GetComponent<Text>();
            Label_Color = transform.Find("BtnContiner/btn2/dec").GetComponent<Text>();
            Label_POS = transform.Find("BtnContiner/btn3/dec").GetComponent<Text>();
            Label_Name = transform.Find("BtnContiner/btn4/dec").GetComponent<Text>();

            Panel_Level = transform.Find("Panel/Panel01/Scroll View").gameObject;
            Panel_Color = transform.Find("Panel/Panel02/Scroll View").gameObject;
            Panel_POS = transform.Find("Panel/Panel03/Scroll View").gameObject;
            Panel_Name = transform.Find("Panel/Panel04/Scroll View").gameObject;
            Panel_Name2 = transform.Find("Panel/Panel04/Scroll View2").gameObject;

            // Base positions used by the recentring formulas in the list builders.
            Panel_Name_Pos = Panel_Name.transform.localPosition;
            Panel_Name2_Pos = Panel_Name2.transform.localPosition;
            Panel_Color_Pos = Panel_Color.transform.localPosition;
            Panel_Level_Pos = Panel_Level.transform.localPosition;


            Closeobj[0] = transform.Find("Panel/Panel01/bg").gameObject;
            Closeobj[1] = transform.Find("Panel/Panel02/bg").gameObject;
            Closeobj[2] = transform.Find("Panel/Panel03/bg").gameObject;
            Closeobj[3] = transform.Find("Panel/Panel04/bg").gameObject;


            // The parent object is the source of BuyPageUI when the inspector left it empty.
            BuyPage = this.transform.parent.gameObject;

            if (null == BuyPageUI)
            {
                BuyPageUI = BuyPage.GetComponent<TradeGoldUI>();
            }


            // Each header records its state and opens its dropdown. SetActive first closes any
            // other open dropdown.
            BTN_Level.onClick.AddListener(() =>
            {
                BState = ButtonState.LEVEL;
                SetActive(ButtonState.LEVEL);
            });

            BTN_Color.onClick.AddListener(() =>
            {
                BState = ButtonState.COLOR;
                SetActive(ButtonState.COLOR);
            });

            BTN_POS.onClick.AddListener(() =>
            {
                BState = ButtonState.POS;
                SetActive(ButtonState.POS);
            });

            BTN_Name.onClick.AddListener(() =>
            {
                BState = ButtonState.NAME;
                SetActive(ButtonState.NAME);
            });

        // Sends the search for the current name and colour choices.
        SearchButton.onClick.AddListener(() =>
            {
                OtherPlayerSellingGoodsRequest();
            });

            // The background click ignores its GameObject argument and closes every dropdown.
            for (int i = 0; i < Closeobj.Length; i++)
            {
                EventTriggerListener.Get(Closeobj[i].gameObject).onClick = delegate (GameObject g) { OnClickCloseBtn(null); };
            }

            // Loads the config and sets m_mark1 to m_mark4 before OnEnable's Refresh(0) reads
            // them.
            DataManage();

            LanguagesManager.Instance.SetTextsInChildren(transform);
        }

        void Start()
        {

        }

        /// <summary>
        /// Each time the page is shown, all lists are rebuilt and a classify request is sent with
        /// the current choices.
        /// </summary>
        void OnEnable()
        {
            this.Refresh(0);
        }

        /// <summary>
        /// index names the step that changed: 0 for all, 1 level, 2 colour, 3 position, 4 name.
        /// InitLabel runs first because for 1 and 2 it recomputes the downstream defaults that the
        /// rebuilt lists then highlight. For example, index 2 rebuilds the level, colour and
        /// position lists and sends the request, index 3 only refreshes labels and sends the
        /// request, and index 4 only refreshes labels.
        /// </summary>
        public void Refresh(int index)
        {
            this.InitLabel(index);
            if (index <= 1)
            {
                this.AddLVButton();
            }
            if (index <= 2)
            {
                this.AddColorButton();
            }
            if (index <= 2)
            {
                this.AddPosButton();
            }
            if (index <= 3)
            {
                this.PlayerClassifyGoodsRequest();
            }
        }

		/// <summary>
		/// The flag is ignored; the name list is rebuilt from BuyPageUI's catalogue.
		/// </summary>
		public void RefreshSellingPage(bool temp)
		{
			this.AddFabaoButtonfromServer ();
		}


        /// <summary>
        /// Clears and refills the config lists, then picks default choices. Assumes the config has
        /// at least one FaBaos row, since the default level reads LDList[tmpInt2] with no count
        /// check.
        /// </summary>
        public void DataManage()
        {
            if (LDList != null)
            {
                LDList.Clear();
            }
            if (CDList != null)
            {
                CDList.Clear();
            }
            if (PDList != null)
            {
                PDList.Clear();
            }
            if (NDList != null)
            {
                NDList.Clear();
            }

            XElement Xpoints;
            // In the Windows editor the config is read through GameXmlManager; on every other
            // platform it comes from the game resource loader.
            if (Application.platform == RuntimePlatform.WindowsEditor)
            {
                Xpoints = GameXmlManager.GetGameXml("Config/MarketFaBao.xml");
            }
            else
            {
                Xpoints = GameGlobal.GetGameResXml("Config/MarketFaBao.xml");
            }
            {


                // Each child of FaBaos becomes one LevelData. Level defaults to -1, and ColourPos
                // is split on '|' into entries of the form "colour:pos,pos,...", which the lookup
                // helpers parse further.
                XElement data = GameGlobal.GetXElement(Xpoints, "FaBaos");
                List<XElement> elementList02 = GameGlobal.GetXElementList(data, "*");
                for (int i = 0; i < elementList02.Count; i++)
                {
                    LevelData tmp = new LevelData();
                    tmp.colorPos = new List<string>();
                    tmp.level = GameGlobal.GetXElementAttributeInt(elementList02[i], "Level", -1);
                    strXml = GameGlobal.GetXElementAttributeStr(elementList02[i], "ColourPos", string.Empty);
                    // An empty ColourPos still yields one entry, an empty string.
                    foreach (string str in strXml.Split('|'))
                    {
                        tmp.colorPos.Add(str);
                    }
                    this.LDList.Add(tmp);
                }
            }

            {
                // Each child of ColourName becomes a ColorData with an id, a language key and a
                // colour string that InitLabel parses as hexadecimal.
                XElement data = GameGlobal.GetXElement(Xpoints, "ColourName");
                List<XElement> elementList02 = GameGlobal.GetXElementList(data, "*");
                for (int i = 0; i < elementList02.Count; i++)
                {
                    ColorData tmp = new ColorData();
                    tmp.id = GameGlobal.GetXElementAttributeInt(elementList02[i], "ID", -1);
                    tmp.colorname = GameGlobal.GetXElementAttributeStr(elementList02[i], "Name", string.Empty);
                    tmp.color = GameGlobal.GetXElementAttributeStr(elementList02[i], "Color", string.Empty);
                    this.CDList.Add(tmp);
                }
            }

            {
                // Each child of FaBaoName becomes a PosClassData with an id and a language key.
                XElement data = GameGlobal.GetXElement(Xpoints, "FaBaoName");
                List<XElement> elementList02 = GameGlobal.GetXElementList(data, "*");
                for (int i = 0; i < elementList02.Count; i++)
                {
                    PosClassData tmp = new PosClassData();
                    tmp.id = GameGlobal.GetXElementAttributeInt(elementList02[i], "ID", -1);
                    tmp.posname = GameGlobal.GetXElementAttributeStr(elementList02[i], "Name", string.Empty);
                    this.PDList.Add(tmp);
                }
            }
            {
                int tmpInt = 0;
                int tmpInt2 = 0;

                tmpInt = GameGlobal.Data.roleData.Level;
                tmpInt2 = 0;

                // Without a break, the last row whose level is at or below the role level wins; if
                // none qualifies, the first row is used. With rows 10, 20, 30 and role level 25,
                // tmpInt2 ends at 1 and m_mark1 is 20; with role level 5 it stays 0 and m_mark1 is
                // 10.
                for(int i = 0; i < LDList.Count; i++)
                {
                    if(tmpInt >= LDList[i].level)
                    {
                        tmpInt2 = i;
                    }
                }
                this.m_mark1 = LDList[tmpInt2].level;

                // The default colour is the first CDList entry that the chosen level lists in its
                // ColourPos, or 1 when none matches.
                int color = 1;
                for(int i = 0; i < CDList.Count; i++)
                {
                    if (!IsContainColor( CDList[i].id))
                    {
                        continue;
                    }
                    color = CDList[i].id;
                    break;
                }
                this.m_mark2 = color;
                
                // Position starts at 1 and no name is chosen until a name list arrives.
                this.m_mark3 = 1;
                
                this.m_mark4 = 0;
            }
        }

        /// <summary>
        /// Rebuilds the three config-driven lists without touching labels or sending a request.
        /// </summary>
        public void AddButton()
        {
            this.AddLVButton();
            this.AddColorButton();
            this.AddPosButton();
        }

        public void PlayerClassifyGoodsRequest()
        {
            // Shows the network waiting hint before the request goes out.
            HintMsgView.ShowNetWaiting(30f, 1f);
            // Type 0 when BuyPageUI exists and is active in the hierarchy, otherwise 1.
            // OtherPlayerSellingGoodsRequest uses the same rule.
            int tyep = 0;
            if (BuyPageUI && BuyPageUI.gameObject.activeInHierarchy)
            {
                tyep = 0;
            }
            else
            {
                tyep = 1;
            }
            // The first two arguments are fixed; the rest are the level, colour and position
            // choices and the type.
            GameNetworkManager.SpritePlayerFabaoCiTiaoRequest(1, 3, this.m_mark1, this.m_mark2, this.m_mark3, tyep);
        }

        /// <summary>
        /// One cell per config level. SetData receives the translated label, 0, the level value and
        /// 1, and the click handlers read that third value back as Goodsid. The cell equal to
        /// m_mark1 is highlighted and stored as CurLevelButton.
        /// </summary>
        public void AddLVButton() 
        {
            // The array includes Content itself, which the name check spares. Destroy is deferred
            // to the end of the frame, so old cells still exist while the new ones are added.
            Transform[] contentChildrenTf = this.Content_Level.GetComponentsInChildren<Transform>();
            if (contentChildrenTf != null)
            {
                for (int i = contentChildrenTf.Length - 1; i >= 0; --i)
                {
                    if (!contentChildrenTf[i].gameObject.name.Equals("Content"))
                    {
                        Destroy(contentChildrenTf[i].gameObject);
                    }
                }
            }
            for (int i = 0; i < LDList.Count; i++)
            {
                SearchItemCell CI = GameObject.Instantiate<GameObject>(SearchItem2).GetComponent<SearchItemCell>();
                CI.gameObject.SetActive(true);
                
                cname = string.Format(GameGlobal.GetLang("{0}级"), LDList[i].level);
                CI.SetData(cname,
                     0, LDList[i].level, 1);

                // Wraps the cell for the handler's object[] signature. CI is declared inside the
                // loop body, so each lambda captures its own cell.
                object[] tmpObItem = new object[] { CI };

                CI.GetComponent<Button>().onClick.AddListener(() =>
                {
                    this.OnClickLevelBtn(CI.gameObject, tmpObItem);
                });
                if (LDList[i].level == m_mark1)
                {
                    CI.SetSeclected(true);
                    this.CurLevelButton = CI;
                }
                // Local position and scale are reset after reparenting so every cell starts from
                // the same transform.
                CI.transform.SetParent(this.Content_Level.transform);
                CI.transform.localPosition = Vector3.zero;
                CI.transform.localScale = Vector3.one;
    
            }

            // The panel is 55 units per row plus 8 and moves by 55*(5-count)/2+5 in integer math.
            // For 3 levels that gives a height of 173 and a shift of +60; for 5 levels, 283 and
            // +5; for 6 levels, 338 and -22, since -55/2 truncates to -27.
            int count = LDList.Count;
            Vector2 tmpVec = this.Panel_Level.GetComponent<RectTransform>().sizeDelta;
            this.Panel_Level.GetComponent<RectTransform>().sizeDelta = new Vector2(tmpVec.x, 55 * count + 8);
            this.Panel_Level.transform.localPosition = new Vector3(Panel_Level_Pos.x, Panel_Level_Pos.y + 55 * (5 - count) / 2 + 5, Panel_Level_Pos.z);
            Content_Level.transform.localPosition = Vector2.zero;
        }

        /// <summary>
        /// Builds only the colours that the current level lists. tmpInt counts the cells actually
        /// created, and the panel is sized by that count, not by CDList.Count.
        /// </summary>
        public void AddColorButton()
        {
            Transform[] contentChildrenTf = this.Content_Color.GetComponentsInChildren<Transform>();
            if (contentChildrenTf != null)
            {
                for (int i = contentChildrenTf.Length - 1; i >= 0; --i)
                {
                    if (!contentChildrenTf[i].gameObject.name.Equals("Content"))
                    {
                        Destroy(contentChildrenTf[i].gameObject);
                    }
                }
            }

            int tmpInt = 0;

            for (int i = 0; i < CDList.Count; i++)
            {
                if (!IsContainColor(CDList[i].id))
                {
                    continue;
                }
                tmpInt++;

                SearchItemCell CI = GameObject.Instantiate<GameObject>(SearchItem2).GetComponent<SearchItemCell>();
                CI.gameObject.SetActive(true);

                // The config name is a language key, so the label is translated.
                cname= GameGlobal.GetLang  ( CDList[i].colorname );
                CI.SetData (
cname,
                     0, CDList[i].id, 1);

                object[] tmpObItem = new object[] { CI };

                CI.GetComponent<Button>().onClick.AddListener(() =>
                {
                    this.OnClickColorBtn(CI.gameObject, tmpObItem);
                });
                if (CDList[i].id == m_mark2)
                {
                    CI.SetSeclected(true);
                    this.CurColorButton = CI;
                }
                CI.transform.SetParent(this.Content_Color.transform);
                CI.transform.localPosition = Vector3.zero;
                CI.transform.localScale = Vector3.one;
            }
                // Same size and shift formula as the level panel, based on the number of colours
                // offered.
                Vector2 tmpVec = this.Panel_Color.GetComponent<RectTransform>().sizeDelta;
                this.Panel_Color.GetComponent<RectTransform>().sizeDelta = new Vector2(tmpVec.x, 55 * tmpInt + 8);
                this.Panel_Color.transform.localPosition = new Vector3(Panel_Color_Pos.x, Panel_Color_Pos.y + 55 * (5 - tmpInt) / 2 + 5, Panel_Color_Pos.z);
            Content_Color.transform.localPosition = Vector2.zero;
        }

        /// <summary>
        /// Builds only the positions that the current level and colour allow. The panel keeps its
        /// size and place.
        /// </summary>
        public void AddPosButton()
        {
            Transform[] contentChildrenTf = this.Content_POS.GetComponentsInChildren<Transform>();
            if (contentChildrenTf != null)
            {
                for (int i = contentChildrenTf.Length - 1; i >= 0; --i)
                {
                    if (!contentChildrenTf[i].gameObject.name.Equals("Content"))
                    {
                        Destroy(contentChildrenTf[i].gameObject);
                    }
                }
            }
            for (int i = 0; i < PDList.Count; i++)
            {
                if (!IsContainPos(PDList[i].id) )
                {
                    continue;
                }
                SearchItemCell CI = GameObject.Instantiate<GameObject>(SearchItem2).GetComponent<SearchItemCell>();
                CI.gameObject.SetActive(true);

                cname= GameGlobal.GetLang( PDList[i].posname );
                CI.SetData(cname,
                     0, PDList[i].id, 1);

                object[] tmpObItem = new object[] { CI };

                CI.GetComponent<Button>().onClick.AddListener(() =>
                {
                    this.OnClickPosBtn(CI.gameObject, tmpObItem);
                });
                if (PDList[i].id == m_mark3)
                {
                    CI.SetSeclected(true);
                    this.CurPOSButton = CI;
                }
                CI.transform.SetParent(this.Content_POS.transform);
                CI.transform.localPosition = Vector3.zero;
                CI.transform.localScale = Vector3.one;
            }
            Content_POS.transform.localPosition = Vector2.zero;
        }

        /// <summary>
        /// Checks every LDList row whose level equals m_mark1 and compares the part of each entry
        /// before ':' with colorId. For the entry "3:1,2", colour 3 matches. A part that is not a
        /// number, including the empty entry from an empty ColourPos, makes Convert.ToInt32 throw
        /// FormatException.
        /// </summary>
        public bool IsContainColor(int colorId)
        {
            strTmp = null;
            strTmp1 = null;
            for (int i = 0; i < LDList.Count; i++)
            {
                if (m_mark1 == LDList[i].level)
                {
                    for (int j = 0; j < LDList[i].colorPos.Count; j++)
                    {
                        strTmp = LDList[i].colorPos[j].Split(':');
                        if (strTmp[0] != null && colorId == Convert.ToInt32(strTmp[0]))
                        {
                            return true;
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// For entries of the current level whose colour equals m_mark2, the part after ':' is
        /// split on ',' and compared with posId. With m_mark2 = 3, the entry "3:1,2,5" allows
        /// positions 1, 2 and 5. An entry for that colour without ':' has no second part and throws
        /// IndexOutOfRangeException.
        /// </summary>
        public bool IsContainPos(int posId)
        {
            strTmp = null;
            strTmp1 = null;
            for (int i = 0; i < LDList.Count; i++)
            {
                if (m_mark1 == LDList[i].level)
                {
                    for (int j = 0; j < LDList[i].colorPos.Count; j++)
                    {
                        strTmp = LDList[i].colorPos[j].Split(':');
                        if (m_mark2 == Convert.ToInt32(strTmp[0]))
                        {
                            strTmp1 = strTmp[1].Split(',');
                            foreach (string str in strTmp1)
                            {
                                if (posId == Convert.ToInt32(str))
                                {
                                    return true;
                                }
                            }
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Returns the colour of the first entry of the first row whose level is m_mark1, or 0 when
        /// no row matches or the row has no entries. For ColourPos "2:4|3:1,2" it returns 2.
        /// </summary>
        public int GetFirstColor()
        {
            strTmp = null;
            strTmp1 = null;
            for (int i = 0; i < LDList.Count; i++)
            {
                if (m_mark1 == LDList[i].level)
                {
                    for (int j = 0; j < LDList[i].colorPos.Count; j++)
                    {
                        strTmp = LDList[i].colorPos[j].Split(':');
                        return Convert.ToInt32(strTmp[0]);
                    }
                }
            }
            return 0;
        }

        /// <summary>
        /// Returns the first position listed for colour m_mark2 within level m_mark1, or 0 when
        /// none is found. With m_mark2 = 3 and the entry "3:5,1", it returns 5. It reads m_mark2,
        /// so callers must update the colour first.
        /// </summary>
        public int GetFirstPos()
        {
             strTmp = null;
            strTmp1 = null;
            for (int i = 0; i < LDList.Count; i++)
            {
                if (m_mark1 == LDList[i].level)
                {
                    for (int j = 0; j < LDList[i].colorPos.Count; j++)
                    {
                        strTmp = LDList[i].colorPos[j].Split(':');
                        if (m_mark2 == Convert.ToInt32(strTmp[0]))
                        {
                            strTmp1 = strTmp[1].Split(',');
                            return Convert.ToInt32(strTmp1[0]);
                        }
                    }
                }
            }
            return 0;
        }

        /// <summary>
        /// Replaces both name lists with one cell per goods entry, using ConfigGoods for the title
        /// and colour, and auto-selects the first entry as m_mark4. With an empty list, the loop
        /// never sets NeedDouble, so the previous panel choice is kept, and the selection and label
        /// are cleared at the end.
        /// </summary>
        public void AddNoticeFabaoSearch(List<TeldeRia.Common.Data.ShopGoods> datas)
        {
            Transform[] contentChildrenTf = this.Content_Name.GetComponentsInChildren<Transform>();
            if (contentChildrenTf != null)
            {
                for (int i = contentChildrenTf.Length - 1; i >= 0; --i)
                {
                    if (!contentChildrenTf[i].gameObject.name.Equals("Content"))
                    {
                        Destroy(contentChildrenTf[i].gameObject);
                    }
                }
            }

            // Both containers are cleared because the next list may go into either one.
            Transform[] contentChildrenTf2 = this.Content_Name2.GetComponentsInChildren<Transform>();
            if (contentChildrenTf2 != null)
            {
                for (int i = contentChildrenTf2.Length - 1; i >= 0; --i)
                {
                    if (!contentChildrenTf2[i].gameObject.name.Equals("Content"))
                    {
                        Destroy(contentChildrenTf2[i].gameObject);
                    }
                }
            }

            bool IsSecletedNameBtn = false;
            for (int i = 0; i < datas.Count; i++)
            {
                SearchItemCell CI = GameObject.Instantiate<GameObject>(SearchItem2).GetComponent<SearchItemCell>();
                CI.gameObject.SetActive(true);
                // The title shown and the colour set on the cell come from the goods config entry
                // for the GoodsID.
                GoodNode temGN = DataTableManager.Get<ConfigGoods>().GetGoodsXmlNodeByID(datas[i].GoodsID);
                CI.SetData( GameGlobal.GetLang( temGN.Title ),
                     datas[i].Colour, datas[i].GoodsID, 1);
                CI.SetNum(datas[i].GoodsNum);
                CI.SetColor(temGN);
                object[] tmpObItem = new object[] { CI };

                CI.GetComponent<Button>().onClick.AddListener(() =>
                {
                    this.OnClickNameBtn(CI.gameObject, tmpObItem);
                });
                // The first entry becomes the selection and sets the name label.
                if (i == 0)
                {
                    CI.SetSeclected(true);
                    this.CurNameButton = CI;
                    this.m_mark4 = datas[i].GoodsID;

                    this.Label_Name.text = GameGlobal.GetLang(temGN.Title);
                    IsSecletedNameBtn = true;
                }

                // The test uses the total count, so every cell of one list goes into the same
                // container.
                if (datas.Count > 5)
                {
                    CI.transform.SetParent(this.Content_Name2.transform);
                    NeedDouble = true;
                }
                else
                {
                    CI.transform.SetParent(this.Content_Name.transform);
                    NeedDouble = false;
                }
                CI.transform.localPosition = Vector3.zero;
                CI.transform.localScale = Vector3.one;
            }

            // With one column, each row is 55 units and the panel shifts down by 55*(5-count)/2+5.
            // With two columns, rows are counted as count/2 with count capped at 16, and the shift
            // is 55*(8-count)/4-5. For 10 entries that gives a height of 280 and a shift of -32;
            // for 20 entries, capped to 16, a height of 445 and a shift of -115.
            if (!NeedDouble)
            {
                int count = datas.Count;
                Vector2 tmpVec = this.Panel_Name.GetComponent<RectTransform>().sizeDelta;
                this.Panel_Name.GetComponent<RectTransform>().sizeDelta = new Vector2(tmpVec.x, 55 * count + 5);
                this.Panel_Name.transform.localPosition = new Vector3(Panel_Name_Pos.x, Panel_Name_Pos.y - 55 * (5 - count) / 2 - 5, Panel_Name_Pos.z);
            }
            else
            {
                int count = datas.Count;
                if (count > 16)
                {
                    count = 16;
                }
                Vector2 tmpVec = this.Panel_Name2.GetComponent<RectTransform>().sizeDelta;
                this.Panel_Name2.GetComponent<RectTransform>().sizeDelta = new Vector2(tmpVec.x, 55 * count / 2 + 5);
                this.Panel_Name2.transform.localPosition = new Vector3(Panel_Name2_Pos.x, Panel_Name2_Pos.y + 55 * (8 - count) / 4 - 5, Panel_Name2_Pos.z);
            }

            if (!IsSecletedNameBtn)
            {
                this.m_mark4 = 0;
                this.Label_Name.text = string.Empty;
            }
        }

		/// <summary>
		/// Same build and layout as AddNoticeFabaoSearch, but it reads BuyPageUI.CatalogueList and
		/// passes 2 as the last SetData argument. It does nothing when either name container or
		/// BuyPageUI is missing.
		/// </summary>
		public  void AddFabaoButtonfromServer()
		{

		    if(this.Content_Name == null || this.Content_Name2 == null || this.BuyPageUI == null)
			{
				return;
			}
			Transform[] contentChildrenTf = this.Content_Name.GetComponentsInChildren<Transform>();
			if (contentChildrenTf != null) 
			{
				for (int i = contentChildrenTf.Length - 1; i >= 0; --i) 
				{
					if (!contentChildrenTf[i].gameObject.name.Equals ("Content")) 
					{
						Destroy (contentChildrenTf[i].gameObject);
					}
				}
			}

			Transform[] contentChildrenTf2 = this.Content_Name2.GetComponentsInChildren<Transform>();
		    if (contentChildrenTf2 != null) 
			{
				for (int i = contentChildrenTf2.Length - 1; i >= 0; --i) 
				{
					if(!contentChildrenTf2[i].gameObject.name.Equals("Content")) 
					{
						Destroy(contentChildrenTf2[i].gameObject);
					}
				}
			}
			bool IsSecletedNameBtn = false;
		for (int i = 0; i < BuyPageUI.CatalogueList.Count; i++)
		{
			SearchItemCell CI = GameObject.Instantiate<GameObject>(SearchItem2).GetComponent<SearchItemCell>();
			CI.gameObject.SetActive(true);
			GoodNode temGN = DataTableManager.Get<ConfigGoods>().GetGoodsXmlNodeByID(BuyPageUI.CatalogueList[i].GoodsID);
				CI.SetData( GameGlobal.GetLang(temGN.Title),
					BuyPageUI.CatalogueList[i].Colour, BuyPageUI.CatalogueList[i].GoodsID,2);
				CI.SetNum(BuyPageUI.CatalogueList[i].GoodsNum);
				CI.SetColor(temGN);
			object[] tmpObItem = new object[] { CI };

			CI.GetComponent<Button>().onClick.AddListener( () => 
				{
                    this.OnClickNameBtn(CI.gameObject, tmpObItem);
				});
			// The first catalogue entry becomes the selection, setting m_mark4 and the name label.
			if (i == 0)
			{
				CI.SetSeclected(true);
				CurNameButton = CI;
					this.m_mark4 = BuyPageUI.CatalogueList[i].GoodsID;

                this.Label_Name.text = GameGlobal.GetLang(temGN.Title);
				IsSecletedNameBtn = true;
			}

				// As in AddNoticeFabaoSearch, more than five entries switch every cell to the
				// second container and set NeedDouble for SetActive.
				if (BuyPageUI.CatalogueList.Count > 5)
			{
				CI.transform.SetParent(Content_Name2.transform);
				NeedDouble = true;
			}
			else
			{
				CI.transform.SetParent(Content_Name.transform);
				NeedDouble = false;
			}
			CI.transform.localPosition = Vector3.zero;
			CI.transform.localScale = Vector3.one;
		}

			// Same sizing and recentring formulas as AddNoticeFabaoSearch, based on the catalogue
			// size.
			if (!NeedDouble) {
				int count = BuyPageUI.CatalogueList.Count;
				Vector2 tmpVec = this.Panel_Name.GetComponent<RectTransform>().sizeDelta;
				this.Panel_Name.GetComponent<RectTransform>().sizeDelta = new Vector2(tmpVec.x, 55 * count + 5);
				this.Panel_Name.transform.localPosition = new Vector3 (Panel_Name_Pos.x, Panel_Name_Pos.y - 55 * (5 - count) / 2 - 5, Panel_Name_Pos.z);
			} else {
				int count = BuyPageUI.CatalogueList.Count;
				if (count > 16) {
					count = 16;
				}
				Vector2 tmpVec = this.Panel_Name2.GetComponent<RectTransform> ().sizeDelta;
				this.Panel_Name2.GetComponent<RectTransform>().sizeDelta = new Vector2(tmpVec.x, 55 * count / 2 + 5);
				this.Panel_Name2.transform.localPosition = new Vector3 (Panel_Name2_Pos.x, Panel_Name2_Pos.y + 55 * (8 - count) / 4 - 5, Panel_Name2_Pos.z);
			}

			if (!IsSecletedNameBtn) 
            {
                this.m_mark4 = 0;
                this.Label_Name.text = string.Empty;
			}
		}

        /// <summary>
        /// Rewrites the level, colour and position labels. For index 1 it first resets m_mark2 to
        /// the level's first colour, and for index 1 or 2 it resets m_mark3 to the first position
        /// of that colour; the colour must be settled first because GetFirstPos reads m_mark2.
        /// Assumes m_mark2 and m_mark3 match config ids, since FirstOrDefault yields null
        /// otherwise.
        /// </summary>
        public void InitLabel(int index) 
        {
            Label_Level.text = string.Format(TeldeRia.Common.Data.GameGlobal.GetLang ( "{0}级" ), m_mark1);
            
            if (index == 1)
            {
                m_mark2 = GetFirstColor();
            }

            ColorData tmpC = this.CDList.Where(m => m.id == m_mark2).FirstOrDefault();
            Label_Color.text = GameGlobal.GetLang(tmpC.colorname);
            // The name label takes the selected colour. The config colour string is parsed as a
            // base-16 unsigned number.
            Label_Name.color = GlobalMethod.HexToColorEx(Convert.ToUInt32(tmpC.color, 16));
            if (index == 1 || index == 2)
            {
                m_mark3 = GetFirstPos();
            }

            PosClassData tmpD = this.PDList.Where(m => m.id == m_mark3).FirstOrDefault();
            Label_POS.text = GameGlobal.GetLang(tmpD.posname);
        }

        /// <summary>
        /// The button argument is ignored.
        /// </summary>
        public void OnClickCloseBtn(GameObject go)
        {
            SetAllfalse();
        }

        /// <summary>
        /// The highlight moves only when a previous level cell exists. Goodsid carries the level
        /// value given to SetData. Refresh(1) resets colour and position, rebuilds the three lists
        /// (which reassigns CurLevelButton to the new matching cell) and sends the request; the
        /// dropdown is then closed.
        /// </summary>
        public void OnClickLevelBtn(GameObject btn, object[] s)
        {
            SearchItemCell tmp = s[0] as SearchItemCell;
            if (null != this.CurLevelButton)
            {
                this.CurLevelButton.SetSeclected(false);
                this.CurLevelButton = tmp;
                this.CurLevelButton.SetSeclected(true);
            }
            m_mark1 = tmp.Goodsid;
            SetUpdate(1);
            Refresh(1);
            SetAllfalse();
        }

        /// <summary>
        /// Refresh(2) resets the position to the first one allowed for the new colour, rebuilds the
        /// lists and sends the request.
        /// </summary>
        public void OnClickColorBtn(GameObject btn, object[] s)
        {
            SearchItemCell tmp = s[0] as SearchItemCell;
            if (null != this.CurColorButton)
            {
                this.CurColorButton.SetSeclected(false);
                this.CurColorButton = tmp;
                this.CurColorButton.SetSeclected(true);
            }
            m_mark2 = tmp.Goodsid;
            SetUpdate(2);
            Refresh(2);
            SetAllfalse();
        }

        /// <summary>
        /// Refresh(3) only refreshes the labels and sends the request; no list is rebuilt.
        /// </summary>
        public void OnClickPosBtn(GameObject btn, object[] s)
        {
            SearchItemCell tmp = s[0] as SearchItemCell;
            if (null != this.CurPOSButton)
            {
                this.CurPOSButton.SetSeclected(false);
                this.CurPOSButton = tmp;
                this.CurPOSButton.SetSeclected(true);
            }
            m_mark3 = tmp.Goodsid;
            SetUpdate(3);
            Refresh(3);
            SetAllfalse();
        }

        /// <summary>
        /// Stores the goods id that the search button sends. Refresh(4) only refreshes the labels,
        /// so no request goes out here.
        /// </summary>
        public void OnClickNameBtn(GameObject btn, object[] s)
        {
            SearchItemCell tmp = s[0] as SearchItemCell;
            if (null != this.CurNameButton)
            {
                this.CurNameButton.SetSeclected(false);
                this.CurNameButton = tmp;
                this.CurNameButton.SetSeclected(true);
            }
            GoodNode temGN =  DataTableManager.Get<ConfigGoods>().GetGoodsXmlNodeByID( tmp.Goodsid );
            this.CurNameButton.SetColor(temGN);
            this.Label_Name.text = GameGlobal.GetLang(temGN.Title);
            this.m_mark4 = tmp.Goodsid;
            SetUpdate(4);
            Refresh(4);
            SetAllfalse();
        }

        /// <summary>
        /// Closes everything first so that at most one dropdown is open. It then shows the chosen
        /// panel with its background catcher and turns its arrow.
        /// </summary>
        public void SetActive(ButtonState State)
        {
            SetAllfalse();
            switch (State)
            {
                case ButtonState.LEVEL:
                    Closeobj[0].gameObject.SetActive(true);
                    this.BTN_Level_Arrow.transform.localRotation = Quaternion.Euler(0, 0, -90);
                    Panel_Level.SetActive(true);
                    break;

                case ButtonState.COLOR:
                    Closeobj[1].gameObject.SetActive(true);
                    this.BTN_Color_Arrow.transform.localRotation = Quaternion.Euler(0, 0, -90);
                    Panel_Color.SetActive(true);
                    break;

                case ButtonState.POS:
                    Closeobj[2].gameObject.SetActive(true);
                    this.BTN_POS_Arrow.transform.localRotation = Quaternion.Euler(0, 0, -90);
                    Panel_POS.SetActive(true);
                    break;

                case ButtonState.NAME:
                    Closeobj[3].gameObject.SetActive(true);
                    // The name arrow turns the opposite way from the other three, and its panel
                    // depends on NeedDouble from the last name list.
                    this.BTN_Name_Arrow.transform.localRotation = Quaternion.Euler(0, 0, 90);
                    if (!NeedDouble)
                    {
                        Panel_Name.SetActive(true);
                    }
                    else
                    {
                        Panel_Name2.SetActive(true);
                    }
                    break;
            }
        }

        /// <summary>
        /// Plays the UI sound on every call, so opening a dropdown through SetActive also plays it.
        /// </summary>
        public void SetAllfalse()
        {
            GlobalMethod.PlayUISound("ui_8", "ui");
            Panel_Level.SetActive(false);
            Panel_Color.SetActive(false);
            Panel_POS.SetActive(false);
            Panel_Name.SetActive(false);
            Panel_Name2.SetActive(false);
            for (int i = 0; i < Closeobj.Length; i++)
            {
                Closeobj[i].gameObject.SetActive(false);
            }
            BTN_Level_Arrow.transform.localRotation = Quaternion.Euler(0, 0, 0);
            BTN_Color_Arrow.transform.localRotation = Quaternion.Euler(0, 0, 0);
            BTN_POS_Arrow.transform.localRotation = Quaternion.Euler(0, 0, 0);
            BTN_Name_Arrow.transform.localRotation = Quaternion.Euler(0, 0, 0);
        }

        /// <summary>
        /// Case 1 stands for level, 2 for colour, 3 for position and 4 for name, the same numbers
        /// the click handlers pass. Any other value leaves all four flags NOT_UPDATE.
        /// </summary>
        public void SetUpdate(int btn)
        {
            SetAllNotUpdate();
            switch (btn)
            {
                case 1:
                    this.Level_UPDate = ButtonUpdateState.UPDATE;
                    break;
                case 2:
                    this.Color_UPDate = ButtonUpdateState.UPDATE;
                    break;
                case 3:
                    this.POSClass_UPDate = ButtonUpdateState.UPDATE;
                    break;
                case 4:
                    this.NameClass_UPDate = ButtonUpdateState.UPDATE;
                    break;
            }
        }

        public void SetAllNotUpdate()
        {
            this.Level_UPDate = ButtonUpdateState.NOT_UPDATE;
            this.Color_UPDate = ButtonUpdateState.NOT_UPDATE;
            this.POSClass_UPDate = ButtonUpdateState.NOT_UPDATE;
            this.NameClass_UPDate = ButtonUpdateState.NOT_UPDATE;
        }

        /// <summary>
        /// Uses the same type rule as the classify request. It sends the chosen goods id, the type,
        /// a fixed 1 and the colour choice, through BuyPageUI when present and otherwise through
        /// TradeNotice.
        /// </summary>
        private void OtherPlayerSellingGoodsRequest()
        {
            int typeInt = 0;
            if (BuyPageUI && BuyPageUI.gameObject.activeInHierarchy)
            {
                typeInt = 0;
            }
            else
            {
                typeInt = 1;
            }
            if(BuyPageUI != null)
			{
                BuyPageUI.OtherSellFabaoCiTiaoRequest(this.m_mark4, typeInt, 1, this.m_mark2);

            }else
			{
                TradeNotice.OtherSellFabaoCiTiaoRequest(this.m_mark4, typeInt, 1, this.m_mark2);
            }

		}

        /// <summary>
        /// One FaBaos config row: a level and its raw ColourPos entries, each of the form
        /// "colour:pos,pos,...".
        /// </summary>
        public class LevelData
        {
            public int level;
            public List<string> colorPos;
        }

        /// <summary>
        /// One ColourName row: an id, a language key and a hexadecimal colour string.
        /// </summary>
        public class ColorData
        {
            public int id;
            public string colorname = string.Empty;
            public string color = string.Empty;
        }

        /// <summary>
        /// One FaBaoName row: a position-class id and its language key.
        /// </summary>
        public class PosClassData
        {
            public int id;
            public string posname = string.Empty;
        }

        public class NameClassData
        {
            public int id;
            public string fabaoname = string.Empty;
        }

        /// <summary>
        /// Which dropdown a header click opens. NONE is the starting value.
        /// </summary>
        public enum ButtonState
        {
            NONE,
            LEVEL,
            COLOR,
            POS,
            NAME
        }

        /// <summary>
        /// Per-list flags set by SetUpdate; NONE holds until the first pick.
        /// </summary>
        public enum ButtonUpdateState
        {
            NONE,
            NOT_UPDATE,
            UPDATE
        }

    }
