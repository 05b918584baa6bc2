/*
 * Shows a help popup whose text is a language key from the context data, translated and given real
 * line breaks; its close button plays a sound and pops the view.
 */
using System;
using UIFramework;
using UnityEngine;
using UnityEngine.UI;
using TeldeRia.Common.Data;

namespace TeldeRia.Client.Module.GUI
{
    /// <summary>
    /// 显示 帮助文字 _ 非常简单的文本弹窗
    /// </summary>
    public class CommonHelpView : UIFramework.BaseView
    {
        /// <summary>
        /// 关闭按键
        /// </summary>
        private Button CloseBtn;
        /// <summary>
        /// 文本
        /// </summary>
        private Text txt_Content;
        private string txtStr = string.Empty;
        private void Awake()
        {
            CloseBtn = base.transform.Find("Btn_Close").GetComponent<Button>();
            txt_Content = base.transform.Find("Content").GetComponent<Text>();
            base.transform.Find("Title").GetComponent<Text>().text = GameGlobal.GetLang("帮助");
        }
        public override void StartEx()
        {
            base.StartEx();
            CloseBtn.onClick.AddListener(() =>
            {
                GlobalMethod.PlayUISound("ui_8", "ui");
                UISystem.Pop(UIFramework.UIType.CommonHelpView, true);
            });
        }
        public override void OnEnter(BaseContext context)
        {
            base.OnEnter(context);
            // This is a direct cast, so data that is not a string throws InvalidCastException.
            string str = (string)UItype.Data;
            // Literal backslash-n and backslash-r sequences in the translated text become real
            // line breaks, so a\nb written as four characters shows on two lines.
            txt_Content.text = GameGlobal.GetLang(str).Replace(@"\n","\n").Replace(@"\r","\r");
        }
    }
}
