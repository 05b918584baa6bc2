/*
 * Keeps the last list it was given in _guildEventsList and rebuilds every row from a hidden
 * template on each call, so repeated calls replace rows rather than append them.
 */
using System;
using System.Collections.Generic;
using TeldeRia.Common.Data;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The guild's event log, newest first: QuestEventList asks the server for it, and the guild view
/// hands the answer (and each pushed event) to ShowGuildEventPage.
/// </summary>
public class GuildEventPage : MonoBehaviour
{
    public Action closeEventPage;
    public List<GameGuildEventProtoData> _guildEventsList = new List<GameGuildEventProtoData>();

    private Transform content;
    private GameObject itemTemplate;

    /// <summary>
    /// The template sits under Content and is hidden here; it stays the one child that is cloned
    /// but never destroyed.
    /// </summary>
    void Awake()
    {
        content = transform.Find("Scroll View/Viewport/Content");
        itemTemplate = transform.Find("Scroll View/Viewport/Content/EventItem").gameObject;
        itemTemplate.SetActive(false);
        transform.Find("Btn_Close").GetComponent<Button>().onClick.AddListener(() =>
        {
            GlobalMethod.PlayUISound("ui_8", "ui");
            if (closeEventPage != null)
            {
                closeEventPage();
            }
        });
    }

    public void QuestEventList()
    {
        // Only sends the request; nothing changes on screen until ShowGuildEventPage is called
        // with the reply.
        GameNetworkManager.QuestGuildEvent(1);
    }

    /// <summary>Shows the events, one line each.</summary>
    public void ShowGuildEventPage(List<GameGuildEventProtoData> events)
    {
        gameObject.SetActive(true);
        // A null list counts as empty, which clears the old rows and shows none.
        _guildEventsList = events ?? new List<GameGuildEventProtoData>();
        // Removes every earlier row except the template; Destroy takes effect at the end of the
        // frame, so the old rows still count as children until then.
        for (int i = content.childCount - 1; i >= 0; i--)
        {
            if (content.GetChild(i).gameObject != itemTemplate)
            {
                Destroy(content.GetChild(i).gameObject);
            }
        }
        foreach (GameGuildEventProtoData data in _guildEventsList)
        {
            GameObject item = Instantiate(itemTemplate, content);
            item.SetActive(true);
            item.GetComponent<Text>().text = GlobalMethod.FormatEventStr(data);
        }
    }
}
