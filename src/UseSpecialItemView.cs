/*
 * Shows a special item before it is used. OnPreEnter reads the item id and a '|'-separated
 * resource string, the root scales in and then the use button, and a guide marker appears for
 * low-level roles. Loading of the item icon and an optional particle effect waits for two flags,
 * one set by the open-done notification and one by parsing the paths, so whichever comes second
 * starts it. Pressing use shrinks the view, then uses the item and pops the view, resetting the
 * flags so the next opening waits again.
 */
using DG.Tweening;
using TeldeRia.Common;
using TeldeRia.Common.Data;
using TeldeRia.Common.EvnetSystem;
using TeldeRia.Common.Manager;
using TeldeRia.Common.Resource;
using UIFramework;
using UnityEngine;
using UnityEngine.UI;

public class UseSpecialItemContext : BaseContext
{
    public int ItemId;
    public string ResourcePath;

    /// <summary>
    /// Carries the item id and a resource string of up to three '|'-separated parts: title, tips
    /// and effect.
    /// </summary>
    public UseSpecialItemContext(int itemId, string resourcePath) : base(UIType.UseSpecialItemView)
    {
        ItemId = itemId;
        ResourcePath = resourcePath;
    }
}

public class UseSpecialItemView : BaseView
{
    private Transform _UIRoot;
    private Transform _bg;
    private Button _btnUse;
    private Image _imgTitle;
    private Text _txtTips;
    private Image _imgItem;
    private Transform _guide;
    private GameObject _effectObj;
    private string _titlePath;
    private string _tipsPath;
    private string _effectPath;
    private int _itemId;
    private int _sortingOrder;
    private bool _openDone;
    private bool _hasResourcePath;
    private string ABpatch = string.Empty;

    private void Awake()
    {
        _UIRoot = transform.Find("UIRoot");
        _bg = _UIRoot.Find("Bg");
        _imgItem = _bg.Find("ItemIcon").GetComponent<Image>();
        _btnUse = transform.Find("BtnUse").GetComponent<Button>();
        _imgTitle = _UIRoot.Find("Title").GetComponent<Image>();
        _txtTips = _UIRoot.Find("txt_Tips").GetComponent<Text>();
        _guide = _btnUse.transform.Find("Guide");
        notifyOpenDone += () =>
        {
             // The sorting order is read once the view reports it is open, so the effect layers
             // can be placed relative to it.
             _sortingOrder = transform.GetComponent<Canvas>().sortingOrder;
            _openDone = true;
            TryLoadResources();
        };
    }

    public override void StartEx()
    {
        _btnUse.onClick.AddListener(OnClickUse);
        EventTriggerListener.Get(_btnUse.gameObject).onDown = delegate
        {
            GlobalMethod.PlayUISound("ui_5", "ui");
        };
    }

    private void Update()
    {
    }

    public override void OnPreEnter(BaseContext context)
    {
        base.OnPreEnter(context);
        UseSpecialItemContext useContext = context as UseSpecialItemContext;
        _itemId = useContext.ItemId;
        GetResourcePaths(useContext.ResourcePath);
        TryLoadResources();
        _imgItem.gameObject.SetActive(true);
        _imgTitle.gameObject.SetActive(false);
        _txtTips.gameObject.SetActive(false);

        _btnUse.interactable = true;
        _UIRoot.DOScale(1, 0.3f).OnComplete(ShowBtnUse);
    }
    private int showGuideLev = -1;
    private void GetResourcePaths(string paths)
    {
        // Missing trailing parts become empty strings, so "t|p" gives title t, tips p and no
        // effect; more than three parts fall to the last branch and clear all three.
        var tmp = paths.Split('|');
        if (tmp.Length == 3)
        {
            _titlePath = tmp[0];
            _tipsPath = tmp[1];
            _effectPath = tmp[2];
        }
        else if (tmp.Length == 2)
        {
            _titlePath = tmp[0];
            _tipsPath = tmp[1];
            _effectPath = string.Empty;
        }
        else if (tmp.Length == 1)
        {
            _titlePath = tmp[0];
            _tipsPath = string.Empty;
            _effectPath = string.Empty;
        }
        else
        {
            _titlePath = string.Empty;
            _tipsPath = string.Empty;
            _effectPath = string.Empty;
        }
        _hasResourcePath = true;
    }

    private void TryLoadResources()
    {
        if (!_openDone || !_hasResourcePath)
        {
            return;
        }
        // The effect is skipped in low-memory mode or when no effect part was given; the bundle
        // path is kept so OnDestroy can drop the request.
        if(!TeldeRia.Common.Data.GameGlobal.ISLowMemory && _effectPath != string.Empty)
        {
            NKAssetBundleLoadMgr.Instance.OnRegistCallBack("specialeffect/" + _effectPath, (request) => {
                ABpatch = request.m_path;
                _effectObj = Object.Instantiate(request.m_loadObj) as GameObject;
                GlobalMethod.EffectShowOrHideByQualityOrLowMemory(_effectObj);
                _effectObj.transform.SetParent(_bg);
                _effectObj.transform.localPosition = Vector3.zero;
                _effectObj.transform.localScale = Vector3.one * 100;
                _effectObj.transform.localRotation = Quaternion.Euler(Vector3.zero);
                _effectObj.SetActive(true);

                // Inside the "caihong" node, children whose names contain "fazheng" sit at the
                // view's own sorting order, while the node itself and its other children sit one
                // above it.
                var _chookEff = _effectObj.transform.Find("caihong");
                if (_chookEff != null)
                {
                    this.SetEffectOrder(_chookEff.transform, _sortingOrder + 1);
                    for (int i = 0; i < _chookEff.childCount; i++)
                    {
                        Transform childEff = _chookEff.GetChild(i);
                        if (childEff.name.Contains("fazheng"))
                        {
                            this.SetEffectOrder(childEff, _sortingOrder);
                        }
                        else
                        {
                            this.SetEffectOrder(childEff, _sortingOrder + 1);
                        }
                    }
                }
            }, false);
        }
        GoodNode item = DataTableManager.Get<ConfigGoods>().GetGoodsXmlNodeByID(_itemId);
        if (item != null)
        {
             MeltaZoLoadAysnMgr.Instance.OnLoadSpriteCall(_imgItem, "SpecialItem", item.IconCode, true, (req) => {
                 _imgItem.gameObject.SetActive(true);
             });
        }
    }

    private void SetEffectOrder(Transform effectTrans, int value)
    {
        ParticleSystem effectPS = effectTrans.GetComponent<ParticleSystem>();
        if (effectPS != null)
        {
            Renderer renderer = effectPS.GetComponent<Renderer>();
            if (renderer != null)
            {
                renderer.sortingOrder = value;
            }
        }
    }

    private void OnClickUse()
    {
        // For this one item id the camera first snaps to the role and is set to a fixed forward
        // view.
        if(_itemId == 99000004)
        {
            MainGame.currentMainGame.CameraControll.CameraFollowImmediately(GameGlobal.Data.RoleID);
            
            MainGame.currentMainGame.CameraControll.SetCameraToForward2(18f, 12f, new Vector3(0.2f, 0f, 1f));
        }
        // The button is disabled at once, so a second click during the 0.3-second shrink cannot
        // start another exit.
        _btnUse.interactable = false;
        _guide.gameObject.SetActive(false);
        _btnUse.transform.DOScale(0, 0.3f);
        _UIRoot.DOScale(0, 0.3f).OnComplete(OnCompleteExitTween);
    }

    private void ShowBtnUse()
    {
        _btnUse.transform.DOScale(1, 0.3f).OnComplete(() =>
        {
            if (ShowGuide())
            {
                _guide.gameObject.SetActive(true);
            }
        });
    }

    private void OnCompleteExitTween()
    {
        // The item is used only after the shrink ends, and the flags are cleared so
        // TryLoadResources waits for both again on the next opening.
        Destroy(_effectObj);
        _openDone = false;
        _hasResourcePath = false;
        _effectObj = null;
        _imgTitle.gameObject.SetActive(false);
        _txtTips.gameObject.SetActive(false);
        _imgItem.gameObject.SetActive(false);
        GlobalMethod.ToUseGoods(_itemId, true);
        UISystem.Pop(UIType.UseSpecialItemView);
    }

    private bool ShowGuide()
    {
        // The level limit is read once and cached, and an empty config value gives 30; with that
        // default a level-30 role sees the guide and a level-31 role does not.
        if (showGuideLev == -1)
        {
            var temp = DataTableManager.Get<ConfigSystemParams>().GetValueByName("SpecialItemGuideLevel");
            showGuideLev = temp != string.Empty ? int.Parse(temp) : 30;
        }
        return GameGlobal.Data.roleData.Level <= showGuideLev;
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        // Releases the effect bundle request only if one was registered.
        if (!string.IsNullOrEmpty(ABpatch))
        {
            NKAssetBundleLoadMgr.Instance.RemoveLoadRequestByDic(ABpatch);
        }
    }
}
