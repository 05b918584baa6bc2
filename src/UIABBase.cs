/*
 * Abstract base for UI asset loaders. Init stores the UIABMgr reference, and subclasses supply the
 * loading of prefabs, sprite arrays, atlas sprites, fonts, textures and asynchronous bundle loads.
 * Most of these take a GameObject that the loaded asset belongs to.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using UIFramework;

//资源加载基类
//提供各种加载接口
public abstract class UIABBase : MonoBehaviour
{
	public UIABMgr UiABMgr;
	public void Init(UIABMgr uIABMgr)
	{
		UiABMgr = uIABMgr;
	}

	public abstract GameObject LoadUiGameObject(string mPath, Transform mParent = null);
	public abstract Sprite[] LoadAnimSpriteS(string mPath, GameObject belongObj);

	public abstract Sprite LoadSprite(GameObject belong, string atalasName, string spriteName);


	/// <summary>
	/// 异步加载Asset并不清掉Bundle 供外部使用
	/// </summary>
	public abstract void AsyncLoadAB(string mPath, GameObject belong, Action<UnityEngine.Object> abDone);

	public abstract Font LoadUiFont(string mPath, GameObject belong);

	public abstract Texture2D LoadTexture2D(string spritePath, GameObject belongObj);

	public abstract Texture2D LoadSpineTexture2D(GameObject belong, string atalasName, string spriteName);
}
