/*
 * Switches the game's display language and re-skins UI to match it. A lazily created singleton
 * that survives scene loads holds the Chinese and Thai fonts. It offers helpers that set
 * translated text, sprites and Spine textures, and each helper attaches a small info component
 * recording the key or asset names it used. After GameGlobal.currentLanguage changes, the refresh
 * methods walk a hierarchy, inactive objects included, and ask those components to reload, which
 * call back into the same helpers.
 */
using UnityEngine;
using System;
using ProtoBuf;
using TeldeRia.Common.Data;
using TeldeRia.Common.Manager;
using UnityEngine.UI;
using Spine.Unity;

public class LanguagesManager : MonoBehaviour
{
    static private LanguagesManager instance = null;
    static public LanguagesManager Instance
    {
        get
        {
            // Only in the Windows or macOS editor is the scene searched for an existing component;
            // elsewhere a new one is built whenever the cached field is empty.
            if (Application.platform == RuntimePlatform.WindowsEditor ||
                Application.platform == RuntimePlatform.OSXEditor )
            {
                if ( instance == null)
                {
                    instance = FindObjectOfType<LanguagesManager>();
                }
            }
            if (instance == null)
            {
                GameObject go = new GameObject();
                instance = go.AddComponent<LanguagesManager>();
                go.name = "LanguagesManager";
                // Restores the saved language; GetString returns an empty string for a missing
                // key, which leaves GameGlobal.currentLanguage unchanged.
                string str = PlayerPrefs.GetString("currentLanguage");
                if (str.Length > 0)
                {
                    GameGlobal.currentLanguage = str;
                }
                
                DontDestroyOnLoad(instance);

                // The prefab's LocalizationTool supplies chFont and taiFont; parenting it under
                // the manager keeps it alive across scenes.
                GameObject prefab = Resources.Load<GameObject>("Prefabs/localizationTool");
                GameObject g = Instantiate(prefab);
                g.transform.SetParent(go.transform);
                instance.tool = g.GetComponent<LocalizationTool>();
				instance.chFont = instance.tool.chFont; 
				instance.taiFont = instance.tool.taiFont;
            }
            return instance;
        }
    }
	/// <summary>
	/// Re-translates and re-sizes every LocalizationInfo below mTransform, inactive ones included,
	/// so it belongs after a language change.
	/// </summary>
	public void refreshAllTextsInChildren( Transform mTransform )
	{
		LocalizationInfo[] info = mTransform.GetComponentsInChildren<LocalizationInfo>(true);
		foreach (LocalizationInfo l in info) 
		{
			l.RefreshText();
			l.refreshTextWithFont();
		}
	}
	/// <summary>
	/// Runs clockEffect on LabaBuff components under mTransform, and also under an active object
	/// named DisplayPool if one exists, whose localized sprites are then reloaded too.
	/// </summary>
	public void refreshLaba_buff(Transform mTransform )
	{
		LabaBuff[] buffs = mTransform.GetComponentsInChildren<LabaBuff>(true);
		foreach (LabaBuff l in buffs) 
		{
			l.clockEffect();
		}
		GameObject displayPool = GameObject.Find("DisplayPool");
		if (displayPool != null) {

			buffs = displayPool.transform.GetComponentsInChildren<LabaBuff> (true);
			foreach (LabaBuff l in buffs) {
				l.clockEffect ();
			}

			Instance.setSpritesInChildren (displayPool.transform);

		}
	}

    /// <summary>
    /// Treats each Text's current string as its key, so texts authored with raw keys become
    /// translated and gain a LocalizationInfo for later refreshes.
    /// </summary>
    public void SetTextsInChildren(Transform mTransform)
    {
        Text[] texts = mTransform.GetComponentsInChildren<Text>(true);
        foreach (Text t in texts)
        {
            SetText(t, t.text);
        }
    }
    public void setSpritesInChildren(Transform mTransform)
    {
        LocalizationSpriteInfo[] spriteinfos = mTransform.GetComponentsInChildren<LocalizationSpriteInfo>(true);
        foreach (LocalizationSpriteInfo l in spriteinfos)
        {
            l.refreshSprite();
        }
    }
    public void setSpineTexturesInChildren(Transform mTransform)
    {
        LocalizationSpineInfo[] infolist = mTransform.GetComponentsInChildren<LocalizationSpineInfo>(true);
        foreach (LocalizationSpineInfo l in infolist)
        {
            l.refreshSpineTexture();
        }
        // Spine objects under an active object named DramaRoot are refreshed as well, whether or
        // not it lies under mTransform.
        GameObject dramaRoot = GameObject.Find("DramaRoot");
        if (null != dramaRoot)
        {
            LocalizationSpineInfo[] infos = dramaRoot.GetComponentsInChildren<LocalizationSpineInfo>(true);
            foreach (LocalizationSpineInfo l in infos)
            {
                l.refreshSpineTexture();
            }
        }
        MainUI_RightIconBox rightIconBox = mTransform.GetComponentInChildren<MainUI_RightIconBox>(true);
        if (null != rightIconBox)
            rightIconBox.refreshRoleBackState();
    }
    /// <summary>
    /// Loads textureName from the language-specific atlas folder into the given property of the
    /// renderer's first material; a null load leaves the material as it was.
    /// </summary>
    public void setEffectTexture(MeshRenderer render, string atlasName, string textureName, String matName = "_MainTex")
    {
        string pathName = GetAtlasName(atlasName);
        Texture2D tex = UIFramework.Core.UIManager.Instance.LoadSpineTexture2D(this.gameObject, pathName, textureName, false, true);
        if (tex != null)
        {
            render.materials[0].SetTexture(matName, tex);
        }

    }
    /// <summary>
    /// Swaps in the current language's texture and rebuilds the graphic, then records atlasName and
    /// textureName on a LocalizationSpineInfo so a later language change can repeat the load; the
    /// record is written even when no texture was found.
    /// </summary>
    public void OnLoadSpineTexture(SkeletonGraphic graphic, string atlasName,string textureName)
    {
        string pathName = GetAtlasName(atlasName);
        Texture2D tex = UIFramework.Core.UIManager.Instance.LoadSpineTexture2D(this.gameObject,pathName, textureName, false, true);
        if (tex != null)
        {
            graphic.OverrideTexture = tex;
            graphic.ResetSpine();
        }

        LocalizationSpineInfo info = graphic.gameObject.GetComponent<LocalizationSpineInfo>();
        if (null == info)
        {
            info = graphic.gameObject.AddComponent<LocalizationSpineInfo>();
        }
        info.path = atlasName;
        info.textureName = textureName;
    }
	/// <summary>
	/// The stored key is cleared first so that, if the new key is not in the current table,
	/// RefreshText will not later overwrite this text with the old key's translation.
	/// </summary>
	public void ResumeLocalizationInfo(Text text, string key)
	{
		LocalizationInfo info = text.gameObject.GetComponent<LocalizationInfo>();
		if(info != null)
			info.key = string.Empty;
	
		SetText(text,key);
	}
	/// <summary>
	/// Simplified and Traditional Chinese both look in ConfigTraditionData, Thai and English both
	/// in ConfigEnglishData, Korean in ConfigKoreanLang; any other language returns false.
	/// </summary>
	private bool hasKey(string key){
		switch(GameGlobal.currentLanguage)
		{
		case "ChineseSimplified":
		case "ChineseTraditional":
			{
				if (DataTableManager.Get<ConfigTraditionData> ().ContainsKey(key)) {
					return true;
				}
			}
			break;
		case "Thai":
			{
				if (DataTableManager.Get<ConfigEnglishData> ().ContainsKey(key)) {
					return true;
				}
			}
			break;
		case "English":
			{
				if (DataTableManager.Get<ConfigEnglishData> ().ContainsKey(key)) {
					return true;
				}
			}
			break;
		case "Korean":
			{
				if (DataTableManager.Get<ConfigKoreanLang> ().ContainsKey (key)) {
					return true;
				}
			}
			break;
		default:
			{
			}
			break;
		}

		return false;
	}
    /// <summary>
    /// Keeps the current string when GetLang returns null or empty. The base font size is captured
    /// only when the LocalizationInfo is first added, and later calls size relative to it, so
    /// repeated calls or switches do not shrink text step by step.
    /// </summary>
    public void SetText(Text text, string key)
    {
        string label = GameGlobal.GetLang(key);
        if (label != null && label.Length > 0)
        {
			text.text = label;
        }
        LocalizationInfo info = text.gameObject.GetComponent<LocalizationInfo>();
        if (null == info)
        {
            info = text.gameObject.AddComponent<LocalizationInfo>();
			info.fontSize = text.fontSize;
        }
		// Only keys found in the current table are remembered, so a literal sentence passed as key
		// is shown but never retranslated.
		if (!string.IsNullOrEmpty (key)&&hasKey(key)) {
			info.key = key;
		}

		// Chinese uses the base size, Thai and English subtract 2, Korean subtracts 6: a base of
		// 24 becomes 22 in English and 18 in Korean. Fonts named PSL114pro_0 become chFont for
		// Chinese and Korean, WenQuanYiMicroHeiMono-02 becomes taiFont for Thai and English, and
		// unknown languages change nothing.
		switch(GameGlobal.currentLanguage)
		{
			case "ChineseSimplified":
			{
					if(text.font != null && text.fontSize != info.fontSize){
						text.fontSize = info.fontSize;
					}
				if(text.font != null && text.font.name == "PSL114pro_0")
				{
						text.font = chFont;
				}
			}break;
			case "ChineseTraditional":
			{
					if(text.font != null && text.fontSize != info.fontSize){
						text.fontSize = info.fontSize;
					}
					if(text.font != null && text.font.name == "PSL114pro_0")
					{
						text.font = chFont;
					}
			}break;
			case "Thai":
			{
				if(text.fontSize != info.fontSize - 2){
					text.fontSize = info.fontSize -2;
				}
				if(text.font != null && text.font.name == "WenQuanYiMicroHeiMono-02")
				{
					text.font = taiFont;
				}
			}break;
			case "English":
			{
				if(text.fontSize != info.fontSize -2){
					text.fontSize = info.fontSize - 2; 
				}
				if(text.font != null && text.font.name == "WenQuanYiMicroHeiMono-02")
				{
					text.font = taiFont;
				}
			}break;
			case "Korean":
			{
				if(text.fontSize != info.fontSize -6){
					text.fontSize = info.fontSize - 6;
				}
				if(text.font != null && text.font.name == "PSL114pro_0")
				{
					text.font = chFont;
				}
			}break;
			default:
			{
			}break;
		}

	}

    public void OnLoadSprite(Image image, string atlasName, string spriteName, bool bSetNativeSize = false, bool bAloneLoad = false)
    {
        if (image != null)
        {
            string pathName = GetAtlasName(atlasName);
            // bAloneLoad stays false only when the caller passed false and the language is
            // ChineseSimplified; every other combination sends true.
            if (!bAloneLoad && GameGlobal.currentLanguage == "ChineseSimplified")
                bAloneLoad = false;
            else
                bAloneLoad = true;
            MeltaZoLoadAysnMgr.Instance.OnLoadSprite(image, pathName, spriteName, bSetNativeSize, bAloneLoad);
            LocalizationSpriteInfo info = image.gameObject.GetComponent<LocalizationSpriteInfo>();
            if (null == info)
            {
                info = image.gameObject.AddComponent<LocalizationSpriteInfo>();
            }
            info.atlasName = atlasName;
            info.spriteName = spriteName;
        }
    }
    /// <summary>
    /// 得到当前语言包中的图集名称  test 下的 testC
    /// </summary>
    /// <param name="atlasName"></param>
    /// <returns></returns>
    public string GetAtlasName(string atlasName)
    {
        // Appends a language-suffixed folder: in ChineseSimplified "test" becomes "test/testC";
        // null is returned unchanged.
        if (atlasName == null)
        {
            return atlasName;
        }
        // Only the second segment is suffixed, so "ui/test/x" becomes "ui/test/x/testC".
        if (atlasName.Contains("/"))
        {
            string[] splits = atlasName.Split(new char[]{'/'});
            string folderName = splits[1];
            return atlasName+"/" + GetAtlasName2(folderName);
        }
        return atlasName + "/" + GetAtlasName2(atlasName);
    }
    /// <summary>
    /// Unknown languages fall back to the Simplified Chinese suffix "C".
    /// </summary>
    string GetAtlasName2(string folderName)
    {
        switch (GameGlobal.currentLanguage)
        {
            case "ChineseSimplified":
                return folderName + "C";
            case "ChineseTraditional":
                return folderName + "F";
            case "Thai":
                return folderName + "T";
            case "English":
                return folderName + "E";
            case "Korean":
                return folderName + "H";
            default:
                return folderName + "C";
        }
    }
    /// <summary>
    /// Callback kept from the latest StartChangeLang so DownDoneCallBack can reach it after the
    /// asynchronous download.
    /// </summary>
    System.Action<string> downCallBack;
    /// <summary>
    /// Calls downCallBack at once for ChineseSimplified, in the Windows editor, or when the
    /// language's Version.text marker exists; otherwise asks the player and, on confirmation,
    /// starts a WWWDownLanguge child that reports progress to DownDoneCallBack.
    /// </summary>
    public void StartChangeLang(string langName, System.Action<string> downCallBack)
    {
        Debug.LogError("+++StartChangeLang+++" + langName);
        this.downCallBack = downCallBack;
        downLangName = langName;
        if (langName == "ChineseSimplified")
        {
            downCallBack.Invoke(langName);
        }
        else
        {
            string path = GameModule.UpdateGame.BuildPath._Instance.ResourceFolder + "atlas/" + langName + "Version.text";
            System.IO.FileInfo fileInfo = new System.IO.FileInfo(path);
            if (Application.platform == RuntimePlatform.WindowsEditor)
            {
                // in Editor, no need to download

                downCallBack.Invoke(langName);
                return;
            }

            if (fileInfo.Exists)
            {
                downCallBack.Invoke(langName);
            }
            else
            {
                Debug.LogError("+++不存在++" + path);
                string[] btns = new string[] { GameGlobal.GetLang("取消"), GameGlobal.GetLang("确定") };
                HintMsgView.ShowMessageBox(GameGlobal.GetLang("提示"), GameGlobal.GetLang("需要下载语言包并重启游戏（共5M），是否立即下载？"), btns, (i) =>
                {
                    // Choice 1 does nothing; choice 2 shows the loading view and downloads into
                    // persistentDataPath.
                    switch (i)
                    {
                        case 1:
                            break;
                        case 2://确定
                            {
                                LoadingGameView.SetText(GameGlobal.GetLang("正在加载语言包, 请稍候..."), "-1", 0);
                                LoadingGameView.SetPercent(2f, 0);
                                GameObject wwwDown = new GameObject("wwwDown");
                                wwwDown.transform.parent = this.transform;
                                WWWDownLanguge startDown = wwwDown.AddComponent<WWWDownLanguge>();
                                startDown.StartDowmn(GameModule.UpdateGame.BuildPath._Instance.WebResourcesFolder + "ABLanguageStreamingAssets/", langName, Application.persistentDataPath, DownDoneCallBack);
                                return;
                            }
                    }

                }, "default", false, 0, 0, true, true, null, false);

            }
        }
    }
    /// <summary>
    /// 下载完成回调
    /// </summary>
    void DownDoneCallBack(float process)
    {
        // Exactly 1 means done: the loading view closes and the callback gets downLangName. Other
        // values show (1 - process) * 100, so 0.25 displays 75.
        if (process == 1)
        {
            Debug.LogError("++语音包下载完成+++");
            UISystem.CloseView(UIFramework.UIType.LoadingGame, false);
            if (downCallBack != null)
            {
                downCallBack.Invoke(downLangName);
            }
        }
        else
        {
            LoadingGameView.SetText(GameGlobal.GetLang("正在加载语言包, 请稍候..."), "-1", 0);
            LoadingGameView.SetPercent((1 - process) * 100, 0);
        }
    }
    ConfigLocalicationAtlas localizationManager;
    string downLangName;
    public string GetLanguage(string content)
    {
        // Only this path loads the table asset, and only when the new instance reports it is not
        // initialised.
        if (null == localizationManager)
        {
            localizationManager = new ConfigLocalicationAtlas();
            if (!localizationManager.IsInit())
                this.loadLanguageAsset();
        }

        content = localizationManager.GetTargetLang(content);
        return content;
    }

    /// <summary>
    /// A missing asset or one that is not IConfigBaseData is ignored.
    /// </summary>
    private void loadLanguageAsset()
    {
        UnityEngine.Object data = null;

        data = Resources.Load("xml/ConfigLocalicationAtlas");
        if (data != null)
        {
            IConfigBaseData ccl = data as IConfigBaseData;
            if (ccl != null)
                ccl.InitConfigData();
        }

    }
    /// <summary>
    /// Set once by the Instance getter; taiFont and chFont are read from it at that moment.
    /// </summary>
    LocalizationTool tool;
    public Font taiFont;
	public Font chFont;
    public string GetLanguageWithId(string content, int id)
    {
        if (null == localizationManager)
        {
            localizationManager = new ConfigLocalicationAtlas();
        }

        content = localizationManager.getTargetLangWithId(content, id);
        return content;
    }
    /// <summary>
    /// Characters from 0x4E00 to 0x9FBB count 2, others 1, so "ab中" gives 4.
    /// </summary>
    public static int JudeNameLengthByBytes(string str)
    {
        int count = 0;
        char[] charArray = str.ToCharArray();

        for (int i = 0; i < charArray.Length; i++)
        {
            if (charArray[i] >= 0x4e00 && charArray[i] <= 0x9fbb)
                count += 2;
            else
                count++;
        }
        return count;
    }

    /// <summary>
    /// Publishes EVE_ChangeLang with no payload so listeners can redraw.
    /// </summary>
    public void refreshUI()
    {
        TeldeRia.Common.EvnetSystem.LogicEvnetSystem.Publish(TeldeRia.Common.EvnetSystem.LogicEventType.EVE_ChangeLang, null);
    }
    /// <summary>
    /// Maps languages to 1 through 5; unknown values give 1, the same as ChineseSimplified.
    /// </summary>
    public int GetCurrentLanguageInt()
    {
        switch (TeldeRia.Common.Data.GameGlobal.currentLanguage)
        {
            case "ChineseSimplified":
                return 1;
            case "ChineseTraditional":
                return 2;
            case "Thai":
                return 3;
            case "English":
                return 4;
            case "Korean":
                return 5;
            default:
                return 1;
        }
    }
}
/// <summary>
/// Protobuf message with a role id in field 1 and an integer language code in field 2.
/// </summary>
[ProtoContract]
class SetMultiLanguageData
{
    [ProtoMember(1)]
    public int RoleID;

    [ProtoMember(2)]
    public int Lang;
}
[ProtoContract]
class SetMultiLanguageDataResult
{
    [ProtoMember(1)]
    public int result;
}
