/*
 * Runs a chat panel backed by the static ExamChatTextList, which all instances share and which
 * outlives any one of them. A subscribed GetNewChat event refreshes the view for the RedPackRMB
 * channel only. RefreshChat reconciles child items with the list, reusing items already shown,
 * instantiating new ones and destroying those whose message has left the list. New arrivals raise
 * an unread count shown on a button, which is cleared whenever the view sits at the bottom.
 * Sending goes through a cooldown held in the static lastTick, and input is trimmed to 150 bytes
 * of UTF-16 as the user types.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using TeldeRia.Common.Data;
using TeldeRia.Common.EvnetSystem;
using TeldeRia.Common.Manager;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using TeldeRia.Util;
using JalraNia.TeldeRiaEngine.TeldeRiaBaseLogic;
using TeldeRiaBaseLogic = JalraNia.TeldeRiaEngine.TeldeRiaBaseLogic;
using UIFramework;
using System.Text;
using UnityEngine.Networking;

public class ExamChatUI : MonoBehaviour
{
    public ScrollRect scl_chat;
    public InputField ipf_textMsg;
    public GameObject prefabChatItem;
    public Button btn_send;
    public Button btn_moreMsg;
    public Text txt_moreMsg;

    private int unreadCount = 0;

    /// <summary>
    /// Static, so messages persist when this panel is destroyed and recreated; Start renders them
    /// at once if any exist.
    /// </summary>
    public static List<ChatTextItem> ExamChatTextList = new List<ChatTextItem>(40);

    /// <summary>
    /// Seconds required between sends.
    /// </summary>
    private int currentInterval = 10;

    // 防止setInputTextHandly是否需要修正文本
    private bool bCorrect = true;

    /// <summary>
    /// Ten prefixes cover display indexes 0 to 99 only; HandleTextOrVoice picks one by index / 10.
    /// </summary>
    private string[] NamePrefix = { "a", "b", "c", "d", "e", "f", "g", "h", "i", "j" };

    private void OnEnable()
    {
    }

    private void Awake()
    {
        LanguagesManager.Instance.SetTextsInChildren(this.transform);
    }

    private void Start()
    {
        MonoEventManager.Subscribe<TeldeRiaBaseLogic.ChatTypeIndexes>(gameObject, "GetNewChat", "chat", RefreshChatWithType);

        btn_send.onClick.AddListener(btnSendCallback);
        // The lambda discards the typed string; doWordLimit reads the field itself.
        ipf_textMsg.onValueChanged.AddListener((string s) => { doWordLimit(); });
        scl_chat.onValueChanged.AddListener((Vector2 v) =>
        {
            bool bBottom = isAtBottom();
            if (bBottom)
            {
                unreadCount = 0;
                UpdateMoreMsgBtn();
            }
        });

        if (ExamChatTextList.Count > 0)
        {
            RefreshChat();
        }
    }

    private void btnSendCallback()
    {
        GlobalMethod.PlayUISound("ui_5", "ui");
        // Input is cleared before the cooldown check and restored if the send is refused, so the
        // text is not lost.
        var textMsg = ipf_textMsg.text;
        ipf_textMsg.text = string.Empty;
        //检测按钮间隔cd
        var chatType = TeldeRiaBaseLogic.ChatTypeIndexes.RedPackRMB;
        // Example: lastTick 100 and a current value of 104 give 4 seconds, under 10, so the hint
        // asks for 6 more. The static lastTick starts at 0, so the first send passes.
        var currentTick = (TimeManager.GetCorrectLocalTime()) / 1000;
        var secondPassed = (currentTick - lastTick);
        if (secondPassed < currentInterval)
        {
            HintMsgView.HintTop(string.Format(GameGlobal.GetLang("您的发言太快了，请过{0}秒后再发言"), (currentInterval - secondPassed)));
            ipf_textMsg.text = textMsg;
            return;
        }

        lastTick = currentTick;

        // 将常见的替换成同ASSIC的符号，防止过滤失败
        string textMsgCheckSensitive = textMsg;
        textMsgCheckSensitive = textMsgCheckSensitive.Replace(":", "：");

        // Nothing is added to ExamChatTextList here; the panel changes only when RefreshChat runs.
        GameNetworkManager.SendChat((int) chatType, GameGlobal.FormatRoleName(GameGlobal.Data.roleData),
            string.Empty, textMsgCheckSensitive, TeldeRiaBaseLogic.ChatType.TextOrSymbol, 0, 0);
    }

    private bool doWordLimit()
    {
        // Setting the text below fires onValueChanged again; bCorrect is false during that set, so
        // the re-entry returns at once instead of recursing.
        if (!bCorrect)
            return true;
        bool bRight = true;
        string changeTextMsg = ipf_textMsg.text;
        // UTF-16 counts two bytes per ordinary character, so the cap is 75 of them. Example: an
        // 80-character paste is 160 bytes and loses five characters from the end, one per loop
        // pass.
        int lenByte = Encoding.Unicode.GetByteCount(changeTextMsg);
        while (lenByte > 150)
        {
            bRight = false;
            changeTextMsg = changeTextMsg.Substring(0, changeTextMsg.Length - 1);
            lenByte = Encoding.Unicode.GetByteCount(changeTextMsg);
        }
        setInputTextHandly(changeTextMsg);
        return bRight;
    }

    private void setInputTextHandly(string txt)
    {
        bCorrect = false;
        ipf_textMsg.text = txt;
        bCorrect = true;
    }

    private void RefreshChat()
    {
        if (!gameObject.activeInHierarchy)
            return;

        // 是否显示在最下面
        bool bAtBottom = isAtBottom();

        if (ExamChatTextList == null)
        {
            // Clears the scroll rect's own children, not those of scl_chat.content.
            scl_chat.transform.DestroyChildren();
            return;
        }

        TeldeRiaBaseLogic.GameChatLogic.ResetChatTextList(ExamChatTextList, 30);

        List<TeldeRiaBaseLogic.ChatTextItem> toAdds = new List<TeldeRiaBaseLogic.ChatTextItem>();
        List<GameObject> toDels = new List<GameObject>();
        List<TeldeRiaBaseLogic.ChatTextItem> origins = new List<TeldeRiaBaseLogic.ChatTextItem>();
        List<ChatViewTextItem> currents = new List<ChatViewTextItem>();
        List<TeldeRiaBaseLogic.ChatTextItem> currentTexts = new List<TeldeRiaBaseLogic.ChatTextItem>();
        int i;
        int count = scl_chat.content.transform.childCount;
        // Children whose message is still in the list stay, and the others are queued for
        // deletion. Every item is also recorded in currents so the next loop can update it in
        // place.
        for (i = 0; i < count; ++i)
        {
            if (scl_chat.content.transform.GetChild(i) == null)
            {
                continue;
            }
            ChatViewTextItem chatTextItemBoxEx = scl_chat.content.transform.GetChild(i).GetComponent<ChatViewTextItem>();
            if (chatTextItemBoxEx != null)
            {
                if (ExamChatTextList.Contains(chatTextItemBoxEx.chatTextItem))
                {
                    origins.Add(chatTextItemBoxEx.chatTextItem);
                }
                else
                {
                    toDels.Add(chatTextItemBoxEx.gameObject);
                }
                currents.Add(chatTextItemBoxEx);
                currentTexts.Add(chatTextItemBoxEx.chatTextItem);
            }
        }

        count = ExamChatTextList.Count;


        for (i = 0; i < count; ++i)
        {
            var textItem = ExamChatTextList[i];
            // A message with no existing item gets a new one and raises unreadCount; the position
            // i fixes its object name.
            if (!currentTexts.Contains(textItem))
            {
                HandleTextOrVoice(ExamChatTextList[i], i);
                unreadCount++;
            }
            else
            {
                int index = FindTextItem(currents, textItem);
                if (index != -1)
                    HandleTextOrVoice(ExamChatTextList[i], i, true, currents[index]);
            }
        }

        // If the view was at the bottom before the refresh, it stays pinned there and nothing
        // counts as unread.
        if (bAtBottom)
        {
            unreadCount = 0;
            UpdateMoreMsgBtn();
            StartCoroutine(scrollToBottom());
        }
        else
        {
            UpdateMoreMsgBtn();
        }
        count = toDels.Count;

        // Destroy takes effect at the end of the frame, after the new items have been parented.
        for (int j = count - 1; j >= 0; --j)
        {
            Destroy(toDels[j]);
        }

        toAdds.Clear();
        toAdds = null;
        toDels.Clear();
        toDels = null;
        origins.Clear();
        origins = null;
        currents.Clear();
        currents = null;
    }

    /// <summary>
    /// Content no taller than the viewport always counts as at the bottom; otherwise the normalized
    /// position must be within 0.001 of 0.
    /// </summary>
    private bool isAtBottom()
    {
        bool bAtBottom = true;
        if (scl_chat.content.sizeDelta.y > scl_chat.GetComponent<RectTransform>().rect.height)
        {
            // 根本性判断
            // 误差0.001f
            if (Mathf.Abs(scl_chat.verticalNormalizedPosition) > 0.001f)
            {
                bAtBottom = false;
            }
        }
        return bAtBottom;
    }

    private void HandleTextOrVoice(ChatTextItem chatItem, int index, bool bExist = false, ChatViewTextItem textItemTemplet = null)
    {
        // Example: index 7 gives "a7", and index 23 gives "c23".
        string strConstName = NamePrefix[index / 10] + index;
        // Text messages matched by the filter check are dropped unless the current role sent them,
        // so senders still see their own text; existing items for dropped messages are left
        // unchanged.
        if (chatItem.ChatType == TeldeRiaBaseLogic.ChatType.TextOrSymbol && (GlobalMethod.IncludeReplaceFilterFileds(chatItem.TextMsg)) && chatItem.FromRoleID != GameGlobal.Data.RoleID)
        {
            return;
        }
        if (bExist && textItemTemplet != null)
        {
            textItemTemplet.SetContent(chatItem, false);
            textItemTemplet.gameObject.name = strConstName + "ChatBoxTextItemEx";
        }
        else
        {
            // New items add the component to a fresh copy of the prefab and are placed under the
            // content at zero local position with unit scale.
            textItemTemplet = Instantiate(prefabChatItem).AddComponent<ChatViewTextItem>();
            textItemTemplet.gameObject.SetActive(true);
            textItemTemplet.SetContent(chatItem, false);
            textItemTemplet.gameObject.name = strConstName + "ChatBoxTextItemEx";
            textItemTemplet.transform.SetParent(scl_chat.content.transform);
            textItemTemplet.transform.localScale = Vector3.one;
            textItemTemplet.transform.localPosition = Vector3.zero;
        }
    }

    /// <summary>
    /// Compares with ==, returning the first match's index, or -1 when the loop runs off the end.
    /// </summary>
    private int FindTextItem(List<ChatViewTextItem> itemList, ChatTextItem textItem)
    {
        int count = itemList.Count;
        int i = -1;
        for (i = 0; i < count; ++i)
        {
            if (itemList[i].chatTextItem == textItem)
            {
                break;
            }
        }
        return i == count ? -1 : i;
    }

    private void UpdateMoreMsgBtn()
    {
        if (unreadCount > 0)
        {
            btn_moreMsg.gameObject.SetActive(true);
            txt_moreMsg.text = string.Format(GameGlobal.GetLang("{0}条未读消息"), unreadCount);
        }
        else
        {
            btn_moreMsg.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Yields one frame before setting position 0, the bottom, so the jump happens after this
    /// frame's new items are in place.
    /// </summary>
    private IEnumerator scrollToBottom()
    {
        yield return null;
        scl_chat.verticalNormalizedPosition = 0;
    }

    /// <summary>
    /// Static, so the send cooldown applies across every instance of the panel.
    /// </summary>
    private static long lastTick = 0;

    private void RefreshChatWithType(TeldeRiaBaseLogic.ChatTypeIndexes cti)
    {
        // Events for other channels are ignored.
        if (cti != TeldeRiaBaseLogic.ChatTypeIndexes.RedPackRMB)
            return;
        RefreshChat();
    }
}
