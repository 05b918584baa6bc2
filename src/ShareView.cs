/*
 * Shows the share panel: a QR code for a share link, a share text and picture taken from the share
 * trigger config, and buttons that capture part of the screen and hand it to the SDK. The QR code
 * is encoded on a worker thread, which sets a flag that Update polls so the texture is created on
 * the main thread; the share buttons stay hidden until then. OnEnter fills the text either from
 * the event's fields or from a language key. Analytics hit points are sent on open, on cancel and
 * on one share button, keyed by the trigger ID.
 */
using System;
using System.Collections.Generic;
using TeldeRia.Common;
using TeldeRia.Network.EventSystem;
using System.Xml.Linq;
using UIFramework;
using UnityEngine;
using UnityEngine.UI;
using System.Threading;
using TeldeRia.Common.Data;
using TeldeRia.Common.Manager;
using TeldeRia.Util;

public class ShareView : BaseView
{
    /// <summary>
    /// 二维码中心图标
    /// </summary>
    public Texture2D Icon;

    /// <summary>
    /// One parsed Trigger entry: the picture path loaded into the background image, and the
    /// language key whose format string becomes the share text.
    /// </summary>
    private class ShareNode
    {
        public string imgPath;
        public string content;
    }

    /// <summary>
    /// Shared by every ShareView instance and filled through DicShareConfig on first access.
    /// </summary>
    static Dictionary<int, ShareNode> dicShareConfig = new Dictionary<int, ShareNode>();

    /// <summary>
    /// Lazily parses Config/ShareTrigger.xml into a map from id to entry. Loading is keyed on an
    /// empty dictionary, so a missing file, or one with no Trigger nodes, leaves it empty and the
    /// parse is retried on the next access. A Trigger without an id is stored under -1. A repeated
    /// id makes Dictionary.Add throw, which keeps the entries added so far and stops later retries.
    /// </summary>
    private static Dictionary<int, ShareNode> DicShareConfig
    {
        get
        {
            if (dicShareConfig.Count == 0)
            {
                XElement xml = GameGlobal.GetGameResXml("Config/ShareTrigger.xml");
                if (xml == null) return dicShareConfig;
                List<XElement> nodelist = GameGlobal.GetXElementList(xml, "Trigger");
                for (int i = 0; i < nodelist.Count; i++)
                {
                    ShareNode node = new ShareNode();
                    node.imgPath = GameGlobal.GetXElementAttributeStr(nodelist[i], "Pic", string.Empty, false);
                    node.content = GameGlobal.GetXElementAttributeStr(nodelist[i], "Des", string.Empty, false);
                    int id = GameGlobal.GetXElementAttributeInt(nodelist[i], "id", -1, false);
                    dicShareConfig.Add(id, node);
                }
            }

            return dicShareConfig;
        }
    }
    private Button btn_close;
    private Image img_share;//整体背景
    private Text txt_share;//游戏介绍
    private Button btn_weixin;//分享按钮微信
    private Button btn_pengyouquan;//分享按钮朋友圈
    private Button btn_weibo;//分享按钮微博
    private Toggle tgl_reminder;//不再提示
    private RawImage ri_qrcode;
    private string shareContent;//分享时获取的文字
    /// <summary>
    /// Side length in pixels of the square QR texture, and the row stride used when writing icon
    /// pixels into it.
    /// </summary>
    private int widthAndHeight = 256;

    Thread loadTexture;
    GameObject ShareBtns;
    Texture2D tex;
    byte[] texBytes;
    Color32[] textureColors;
    Color32[] texShareIconColor;
    int texShareIconWidth;
    /// <summary>
    /// Set by the worker thread once textureColors is ready; Update consumes and clears it on the
    /// main thread.
    /// </summary>
    bool isEndLoadTextureThread = false;
    string url;
    NetworkEventArgs arg;
    /// <summary>
    /// Analytics marker built in showContent and attached to the share-click hit points.
    /// </summary>
    string markTime = "0";

    /// <summary>
    /// Caches the child widgets by path and copies the icon's pixels and width into fields, so the
    /// worker thread reads only these plain values.
    /// </summary>
    void Awake()
    {
        btn_close = transform.Find("bg/btn_close").GetComponent<Button>();
        img_share = transform.Find("bg/bg").GetComponent<Image>();
        txt_share = transform.Find("bg/txt_share").GetComponent<Text>();
        ShareBtns = transform.Find("bg/ShareBtns").gameObject;
        btn_weixin = transform.Find("bg/ShareBtns/btn_weixin").GetComponent<Button>();
        btn_pengyouquan = transform.Find("bg/ShareBtns/btn_pengyouquan").GetComponent<Button>();
        btn_weibo = transform.Find("bg/ShareBtns/btn_weibo").GetComponent<Button>();
        tgl_reminder = transform.Find("bg/tgl_reminder").GetComponent<Toggle>();
        ri_qrcode = transform.Find("bg/ri_qrcode").GetComponent<RawImage>();

        // The icon is treated as square: its width serves as both dimensions in the overlay loop.
        // GetPixels32 requires the texture to be readable.
        texShareIconColor = Icon.GetPixels32();
        texShareIconWidth = Icon.width;

        txt_share.gameObject.SetActive(false);
    }

    /// <summary>
    /// Hooks up the button and toggle listeners, then starts QR generation; the listeners are added
    /// again each time StartEx runs.
    /// </summary>
    public override void StartEx()
    {
        base.StartEx();
        btn_close.onClick.AddListener(btnCloseCallback);
        btn_weixin.onClick.AddListener(btnWeixinCallback);
        btn_pengyouquan.onClick.AddListener(btnPengyouquanCallback);
        btn_weibo.onClick.AddListener(btnWeiboCallback);
        tgl_reminder.onValueChanged.AddListener(tglReminderChanged);

        launchLoadTextureThread();
    }
    /// <summary>
    /// Unity textures can only be built on the main thread, so this polls the worker's flag; the
    /// callback runs once for each completed generation.
    /// </summary>
    public void Update()
    {
        if (isEndLoadTextureThread)
        {
            loadTextureCallBack();
            isEndLoadTextureThread = false;
        }
    }

    /// <summary>
    /// Prepares a fresh QR code. It hides the share buttons until the code is shown and clears the
    /// cached screenshot so the next share captures anew. It then builds the link, whose query
    /// string carries the game, user, server, role and platform identifiers.
    /// </summary>
    void launchLoadTextureThread()
    {
        isEndLoadTextureThread = false;
        ShareBtns.SetActive(false);

        texBytes = null;

        url = string.Format("https://server-list.example/share?gid={0}&uid={1}&sid={2}&rid={3}&channel={4}",
            NKBaseSDK.GetGameID(),
            GameGlobal.Data.UserID,
            GameNetworkManager.ServerId,
            GameGlobal.Data.RoleID,
            SDKManager.Platform
            );
        loadTexture = new Thread(loadTextureThread);
        loadTexture.Start();
    }
    /// <summary>
    /// Runs off the main thread. If the icon is at least as wide as the QR code, or encoding yields
    /// nothing, it returns without setting the flag, so the QR image is not applied and the share
    /// buttons stay hidden. An exception is logged rather than propagated, with the same result.
    /// </summary>
    void loadTextureThread()
    {
        try
        {
            if (texShareIconWidth >= widthAndHeight)
                return;

            textureColors = Encode(url, widthAndHeight, widthAndHeight);
            if (textureColors == null || textureColors.Length <= 0)
                return;
            // Offset that centres the icon. Example: a 256-pixel code and a 64-pixel icon give xy
            // = 96, so icon pixel (j, k) lands at index (96 + j) * 256 + 96 + k.
            int xy = (widthAndHeight - texShareIconWidth) / 2;
            if (texShareIconColor != null)
            {
                for (int j = 0; j < texShareIconWidth; j++)
                {
                    for (int k = 0; k < texShareIconWidth; k++)
                    {
                        Color32 c = texShareIconColor[j * texShareIconWidth + k];
                        // Only mostly opaque icon pixels (alpha above 200) replace QR modules;
                        // transparent edges let the code show through.
                        if (c.a > 200)
                        {
                            textureColors[(xy + j) * widthAndHeight + xy + k] = c;
                        }
                    }
                }
            }

            // Set last, so Update sees the flag only after textureColors has been fully written.
            isEndLoadTextureThread = true;
        }
        catch (Exception e)
        {
            NKDebugTool.LogError("生成二维码失败：" + e.Message);
        }
    }
    /// <summary>
    /// Builds a new texture from the finished pixel array each time, shows it with a white tint and
    /// reveals the share buttons.
    /// </summary>
    void loadTextureCallBack()
    {
        // The image is kept fully transparent while its texture is swapped, then restored to
        // white.
        ri_qrcode.color = new Color(0, 0, 0, 0);
        Texture2D t2d = new Texture2D(widthAndHeight, widthAndHeight);
        t2d.SetPixels32(textureColors);
        t2d.Apply();
        ri_qrcode.texture = t2d;
        ri_qrcode.color = Color.white;
        ShareBtns.SetActive(true);
    }

    /// <summary>
    /// Casts the context to ShareContext. Whichever constructor was used, one of openArgs and
    /// ShareContent is left unset, and that choice picks the branch in showContent. The
    /// do-not-remind toggle is reset on every entry.
    /// </summary>
    public override void OnEnter(BaseContext context)
    {
        base.OnEnter(context);
        ShareContext shareContext = context as ShareContext;
        NetworkEventArgs e = shareContext.openArgs;
        shareContent = shareContext.ShareContent;
        txt_share.gameObject.SetActive(false);
        showContent(e);
        tgl_reminder.isOn = false;
    }

    /// <summary>
    /// Trigger ID of the last event-driven open; the cancel and click hit points read it.
    /// </summary>
    int iShareid;

    /// <summary>
    /// With event arguments, fields[0] is the trigger ID and fields[1] is a number used as a goods
    /// ID, a monster ID or a plain format argument. Without them, the text is the localised
    /// ShareContent. An ID missing from the config leaves the previous text and picture in place.
    /// </summary>
    void showContent(NetworkEventArgs e)
    {
        // Defaults for the manual path. ID 3 matches no hit-point case below, so e.fields is never
        // read when e is null.
        int shareID = 3;
        int inumber = 999;
        if (e != null)
        {
            //弹出自动分享界面的时候，会带一个参数，这个参数是触发该自动分享的ID，这些ID都会在Sharetrigger.xml这个表里面配置
            //然后从表格里面去取对应的图片默认来进行显示
            arg = e;
            shareID = Convert.ToInt32(e.fields[0]);
            inumber = Convert.ToInt32(e.fields[1]);
            iShareid = shareID;
            ShareNode node;
            if (DicShareConfig.TryGetValue(shareID, out node))
            {
                // For IDs above 999 the number is a goods ID, and the goods title is inserted
                // wrapped in a rich-text color tag that uses the goods' color.
                if (shareID > 999)
                {
                    GoodNode gNode = DataTableManager.Get<ConfigGoods>().GetGoodsXmlNodeByID(inumber);
                    txt_share.text = string.Format(GameGlobal.GetLang(node.content), string.Format("<color={0}>{1}</color>", gNode.GoodsColor, GameGlobal.GetLang(gNode.Title)));
                }
                else if (shareID == 8)
                {
                    MonsterNode gNode = DataTableManager.Get<ConfigMonsters>().GetMonsterXmlNodeByID(inumber);
                    txt_share.text = string.Format(GameGlobal.GetLang(node.content), GameGlobal.GetLang(gNode.SName));
                }
                else if (shareID == 16)
                {
                    txt_share.text = string.Format(GameGlobal.GetLang(node.content), GameGlobal.GetLang("宠物名字XXX"));
                }
                else
                {
                    txt_share.text = string.Format(GameGlobal.GetLang(node.content), inumber);
                }

                LanguagesManager.Instance.OnLoadSprite(img_share, "bigimage", node.imgPath);//载入分享大图

                // Written to GameGlobalData only when the ID is found in the config.
                GameGlobalData.ShareID = shareID;
            }
        }
        else
        {
            txt_share.text = GameGlobal.GetLang(shareContent);
        }
        txt_share.gameObject.SetActive(true);

        //埋点
        markTime = GameGlobal.Data.roleData.RoleID + (TimeManager._GetCorrectLocalTimeTick()).ToString();

        // Sends an open hit point for the tracked trigger IDs. Cases 17, 18 and 20 read fields[2]
        // and case 1 reads fields[1], so those triggers must supply that many fields.
        switch (shareID)
        {
            case 17:
                NKBaseSDK.StartHitPoint("Share", "OpenShare17",
                    string.Format("分享界面弹出--第一次获得紫色装备###ID={0}", e.fields[2]));
                break;
            case 18:
                NKBaseSDK.StartHitPoint("Share", "OpenShare18",
                    string.Format("分享界面弹出--第一次获得7绝词条的紫色装备###ID={0}", e.fields[2]));
                break;
            case 20:
                NKBaseSDK.StartHitPoint("Share", "OpenShare20",
                    string.Format("分享界面弹出--第一次获得神兽(极品宠物)###ID={0}", e.fields[2]));
                break;
            case 22:
                NKBaseSDK.StartHitPoint("Share", "OpenShare22",
                    string.Format("分享界面弹出--仙域战场，获胜方积分第一名(仙域战场)"));
                break;
            case 1:
                NKBaseSDK.StartHitPoint("Share", "OpenShare1",
                    string.Format("分享界面弹出--抢红包金额###CoinNum={0}", e.fields[1]));
                break;
            case 99:
                NKBaseSDK.StartHitPoint("Share", "OpenShare99",
                    string.Format("分享界面弹出--手动分享"));
                break;

        }

    }

    /// <summary>
    /// 关闭按钮
    /// </summary>
    void btnCloseCallback()
    {
        //埋点
        if (arg != null)
        {
            // Cancel hit points are sent only after an event-driven open, keyed by the trigger ID
            // stored in showContent.
            switch (iShareid)
            {
                case 17:
                    NKBaseSDK.StartHitPoint("Share", "CancelShare17",
                    string.Format("取消分享--第一次获得紫色装备###ID={0}", arg.fields[2]));
                    break;
                case 18:
                    NKBaseSDK.StartHitPoint("Share", "CancelShare18",
                        string.Format("取消分享--第一次获得7绝词条的紫色装备###ID={0}", arg.fields[2]));
                    break;
                case 20:
                    NKBaseSDK.StartHitPoint("Share", "CancelShare20",
                        string.Format("取消分享--第一次获得神兽(极品宠物)###ID={0}", arg.fields[2]));
                    break;
                case 22:
                    NKBaseSDK.StartHitPoint("Share", "CancelShare22",
                        string.Format("取消分享--仙域战场，获胜方积分第一名(仙域战场)"));
                    break;
                case 1:
                    NKBaseSDK.StartHitPoint("Share", "CancelShare1",
                        string.Format("取消分享--抢红包金额###CoinNum={0}", arg.fields[1]));
                    break;
                case 99:
                    NKBaseSDK.StartHitPoint("Share", "CancelShare99",
                        string.Format("取消分享--手动分享"));
                    break;
            }
        }

        GlobalMethod.PlayUISound("ui_8", "ui");
        UISystem.CloseView(UIType.Share);

        // bNotRemind mirrors the toggle, and it is acted on only here, when the view closes.
        if (bNotRemind)
        {
            //发送服务器不在弹出
            GameNetworkManager.CancelShareAutoPop();
        }
    }

    /// <summary>
    /// 分享给微信朋友
    /// </summary>
    void btnWeixinCallback()
    {
        GlobalMethod.PlayUISound("ui_5", "ui");
        // Every share button goes through share; only the pengyouquan handler also sends click hit
        // points.
        share("weixin");
    }

    /// <summary>
    /// 分享给微信朋友圈
    /// </summary>
    void btnPengyouquanCallback()
    {
        GlobalMethod.PlayUISound("ui_5", "ui");
        share("pengyouquan");

        //埋点
        if (arg != null)
        {
            // Click events carry the same markTime value that was computed when the panel opened.
            switch (iShareid)
            {
                case 17:
                    NKBaseSDK.StartHitPoint("Share", "ClickShare17",
                        string.Format("点击facebook分享--第一次获得紫色装备###ID={0}###MarkTime={1}", arg.fields[2], markTime));
                    break;
                case 18:
                    NKBaseSDK.StartHitPoint("Share", "ClickShare18",
                        string.Format("点击facebook分享--第一次获得7绝词条的紫色装备###ID={0}###MarkTime={1}", arg.fields[2], markTime));
                    break;
                case 20:
                    NKBaseSDK.StartHitPoint("Share", "ClickShare20",
                        string.Format("点击facebook分享--第一次获得神兽(极品宠物)###ID={0}###MarkTime={1}", arg.fields[2], markTime));
                    break;
                case 22:
                    NKBaseSDK.StartHitPoint("Share", "ClickShare22",
                        string.Format("点击facebook分享--仙域战场，获胜方积分第一名(仙域战场)###MarkTime={0}", markTime));
                    break;
                case 1:
                    NKBaseSDK.StartHitPoint("Share", "ClickShare1",
                        string.Format("点击facebook分享--抢红包金额###CoinNum={0}###MarkTime={1}", arg.fields[1], markTime));
                    break;
                case 99:
                    NKBaseSDK.StartHitPoint("Share", "ClickShare99",
                        string.Format("点击facebook分享--手动分享###MarkTime={0}", markTime));
                    break;
            }
        }
    }

    /// <summary>
    /// 分享到微博
    /// </summary>
    void btnWeiboCallback()
    {
        GlobalMethod.PlayUISound("ui_5", "ui");
        share("weibo");
    }



    Coroutine crt_share;
    /// <summary>
    /// 处理分享的接口
    /// </summary>
    /// <param name="textureType">分享渠道类型</param>
    void share(string textureType)
    {
        // Publishes hideFlyMsg for HintMsgView before any platform branch runs.
        TeldeRia.Common.EvnetSystem.LogicEvnetSystem.Publish("hideFlyMsg", "HintMsgView");

        // The Windows player shows a not-available hint and closes the view. The Windows editor
        // skips the capture, calls the share-done and task/progress network methods directly, then
        // closes. All other platforms capture the screenshot or reuse the cached one.
        if (Application.platform == RuntimePlatform.WindowsPlayer)
        {
            HintMsgView.Hint(TeldeRia.Common.Data.GameGlobal.GetLang("桌面端暂未开放此功能"));
            UISystem.CloseView(UIFramework.UIType.Share);
        }
        else if (Application.platform == RuntimePlatform.WindowsEditor)
        {
            GameNetworkManager.ShareDone();
            GameNetworkManager.GetProcessTaskData(3);
            GameNetworkManager.GetProcessRealityData(5);
            UISystem.CloseView(UIFramework.UIType.Share);
        }
        else
        {
            // The first share captures the screen, and later shares reuse the cached PNG until
            // StartEx clears it. Any capture still pending is stopped, so only one runs at a time.
            if (texBytes == null)
            {
                if (coroutine != null)
                    StopCoroutine(coroutine);
                coroutine = StartCoroutine(screenshot(textureType));
            }
            else
            {
                shareTexture(texBytes, textureType);
            }
        }
    }

    /// <summary>
    /// Handle of the pending capture coroutine; cleared when the capture finishes.
    /// </summary>
    Coroutine coroutine;

    /// <summary>
    /// 截图
    /// </summary>
    System.Collections.IEnumerator screenshot(string textureType)
    {
        // ReadPixels must run after rendering completes, hence the wait for end of frame.
        yield return new WaitForEndOfFrame();
        // The capture region is 990×466 scaled, centred horizontally and shifted 64 scaled units
        // up from the centre, since screen Y grows upwards. Example: scale 1 on a 1920×1080 screen
        // gives x = 465 and y = 540 + 64 − 233 = 371.
        int wid = (int)(990f * MainGame.scaleFactor);
        int hei = (int)(466f * MainGame.scaleFactor);
        tex = new Texture2D(wid, hei, TextureFormat.RGB24, false);
        tex.ReadPixels(new Rect(Screen.width / 2 - wid / 2,
            Screen.height / 2 + 64f * MainGame.scaleFactor - hei / 2, wid, hei), 0, 0);
        tex.Apply();
        texBytes = tex.EncodeToPNG();
        shareTexture(texBytes, textureType);
        coroutine = null;
    }

    /// <summary>
    /// Writes the PNG to a fixed file under persistentDataPath, overwriting any earlier one. It
    /// then passes that path, the game name and the current share text to
    /// SDKManager.ShareSomething.
    /// </summary>
    void shareTexture(byte[] texBytes, string textureType)
    {
        NKDebugTool.Log("分享二维码：" + (texBytes != null ? texBytes.Length : 0));
        System.IO.File.WriteAllBytes(Application.persistentDataPath + "/shareImage.png", texBytes);

        string texPath = Application.persistentDataPath + "/shareImage.png";
        SDKManager.ShareSomething("Facebook", texPath, NKBaseSDK.GetGameName(), txt_share.text, "http://www.game.example");
    }

    /// <summary>
    /// 不再提示
    /// </summary>
    /// <param name="b"></param>
    void tglReminderChanged(bool b)
    {
        GlobalMethod.PlayUISound("ui_10", "ui");
        // Only recorded here; btnCloseCallback acts on it.
        bNotRemind = b;
    }
    bool bNotRemind;

    /// <summary>
    /// 编码
    /// </summary>
    /// <param name="textForEncoding"></param>
    /// <param name="width"></param>
    /// <param name="height"></param>
    /// <returns></returns>
    private Color32[] Encode(string textForEncoding, int width, int height)
    {
        // The ZXing writer yields a width×height Color32 array with no quiet-zone margin and
        // encodes the URL as UTF-8. That size has to match widthAndHeight for the icon indexing
        // and for SetPixels32.
        var writer = new ZXing.BarcodeWriter
        {
            Format = ZXing.BarcodeFormat.QR_CODE,
            Options = new ZXing.QrCode.QrCodeEncodingOptions
            {
                Height = height,
                Width = width,
                Margin = 0,
                CharacterSet = "UTF-8"

            }
        };
        return writer.Write(textForEncoding);
    }
}
