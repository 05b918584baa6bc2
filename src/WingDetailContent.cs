/*
 * Declares the UI context that opens the wing detail view.
 */
using UIFramework;
using UnityEngine;
using UnityEngine.UI;
using TeldeRia.Common.Data;
/// <summary>
/// 翅膀详细信息页面
/// </summary>
public class WingDetailContent : BaseContext
{
    public WingDetailContent() : base(UIType.WingDetailView) { }
  
}
