/*
 * A singleton that owns a UIABLoad2 loader, forwards UI asset requests to it, and reads the
 * asset-bundle manifest. The Instance getter creates a GameObject carrying this component on first
 * use. Awake keeps that object across scene loads and gives it a child holding UIABLoad2. Init
 * starts a coroutine that loads the manifest bundle from a file URL and invokes the stored
 * callback after a successful download.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using System;
using TeldeRia.Common.Resource;

public class UIABMgr : MonoBehaviour
{
	public AssetBundleManifest manifest;

	private static UIABMgr _Instance;
	public UIABLoad2 uiABload;

	public static UIABMgr Instance
	{
		get
		{
			// AddComponent runs Awake at once on this new active object, so uiABload already
			// exists when Instance returns.
			if (null == _Instance)
			{
				GameObject obj = new GameObject("UIABMgr");
				_Instance = obj.AddComponent<UIABMgr>();
			}
			return _Instance;
		}
	}

	void Awake()
	{
		DontDestroyOnLoad(gameObject);

		GameObject makeUiAbLoad = new GameObject("UIABLoad");
		makeUiAbLoad.transform.SetParent(transform);
		//加载UIperfab和image的脚本
		uiABload = makeUiAbLoad.AddComponent<UIABLoad2>();
		uiABload.Init(this);
	}

	Action mainfestCB;
	public void Init(Action downCB = null)
	{
		mainfestCB = downCB;
		// The resource folder and file list name are joined with no separator inserted between
		// them.
		string mainFestPath = "file://" + GameModule.UpdateGame.BuildPath._Instance.ResourceFolder + GameModule.UpdateGame.BuildPath._Instance.filelist;
		StartCoroutine(GetManifest(mainFestPath));
	}

	public IEnumerator GetManifest(string manifestPath)
	{
		using (WWW wwwManifest = new WWW(manifestPath))
		{
			yield return wwwManifest;
			if (!string.IsNullOrEmpty(wwwManifest.error))
			{
				Debug.LogError("AssetBundleManifest Error" + wwwManifest.error);
			}
			else
			{
				AssetBundle tempAB = wwwManifest.assetBundle;
				manifest = tempAB.LoadAsset<AssetBundleManifest>("AssetBundleManifest");
				// Unload(false) frees the manifest bundle but keeps the loaded AssetBundleManifest
				// object usable.
				tempAB.Unload(false);
				if (null == manifest)
				{
					Debug.LogError("AssetBundleManifest Error manifest = null");
				}

				// The callback runs even if manifest came back null, but it never runs when the
				// download reports an error.
				if (mainfestCB != null)
				{
					mainfestCB();
				}
			}
		}
	}

	/// <summary>
	/// This and the methods below forward their arguments unchanged to uiABload, which Awake
	/// creates.
	/// </summary>
	public GameObject LoadUiGameObject(string mPath, Transform mParent = null)
	{
		return uiABload.LoadUiGameObject(mPath, mParent);
	}

	//从打开的AB中加载Sprite
	//bAloneLoad  是否单独加载  用于加载完直接打开的图片
	public Sprite LoadSprite(GameObject belong, string atalasName, string spriteName, bool bAloneLoad = false)
	{
		return uiABload.LoadSprite(belong, atalasName, spriteName, bAloneLoad);
	}
	public Sprite LoadNoPackingTagSprite(GameObject belong, string atalasName, string spriteName)
	{
		return uiABload.LoadSpriteNoPackingTag(belong, atalasName, spriteName);
	}
	//bAloneLoad  是否单独加载  用于加载完直接打开的图片 
	public Texture2D LoadSpineTexture2D(GameObject belong, string atalasName, string spriteName, bool bAloneLoad = false)
	{
		return uiABload.LoadSpineTexture2D(belong, atalasName, spriteName, bAloneLoad);
	}

	internal Font LoadUiFont(string mPath, GameObject belong)
	{
		return uiABload.LoadUiFont(mPath, belong);
	}

	internal Texture2D LoadTexture2D(string spritePath, GameObject belongObj)
	{
		return uiABload.LoadTexture2D(spritePath, belongObj);
	}

	public void OnRegistCallBack(string path, MeltaZoLoadAysnReq.loadDoneFunc func, object user = null, object user2 = null, object user3 = null, bool useResource = false)
	{
		uiABload.OnRegistCallBack(path, func, user, user2, user3, useResource);
	}




}
