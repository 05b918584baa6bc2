using UnityEngine;
using UIFramework;

/// <summary>
/// 翅膀系统 依赖
/// </summary>
public class WingViewContent : BaseContext{

    /// <summary>
    /// 构造函数
    /// </summary>
    public WingViewContent()
        : base(UIType.WingView){

    }
}
