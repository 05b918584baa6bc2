/*
 * Declares the callback signatures shared across the game client. Most are event handlers taking a
 * sender plus an argument object. Loader completion callbacks hand back the loader and what it
 * loaded. Some handlers return bool so the callee can report a result to the caller.
 */
using System;

using UnityEngine;

namespace TeldeRia.Common
{
	
	public delegate void NotifyDestroyGoodsHandler ();
	
	public delegate void NextStepEventHandler (object sender, NextStepEventArgs args);	
	
	public delegate void NotifyYuZhouJiaSuEventHandler (object sender, NotifyYuZhouJiaSuEventArgs e);
	 
	public delegate void ObjectEventHandler(object sender);
	
	public delegate void ObjectEventHandler2(object sender, object obj);
	
	public delegate void StoryBoardCompleteEventHandler(object sender, EventArgs args);
	
	public delegate void TextEventHandler(TextEvent e);
	
    public delegate void MouseEventHandler(NKMouseEvent e);
    
    /// <summary>
    /// The bool return lets a click handler report an outcome back to whoever raised the click.
    /// </summary>
    public delegate bool TextClickEventHandler(object sender, ObjectClickEvent e);
    
    public delegate void RoleLoaderComplete(RoleLoader loader,GameObject go);

	public delegate void MonsertNPCLoaderComplete(MonsterNpcLoader loader, GameObject go);

	public delegate void BannerLoaderComplete(BannerLoader loader, GameObject go);

	/// <summary>
	/// Unlike the other loader callbacks, a weapon load completes with a list of GameObjects rather
	/// than a single one.
	/// </summary>
	public delegate void WeaponLoaderComplete(WeaponLoader loader,System.Collections.Generic.List<GameObject> gameObjectList);
	
	public delegate void WingsLoaderComplete(WingsLoader loader, GameObject go);
	
	public delegate void MapConversionEventHandler(object sender,MapConversionByTeleportCodeEventArgs e);

	/// <summary>
	/// Has the same parameters as BannerLoaderComplete, but the two are distinct delegate types. A
	/// method can bind to either, but an instance of one cannot be assigned to the other.
	/// </summary>
	public delegate void JunQiLoaderComplete(BannerLoader loader, GameObject go);
    
	public delegate void LianluEffectEventHandler (object sender, NotifyLianluEffectEventArgs args);
	
	public delegate void SafeRegionNotfiyEventHandler (bool isInSafeRegion);	
	
	public delegate void SpriteChangeActionEventHandler(object sender, SpriteChangeActionEventArgs e);
	
	public delegate void StateNotifyEventHandler(object sender, StateNotifyEventArgs e);
	
    public delegate void SpriteNotifyEventHandler(object sender, SpriteNotifyEventArgs e);
    
    public delegate bool UIEventEventHandler(object sender, BaseEventArgs e);
}
