/*
 * Shows a ScanData object as a QR code: OnEnter serializes it to JSON, sets the title and
 * description by its type, and starts generateQCode, which encodes the JSON, overlays Icon at the
 * centre and displays the result. Awake must find the child widgets before StartEx and OnEnter use
 * them.
 */
using System.Collections;
using System.Collections.Generic;
using TeldeRia.Common.Data;
using UIFramework;
using UnityEngine;
using UnityEngine.UI;
using ZXing;
using ZXing.QrCode;
using ZXing.QrCode.Internal;

public class QRCodeLoginContext : BaseContext
{
    /// <summary>
    /// The ScanData is stored on ViewType.Data, where QRCodeLoginView.OnEnter reads it back with an
    /// as-cast.
    /// </summary>
    public QRCodeLoginContext(ScanData scanData) : base(UIType.QRCodeLoginView)
    {
        ViewType.Data = scanData;
    }
}

public class QRCodeLoginView : BaseView
{
    /// <summary>
    /// GetPixel is called on this texture, so Unity requires it to be readable.
    /// </summary>
    public Texture2D Icon;
    private Button btn_close;
    private RawImage ri_qrcode;
    private ScanData scanData;
    private string strScanCode;
    private Text title;
    private Text description;

    private void Awake()
    {
        btn_close = transform.Find("bg/btn_close").GetComponent<Button>();
        ri_qrcode = transform.Find("bg/ri_qrcode").GetComponent<RawImage>();
        title = transform.Find("bg/title").GetComponent<Text>();
        description = transform.Find("bg/describe/Text2").GetComponent<Text>();
    }

    public override void StartEx()
    {
        base.StartEx();
        btn_close.onClick.AddListener(btnCloseCallback);
    }

    /// <summary>
    /// All the work happens before the single yield, so StartCoroutine completes the texture within
    /// the OnEnter call.
    /// </summary>
    private IEnumerator generateQCode()
    {
        // Kept invisible until the new texture is assigned.
        ri_qrcode.color = new Color(0, 0, 0, 0);

        var qrS = 256;
        var encoded = new Texture2D(qrS, qrS, TextureFormat.RGBA32, false);
        var color32 = Encode(strScanCode, encoded.width, encoded.height);
        encoded.SetPixels32(color32);

        var iconS = 50f;

        // Centres the 50-pixel icon: (256 - 50) / 2 = 103, so it covers pixels 103 to 152 on both
        // axes.
        var startI = (qrS - (int)iconS) / 2;
        for(int i = 0; i< iconS; i++)
        {
            for (int j = 0; j < iconS; j++)
            {
                var texX = Icon.width;

                // Scales into the icon: with a 100-pixel-wide icon, i = 25 samples column (25 /
                // 50) * 100 = 50.
                var c = Icon.GetPixel((int)((i / iconS) * texX), (int)((j / iconS) * texX));
                if (c.a == 0)
                {
                    c = Color.white;
                }

                encoded.SetPixel(startI + i, startI + j, c);
            }
        }
      
        // SetPixels32 and SetPixel only change the CPU copy, and Apply uploads it before display.
        encoded.Apply();
        ri_qrcode.texture = encoded;
        ri_qrcode.color = Color.white;

        yield return null;
    }

    public override void OnEnter(BaseContext context)
    {
        base.OnEnter(context);

        scanData = context.ViewType.Data as ScanData;

        strScanCode = JsonUtility.ToJson(scanData);

        if (string.Equals(scanData.type, "pay_pc"))
        {
            title.text = GameGlobal.GetLang("请使用移动端扫码支付");
            description.text = GameGlobal.GetLang("按钮扫码支付");
        }
        else if(string.Equals(scanData.type, "login_pc"))
        {
            title.text = GameGlobal.GetLang("请使用移动端扫码登陆");
            description.text = GameGlobal.GetLang("按钮扫码登陆");
        }
        else
        {
            title.text = GameGlobal.GetLang("请使用移动端扫码");
            description.text = GameGlobal.GetLang("按钮扫码");
        }

        StartCoroutine(generateQCode());
    }

    private void btnCloseCallback()
    {
        GlobalMethod.PlayUISound("ui_8", "ui");

        //关闭界面
        UISystem.CloseView(UIType.QRCodeLoginView, false);

        // Only on the macOS player does closing also start an SDK login.
        if(Application.platform == RuntimePlatform.OSXPlayer)
        {
            NKBaseSDK.login("testline", "testserver");
        }
    }

    /// <summary>
    /// Renders the text as a QR code of the given size with no quiet zone, encoded as UTF-8.
    /// </summary>
    private Color32[] Encode(string textForEncoding, int width, int height)
    {
        var writer = new BarcodeWriter
        {
            Format = BarcodeFormat.QR_CODE,
            Options = new QrCodeEncodingOptions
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
