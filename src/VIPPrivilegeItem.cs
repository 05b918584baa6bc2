/*
 * Fills one VIP privilege card with a level title, a localized spend requirement and a description
 * whose literal backslash-n and backslash-r sequences become real line breaks.
 */
using TeldeRia.Common.Data;
using UnityEngine.UI;

public class VIPPrivilegeItem : NKMonoBehaviour 
{
    Text title;
    Text text;
    Text content;

	void Awake ()
	{	
       title = transform.Find("VipTitle").GetComponent<Text>();
       text = transform.Find("title").GetComponent<Text>();
       content = transform.Find("content").GetComponent<Text>();
    }

    public void SetItemInfo(int vip,int Money, string desc)
    {
        title.text = "VIP " + vip.ToString() + " " + GameGlobal.GetLang("特权");
        text.text = string.Format(GameGlobal.GetLang("累计充值{0}元即可享受以下特权:"), Money);
        content.text = desc.Replace("\\n", "\n").Replace("\\r","\r" );
    }
}
