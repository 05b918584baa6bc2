/*
 * Loading screen view. Awake registers the static instance, caches the slider, text and background
 * image, disables the main camera, tells the guide manager that loading has begun and shows the
 * blank background. Static SetPercent and SetText fetch the single LoadingGame UI from UISystem
 * and forward to private setters, which ignore a priority below DyFile.DyResDownloader.loading.
 * OnDisable reverses the Awake effects. Background sprites are cached by name and, except on
 * Android, unloaded in OnDestroy.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System;
using UIFramework;
using TeldeRia.Client.Scene;
using TeldeRia.Common.Data;

public class LoadingGameView : BaseView
{

    Slider slider;
    Text text;
    Image image;
    Sprite blankBak;

    /// <summary>
    /// ThreadUpdate runs its fade sequence only while this is non-null.
    /// </summary>
    SettingNode mapNode = null;//当前地图无数据，禁止刷新
    Transform nameBg;//滑动图背景
    Transform nameTran;//滑动图容器
    int index = 0;//滑动请求下标
    List<ColorFade> names = new List<ColorFade>();//滑动文字组件
    List<Text> namesText = new List<Text>();
    float totalTime = 2f;//滑动时间表
    float currentTime = 0;//滑动用时间记录
    float lastTime = 0;//滑动中用时记录

    void Awake()
    {
        instance = this;

        slider = transform.Find("Slider").GetComponent<Slider>();
        text = transform.Find("Text").GetComponent<Text>();
        image = transform.Find("Image").GetComponent<Image>();

        if (GameGlobal.MainCamera != null)
            GameGlobal.MainCamera.enabled = false;

        UISystem.guideManager.IsInLoad(true);
        setPic("16");
    }

    /// <summary>
    /// The first call stamps currentTime and fades in names[0]. After that, one more name fades in
    /// whenever more than 0.2 s have passed since the last stamp, until index reaches names.Count.
    /// Called every frame, five names finish after roughly 0.8 s.
    /// </summary>
    void ThreadUpdate()
    {
        if (mapNode != null)
        {
            if (currentTime == 0)
            {
                currentTime = Time.time;
                if (names.Count > index)
                {
                    names[index].FadeIn();
                    index++;
                }
            }
            if (currentTime + 0.2f < Time.time)
            {
                currentTime = Time.time;
                if (names.Count > index)
                {
                    names[index].FadeIn();
                    index++;
                }
            }
        }
    }

    public static LoadingGameView instance;

    public bool b_close = false;

    void Update()
    {
    }

    public void CloseView()
    {
        b_close = true;
    }

    /// <summary>
    /// Reads the slider of the LoadingGame view registered with UISystem, which need not be this
    /// instance.
    /// </summary>
    public float percentValue
    {
        get { return UISystem.GetSingleUI(UIType.LoadingGame).GetComponent<LoadingGameView>().slider.value; }
    }

    /// <summary>
    /// A value below -99 hides the slider and any other value shows it. The value is then raised to
    /// at least 6, and a value over 100 adds 1 to the slider instead of setting it. For example,
    /// -100 hides the slider and stores 6, 3 stores 6, and 150 adds 1, which the Slider clamps to
    /// its maximum.
    /// </summary>
    private void privateSetPercent(float per = 100f)
    {
        if (per < -99f)
        {
            if (this.slider.gameObject.activeSelf)
            {
                this.slider.gameObject.SetActive(false);
            }
        }
        else
        {
            if (!this.slider.gameObject.activeSelf)
            {
                this.slider.gameObject.SetActive(true);
            }
        }

        if (per < 6) per = 6;
        if (per > 100)
        {
            this.slider.value = this.slider.value + 1;            
        }
        else
        {
            this.slider.value = per;
        }
        


    }
    public static void SetPercent(float per = 100f,int pri = 0)
    {
        // Calls with a priority below the current loading priority are dropped.
        if (pri < DyFile.DyResDownloader.loading) return;
        UISystem.GetSingleUI(UIType.LoadingGame).GetComponent<LoadingGameView>().privateSetPercent(per);
    }

    private void privateSetText(string str, int pri = 0)
    {
        if (pri < DyFile.DyResDownloader.loading) return;
        // Once the game update has finished, the view moves to last sibling so it draws above its
        // siblings.
        if (NKUpdateGame.Instance.UpdateGameCompleted)
        {
            transform.SetAsLastSibling();
        }
        text.text = str;
    }

    private float ap = 1f;

    private string currentPicname = string.Empty;

    private void OnDisable()
    {
        currentPicname = string.Empty;
        if (GameGlobal.MainCamera != null)
            GameGlobal.MainCamera.enabled = true;
        else
        {
            // When the global camera reference is null, it is restored from MainGame's camera
            // before being re-enabled.
            GameGlobal.MainCamera = MainGame.currentMainGame.m_MainCamera;
            if (GameGlobal.MainCamera != null)
                GameGlobal.MainCamera.enabled = true;
        }
        
        if (WorldSystem.Instance.PlayerSelf!=null && WorldSystem.Instance.PlayerSelf.GameObj!=null)
        {
            // Stops any dissolve effect on the player's object once loading ends.
            TransferDissolve td = WorldSystem.Instance.PlayerSelf.GameObj.GetComponent<TransferDissolve>();
            if (td != null)
                td.Stop();
        }
        UISystem.guideManager.IsInLoad(false);

    }

    /// <summary>
    /// "-1" picks a random picture only when none has been chosen since the last reset. "16" shows
    /// the "blankBak" sprite. Any other name is loaded directly and clears currentPicname, so the
    /// next "-1" picks again.
    /// </summary>
    private void setPic(string name)
    {
        if (name != "-1")
        {
            image.sprite = null;
            currentPicname = string.Empty;
            if (name == "16")
            {
                image.sprite = GetImageSprite("blankBak");                
            }
            else
            {
                image.sprite = GetImageSprite(name);              
            }
        }
        else
        {
            if (this.currentPicname == string.Empty)
            {
                image.sprite = null;
                // The integer Range excludes its upper bound, giving pictures 1 to 8.
                int picName = UnityEngine.Random.Range(1, 9);
                image.sprite = GetImageSprite(picName.ToString());
                this.currentPicname = picName.ToString();                
            }
                
        }
    }

    public static void SetText(string str, string picname = null, int pri = 0)
    {
        UISystem.GetSingleUI(UIType.LoadingGame).GetComponent<LoadingGameView>().privateSetText(str,pri);
    }

    Dictionary<string, Sprite> _dicImageSprites = new Dictionary<string, Sprite>();//场景所有Image控件

    /// <summary>
    /// The first request for a name loads it from "texture/loading" through UIABMgr and caches the
    /// result, even if it is null; later requests return the cached entry.
    /// </summary>
    public Sprite GetImageSprite(string name)
    {
        string rootAddress = "texture/loading";
        if (_dicImageSprites.ContainsKey(name)) return _dicImageSprites[name];
        Sprite sprite = UIABMgr.Instance.LoadSprite(this.gameObject, rootAddress, name, false);
        _dicImageSprites.Add(name, sprite);
        return sprite;
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        // On platforms other than Android, each cached sprite is unloaded, the cache is cleared,
        // unused assets are released and a garbage collection is forced.
        if (Application.platform != RuntimePlatform.Android)
        {
            foreach (string key in _dicImageSprites.Keys)
            { 
                if (!string.IsNullOrEmpty(key))
                    Resources.UnloadAsset(_dicImageSprites[key]);
            }
            _dicImageSprites.Clear();
            Resources.UnloadUnusedAssets();
            GC.Collect();
        }
    }
}
