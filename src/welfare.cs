/*
 * Base for welfare pages that share one page-switch broadcast. Each instance hooks ShowClick onto
 * WelfareView.showPage, so broadcasting a page name shows the loaded page whose
 * functionObjChildName matches and hides the rest. LoadPage first broadcasts null, then
 * instantiates View/{functionObjName} under pageParent once and names it so later broadcasts can
 * match it. ShowPage publishes ClearSomeonePage when IsHide is true and otherwise broadcasts its
 * own name.
 */
using TeldeRia.Common.EvnetSystem;
using UnityEngine;
using TeldeRia;
using TeldeRia.Common.Data;
using TeldeRia.Client.Scene;
using TeldeRia.Network;

public class Welfare : IWelfare
{
    protected Transform pageParent;
    protected GameObject thePageObj = null;
    protected string functionObjName;
    protected string functionObjChildName;
   
    public Welfare()
    {
        WelfareView.showPage += ShowClick;
    }

    //此页面是否隐藏
    public virtual bool IsHide()
    {
        return false;
    } 

    /// <summary>
    /// 向此页面询问一些初始化数据，从这一步开始给相应的通知[由父窗口调用]
    /// </summary>
    public virtual void AskPage()
    {

    }

    public virtual void ShowPage()
    {
        bool showPage = IsHide();
        if (showPage)
        {
            LogicEvnetSystem.Publish("ClearSomeonePage", "WelfareView", true);
        }
        else
        {
            WelfareView.showPage(functionObjChildName);
        }
    }

    public void ShowClick( string pageName)
    {
        // Pages that have not been loaded yet ignore the broadcast.
        if(thePageObj != null)
        {
            bool show = string.Equals(functionObjChildName, pageName);
            thePageObj.gameObject.SetActive(show);
        }
    }

    //当该页面被点击时，找到响应的预设文件
    public virtual void LoadPage()
    {
        WelfareView.showPage(null);
        if (thePageObj == null)
        {
            GameObject prefab = UIFramework.Core.UIManager.Instance.LoadUiGameObject(string.Format("View/{0}", functionObjName),WorldSystem.Instance.DataObjRoot.transform,false);
            prefab.transform.SetParent(pageParent,false);
            prefab.transform.localPosition = Vector3.zero;
            prefab.transform.localScale = Vector3.one;
            thePageObj = prefab;
            thePageObj.name = functionObjChildName;
        }
    }
}
