/*
 * Per-Text record of the translation key and base font size that LanguagesManager.SetText
 * attaches. After a language change, RefreshText rewrites the text from the key and
 * refreshTextWithFont reapplies the size and font rules using the manager's fonts.
 */
using UnityEngine;
using UnityEngine.UI;
using TeldeRia.Common.Data;

public class LocalizationInfo : MonoBehaviour 
{
	private string[] _context;
	public string _key = string.Empty;
	/// <summary>
	/// Base size captured when SetText adds this component; language offsets are always taken from
	/// it, not from the live size.
	/// </summary>
	public int _fontSize;
	public string key 
	{
		get { return _key; }
		set { _key = value; }
	}
	public int fontSize
	{
		get { return _fontSize; }
		set { _fontSize = value; }
	}
	public string format = string.Empty;
	/// <summary>
	/// 设置文本
	/// 
	/// 1. 组句  {0} + 你的账户属于  {1}
	/// 2. 直接 你的账户属于圣光服
	/// 3. 直接 {0} {1}
	/// We belong to grace server your account
	/// 
	/// 使用示范
	/// info.SetLocalizationFormat("{0} + {1}", "Your account", "It's deongs http...");
	/// 
	/// </summary>
	public string SetLocalizationFormat(string message, params string[] context)
	{
		// Translates each argument through GetLang and formats them: ("{0} + {1}", "a", "b")
		// yields both translations joined by " + ". The result is returned, not written to a Text.
		this.format = message;
		this._context = context;
		string[] content = new string[ this._context.Length ];
		for(int i = 0; i < this._context.Length; i ++)
		{
			content[ i ] = GameGlobal.GetLang(this._context[ i ]);
		}

		return string.Format(format, content) ;
	}

	/// <summary>
	/// Applies the same size and font rules as LanguagesManager.SetText, starting from the stored
	/// _fontSize.
	/// </summary>
	public void refreshTextWithFont(){
		Text text = this.gameObject.GetComponent<Text>();
		switch(GameGlobal.currentLanguage)
		{
		case "Thai":
		{
			if(text.fontSize != _fontSize -2){
				text.fontSize = _fontSize -2;
			}
			if(text.font != null && text.font.name == "WenQuanYiMicroHeiMono-02")
			{
				text.font = LanguagesManager.Instance.taiFont;
			}
		}break;
		
		case "English":
		{
			if(text.fontSize != _fontSize-2){
				text.fontSize = _fontSize-2; 
			}
			if(text.font != null && text.font.name == "WenQuanYiMicroHeiMono-02")
			{
				text.font = LanguagesManager.Instance.taiFont;
			}
		}break;
	
		case "ChineseSimplified":
		{
			if(text.fontSize != _fontSize){
				text.fontSize = _fontSize;
			}
			if(text.font != null && text.font.name == "PSL114pro_0")
			{
				text.font = LanguagesManager.Instance.chFont;
			}
		}break;
		case "ChineseTraditional":
		{
			if(text.fontSize != _fontSize){
				text.fontSize = _fontSize;
			}
			if(text.font != null && text.font.name == "PSL114pro_0")
			{
				text.font = LanguagesManager.Instance.chFont;
			}
		}break;
		case "Korean":
		{
			if(text.fontSize != _fontSize-6){
				text.fontSize = _fontSize-6;
			}
			if(text.font != null && text.font.name == "PSL114pro_0")
			{
				text.font = LanguagesManager.Instance.chFont;
			}
		}break;
		
		
		}
	}
	public void RefreshText()
	{
		Text text = this.gameObject.GetComponent<Text>();
		// An empty key means no known key was bound, so the current string is kept.
		if (_key != string.Empty)
		{
			text = this.gameObject.GetComponent<Text>();
			text.text = GameGlobal.GetLang(_key);
		}
	}




}
