/*
 * Drives the loading screen shown during updates. On wake it fetches four background pictures and
 * a sound, each from a local cache folder if present and otherwise from the web resource folder.
 * Update then cross-fades the pictures every seven seconds and loops the sound with volume fades.
 * Downloaded pictures collect in a list as each request finishes, and the sound starts once its
 * clip arrives. Callers set the progress slider, the cost-time text and a static background picked
 * by name, whose sprites are cached by name so each is built once.
 */
using System.Collections.Generic;
using System.Text;
using TeldeRia.Common;
using TeldeRia.Common.Data;
using TeldeRia.Common.Resource;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public class UpdateLoadingGameView : MonoBehaviour
{
    private enum AudioSourceFadeType
    {
        None,
        FadeIn,
        FadeOut
    }

    private ClickWaterWaveEffect clickWaterWaveEffect;

    private Slider slider;

    private Text text;

    private Slider slider2;

    private Text text2;

    private Text textCosttime;

    private float slider2Value;

    private float speed = 1f;

    private int step;
    private Image image;
    private Image image2;
    private ColorFade colorFade;
    private ColorFade colorFade2;
    private readonly Dictionary<string, Sprite> _dicImageSprites = new Dictionary<string, Sprite>();
    private AudioSource audioSource;
    private AudioSourceFadeType audioSourceFadeType = AudioSourceFadeType.None;
    public float m_ScreenW;
    public float m_ScreenH;
    /// <summary>
    /// Time of the last picture swap; both the six-second ripple and the seven-second swap in
    /// Update count from it.
    /// </summary>
    private float changeTexturesTime = 0;
    private int changeTextureIndex = 0;
    /// <summary>
    /// Time the sound last started; the fade-out and restart points are measured from it.
    /// </summary>
    private float audioSourceTime = 0f;
    /// <summary>
    /// Set only once a clip has arrived, so Update leaves the audio timing alone until then.
    /// </summary>
    private bool playAudio = false;
    void Awake()
    {
        audioSource = transform.GetComponent<AudioSource>();
        clickWaterWaveEffect = transform.parent.GetComponent<ClickWaterWaveEffect>();
        slider = transform.Find("Slider").GetComponent<Slider>();
        text = transform.Find("Text").GetComponent<Text>();
        slider2 = transform.Find("Slider2").GetComponent<Slider>();
        text2 = transform.Find("Text2").GetComponent<Text>();
        image = transform.Find("Image").GetComponent<Image>();
        image2 = transform.Find("Image2").GetComponent<Image>();
        colorFade = image.GetComponent<ColorFade>();
        colorFade2 = image2.GetComponent<ColorFade>();
        textCosttime = transform.Find("CostTimeTxt").GetComponent<Text>();
        textCosttime.text = string.Empty;
        //设置加载背景
        DownLoadingFiles("1.png", false);
        DownLoadingFiles("2.png", false);
        DownLoadingFiles("3.png", false);
        DownLoadingFiles("4.png", false);
        // The sound goes to a separate callback, which plays it instead of adding it to the
        // picture list.
        DownLoadingFiles("DownloadSound.mp3", true);
        changeTexturesTime = 0;
    }

    void Start()
    {

    }

    private void loadLanguageAsset()
    {
        Object obj = null;
        obj = Resources.Load("xml/ConfigLocalicationAtlas");
        if (obj != null)
        {
            var datamng = obj as IConfigBaseData;
            if (datamng != null)
            {
                datamng.InitConfigData();
            }
            Debug.LogError("----" + datamng);
        }
    }
    public void SetSlideActive(bool active)
    {
        if (slider != null)
        {
            slider.gameObject.SetActive(active);
        }
    }
    void DownLoadingFiles(string filename, bool isAudioClip)
    {
        WWWUpdateRequest req = new WWWUpdateRequest();
        string path = string.Empty;
        string LoadingPath = Application.persistentDataPath + "/LoadingFiles/" + filename;
        string DownLoadingPath = GameModule.UpdateGame.BuildPath._Instance.WebResourcesFolder + "LoadingAssets/ChineseSimplified/" + filename;
        // A copy in the persistent LoadingFiles folder wins over the remote URL, so nothing is
        // fetched from the web when the file is already on the device.
        if (System.IO.File.Exists(LoadingPath))
        {
            path = LoadingPath;
        }
        else
        {
            path = DownLoadingPath;
        }
        req.m_Url = path;
        if (isAudioClip)
        {
            req.RegisterCallBack(WWWDownDoneAudio);
        }
        else
        {
            req.RegisterCallBack(WWWDownDone);
        }
        req.StartLoad();
    }
    void WWWDownDoneAudio(WWWUpdateRequest wwwreq)
    {
        // Success and failure both end with Stop on the request; on failure the URL is reported as
        // a "downloadingasseterror" hit point and nothing plays.
        if (string.IsNullOrEmpty(wwwreq.m_WWWError))
        {
            if (wwwreq.m_CurWWW != null)
            {
                AudioClip AudioClipBytes = wwwreq.m_CurWWW.GetAudioClip();
                if (AudioClipBytes != null && audioSource != null)
                {
                    audioSource.clip = AudioClipBytes;
                    audioSource.loop = false;
                    // Starting at volume zero and switching to fade-in lets Update raise the
                    // volume to full over about seven seconds.
                    audioSource.volume = 0;
                    playAudio = true;
                    audioSourceTime = Time.time;
                    audioSource.Play();
                    AudioSourceFadeIn();
                }
            }
        }
        else
        {
            List<NKBaseSDK.MessageContent> sendmsg = new List<NKBaseSDK.MessageContent>();
            NKBaseSDK.MessageContent content = new NKBaseSDK.MessageContent("downloadingasseterror", wwwreq.m_Url);
            sendmsg.Add(content);
            NKBaseSDK.HitPoint("downloadingasseterror", sendmsg);
        }
        wwwreq.Stop();
    }
    void WWWDownDone(WWWUpdateRequest wwwreq)
    {
        if (string.IsNullOrEmpty(wwwreq.m_WWWError))
        {
            if (wwwreq.m_CurWWW != null)
            {
                Texture2D texture2d = wwwreq.m_CurWWW.texture;
                if (texture2d != null)
                {
                    Sprite sprite = Sprite.Create(texture2d, new Rect(0, 0, texture2d.width, texture2d.height), new Vector2(texture2d.width / 2, texture2d.height / 2));
                    if (sprite != null)
                    {
                        // Sprites are appended as each download completes, so the list order
                        // follows completion, not the order of the requests.
                        textures.Add(sprite);
                    }
                }
            }
        }
        else
        {
            List<NKBaseSDK.MessageContent> sendmsg = new List<NKBaseSDK.MessageContent>();
            NKBaseSDK.MessageContent content = new NKBaseSDK.MessageContent("downloadingasseterror", wwwreq.m_Url);
            sendmsg.Add(content);
            NKBaseSDK.HitPoint("downloadingasseterror", sendmsg);
        }
        wwwreq.Stop();
    }
    void SaveFile(string path, byte[] bytes)
    {
        Debug.Log(path);
        System.IO.FileStream fs = new System.IO.FileStream(path, System.IO.FileMode.Create);
        fs.Write(bytes, 0, bytes.Length);
        fs.Close();
        fs.Dispose();
    }
    private void AudioSourceFadeIn()
    {
        audioSourceFadeType = AudioSourceFadeType.FadeIn;
    }

    private void AudioSourceFadeOut()
    {
        audioSourceFadeType = AudioSourceFadeType.FadeOut;
    }
    void Update()
    {
        switch (audioSourceFadeType)
        {
            case AudioSourceFadeType.FadeIn:
                if (audioSource != null)
                {
                    // Volume moves by deltaTime/7 per frame, so a full fade takes about seven
                    // seconds; at 60 fps that is roughly 0.0024 per frame.
                    var value = audioSource.volume + Time.deltaTime / 7;
                    if (value > 1)
                    {
                        audioSourceFadeType = AudioSourceFadeType.None;
                        value = 1;
                    }
                    audioSource.volume = value;
                }
                break;
            case AudioSourceFadeType.FadeOut:
                if (audioSource != null)
                {
                    var value = audioSource.volume - Time.deltaTime / 7;

                    if (value < 0)
                    {
                        audioSourceFadeType = AudioSourceFadeType.None;
                        value = 0;
                    }
                    audioSource.volume = value;
                }
                break;
        }

        if (playAudio)
        {
            // This window is true for about one frame, the one where time passes 68 seconds after
            // the start, so fade-out is triggered once and finishes near 75 seconds, when the clip
            // restarts with a new fade-in.
            if (audioSourceTime + 68 < Time.time && audioSourceTime + 68 + Time.deltaTime > Time.time)
            {
                AudioSourceFadeOut();
            }

            if (audioSourceTime + 75 < Time.time)
            {
                audioSourceTime = Time.time;
                audioSource.Play();
                AudioSourceFadeIn();
            }
        }

        // The same one-frame window, one second before each swap, starts a ripple at the screen
        // centre; Screen sizes are halved with integer division, so 1920x1080 gives (960, 540).
        if (changeTexturesTime + 6 < Time.time && changeTexturesTime + 6 + Time.deltaTime > Time.time)
        {
            if (clickWaterWaveEffect == null)
                clickWaterWaveEffect = transform.parent.GetComponent<ClickWaterWaveEffect>();
            if (clickWaterWaveEffect != null)
            {
                var ScreenW = Screen.width / 2;
                var ScreenH = Screen.height / 2;
                clickWaterWaveEffect.StartPoint(new Vector2(ScreenW, ScreenH), false);
            }
        }

        // Until a sprite has arrived the swap time is not reset, so the first arrival is shown on
        // the next frame. Each swap advances and wraps the index; with four sprites it runs 1, 2,
        // 3, 0, 1. Odd indices go on image2 and fade it in over image, even ones go on image with
        // the opposite fades, so the two images alternate.
        if (changeTexturesTime + 7 < Time.time && textures != null && textures.Count > 0)
        {
            changeTextureIndex += 1;
            if (changeTextureIndex >= textures.Count)
            {
                changeTextureIndex = 0;
            }
            if (changeTextureIndex % 2 == 1)
            {
                image2.sprite = textures[changeTextureIndex];
                colorFade.FadeOut();
                colorFade2.FadeIn();
            }
            else
            {
                colorFade2.FadeOut();
                colorFade.FadeIn();
                image.sprite = textures[changeTextureIndex];
            }
            changeTexturesTime = Time.time;
        }
    }

    private List<Sprite> textures = new List<Sprite>();
    #region 全屏适配

    /// <summary>
    ///     全屏适配
    /// </summary>
    public void ScreenContentSizeFitter()
    {
        // Scales each image uniformly so it covers the m_ScreenW by m_ScreenH area, taking the
        // larger ratio; those fields must be set first. A 1024x512 picture on 1920x1080 gives
        // ratios 1.875 and 2.109, so 2.109 is used and the width overflows.
        image.SetNativeSize();

        float picW = image.rectTransform.sizeDelta.x, picH = image.rectTransform.sizeDelta.y; //图片size
        float width = m_ScreenW;
        float height = m_ScreenH;

        float widthScale = width / picW;
        float heightScale = height / picH;
        float finalScale = Mathf.Max(widthScale, heightScale);
        image.rectTransform.localScale = new Vector2(finalScale, finalScale);

        image2.SetNativeSize();
        picW = image2.rectTransform.sizeDelta.x;
        picH = image2.rectTransform.sizeDelta.y;
        widthScale = width / picW;
        heightScale = height / picH;
        finalScale = Mathf.Max(widthScale, heightScale);
        image2.rectTransform.localScale = new Vector2(finalScale, finalScale);
    }

    #endregion
    public void SetPercent(float per = 100)
    {
        // Values below 6 are raised to 6: 3 becomes 6, while 50 stays 50.
        if(per < 6)
        {
            per = 6;
        }
        slider.value = per;
    }

    public void SetContent(string content)
    {
        textCosttime.text = content;
    }

    public void SetCosttimetxt(string st)
    {
        textCosttime.text = st;       
    }

    private string currentPicname = string.Empty;
    public void SetPic(string name)
    {
        // A concrete name clears the remembered random pick and loads that picture, with "16"
        // mapped to "blankBak". "-1" asks for a random picture from 1 to 8, since the integer
        // Random.Range excludes its upper bound. That pick happens only when none is remembered,
        // so repeated "-1" calls keep the same picture.
        if(name != "-1")
        {
            currentPicname = string.Empty;
            if (name == "16")
            {
                SetImageSprite(image, "blankBak");
            }
            else
            {
                SetImageSprite(image, name);
            }
        }
        else if(currentPicname == string.Empty)
        {
            int ng = UnityEngine.Random.Range(1, 9);
            SetImageSprite(image, ng.ToString());
            currentPicname = ng.ToString();
        }
    }
    /// <summary>
    /// 获取静态图片sprite，主要用于修改gui图片sprite
    /// </summary>
    /// <param name="name">name为image名字</param>
    public Sprite GetImageSprite(string name)
    {
        // Whatever Resources.Load returns is stored under the name, so later calls with that name
        // reuse it without loading again.
        if (_dicImageSprites.ContainsKey(name))
        {
            return _dicImageSprites[name];
        }
        var sprite = Resources.Load<Sprite>(name);
        _dicImageSprites.Add(name, sprite);
        return sprite;
    }

    StringBuilder sbChars = new StringBuilder();
    /// <summary>
    /// 设置图片
    /// </summary>
    private void SetImageSprite(Image image, string name)
    {
        // A cached sprite is set at once. Otherwise the bundle under image/loadingbg is loaded
        // asynchronously, and the callback sets and caches a sprite pivoted at its bottom-left
        // corner. This cache is shared with GetImageSprite.
        if (_dicImageSprites.ContainsKey(name))
        {
            image.sprite = _dicImageSprites[name];
        }
        else
        {
            NKAssetBundleLoadMgr.Instance.OnRegistCallBack("image/loadingbg/" + name + ".png.unity3d", (obj) =>
            {
                Texture2D tmpTex = (Texture2D)(obj.m_loadObj);
                Sprite tmpSprite = Sprite.Create(tmpTex, new Rect(0, 0, tmpTex.width, tmpTex.height), new Vector2(0, 0));
                tmpSprite.name = name;
                image.sprite = tmpSprite;
                _dicImageSprites.Add(name, tmpSprite);
            }, false);
        }
    }
}
