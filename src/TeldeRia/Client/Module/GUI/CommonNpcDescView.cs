/*
 * Shows a title and a scrollable body taken from a CommonNpcDescContext; the close button plays a
 * sound and pops this view's type.
 */
using UIFramework;
using UnityEngine;
using UnityEngine.UI;
using TeldeRia.Common.Data;

namespace TeldeRia.Client.Module.GUI
{
    public class CommonNpcDescView : UIFramework.BaseView
    {
        //标题
        private Text txt_Tittle;
        //内容
        private Text txt_Content;
        //关闭按钮
        private Button btn_Close;

        private void Awake()
        {
            txt_Tittle = base.transform.Find("TextTittle").GetComponent<Text>();
            txt_Content = base.transform.Find("ScrollView/Viewport/Content/Text").GetComponent<Text>();
            btn_Close = base.transform.Find("bg/Btn_Close").GetComponent<Button>();
            btn_Close.onClick.AddListener(CloseView);
        }

        public override void OnEnter(UIFramework.BaseContext context)
        {
            base.OnEnter(context);
            // The as cast yields null for any other context type, and the next line then throws
            // NullReferenceException.
            CommonNpcDescContext tempCtx = context as CommonNpcDescContext;
            // Both texts are shown as given, with no GetLang translation.
            txt_Tittle.text = tempCtx.m_Tittle;
            txt_Content.text = tempCtx.m_Content;
        }

        private void CloseView()
        {
            GlobalMethod.PlayUISound("ui_8", "ui");
            UISystem.Pop(UItype, true);
        }
    }
}
