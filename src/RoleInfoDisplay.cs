using TeldeRia.Client.GameObjects;
using TeldeRia.Common;
using TeldeRia.Common.Data;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The label over a role's head: name (in its PK colour), guild, sworn-brother title, team tag
/// and an effect root. The label object comes from DisplayPool in Awake, follows this role
/// through UIFollowTarget and goes back to the pool in OnDestroy.
/// </summary>
public class RoleInfoDisplay : MonoBehaviour
{
    public RoleInfo Role;
    // The name shown; the role's name when empty.
    public string Title;
    public GameObject NGUIChildObject;
    public SwornBrotherOnlineData swornData;
    public float ModelHeight = 2f;
    public float height;

    private Text txtName, txtBanghui, txtSworn;
    private GameObject teamTag, effectRoot;
    private UIFollowTarget follow;
    private Color nameColor = Color.white, swornColor = Color.white;
    private string banghui = string.Empty, sworn = string.Empty;

    public Color RoleNameColor { set { nameColor = value; Refresh(); } }

    /// <summary>The guild line, e.g. "[Guild]"; empty hides it.</summary>
    public string BanghuiNameText { set { banghui = value ?? string.Empty; Refresh(); } }

    public uint SwornNameColorInt { set { swornColor = NKColor.BackNameColor((int)value); Refresh(); } }

    public string SwornTitle { set { sworn = value ?? string.Empty; Refresh(); } }

    private void Awake()
    {
        Transform parent = SpeechBubbleManager.single != null ? SpeechBubbleManager.single.roleInfoParentTrans : null;
        NGUIChildObject = DisplayPool.Instance.GetRoleDisplay(parent);
        if (NGUIChildObject == null)
        {
            return;
        }
        Transform t = NGUIChildObject.transform;
        txtName = t.Find("Label_RoleName").GetComponent<Text>();
        txtBanghui = t.Find("Label_BanghuiName").GetComponent<Text>();
        txtSworn = t.Find("Label_SwornTitle").GetComponent<Text>();
        teamTag = t.Find("TeamTag").gameObject;
        effectRoot = t.Find("EffectRoot").gameObject;
        follow = NGUIChildObject.GetComponent<UIFollowTarget>() ?? NGUIChildObject.AddComponent<UIFollowTarget>();
    }

    private void Start()
    {
        if (follow != null)
        {
            follow.Target = transform;
            UpdateDisPlayInfoOffset();
        }
        Refresh();
        ChangeTeamTag();
    }

    /// <summary>Shows the team tag while the role is in a team.</summary>
    public void ChangeTeamTag()
    {
        if (teamTag != null)
        {
            teamTag.SetActive(Role != null && Role.RoleData != null && Role.RoleData.TeamID > 0);
        }
    }

    public void SetEffectRootState(bool show)
    {
        if (effectRoot != null)
        {
            effectRoot.SetActive(show);
        }
    }

    /// <summary>Puts the label back over the head (after a model or camera change).</summary>
    public void UpdateDisPlayInfoOffset()
    {
        if (follow != null)
        {
            follow.modelHei = ModelHeight;
            follow.pixelOffetPercentage = height;
        }
    }

    /// <summary>Hides every line of a label taken from the pool.</summary>
    public void ResetUI()
    {
        foreach (Text txt in new[] { txtName, txtBanghui, txtSworn })
        {
            if (txt != null) txt.gameObject.SetActive(false);
        }
        if (teamTag != null) teamTag.SetActive(false);
    }

    private void Refresh()
    {
        if (NGUIChildObject == null)
        {
            return;
        }
        if (txtName != null)
        {
            txtName.text = !string.IsNullOrEmpty(Title) ? Title : Role != null && Role.RoleData != null ? Role.RoleData.RoleName : gameObject.name;
            txtName.color = nameColor;
            txtName.gameObject.SetActive(true);
        }
        SetLine(txtBanghui, banghui, Color.white);
        SetLine(txtSworn, sworn, swornColor);
    }

    private static void SetLine(Text txt, string value, Color color)
    {
        if (txt != null)
        {
            txt.text = value;
            txt.color = color;
            txt.gameObject.SetActive(value.Length > 0);
        }
    }

    private void OnDestroy()
    {
        if (NGUIChildObject != null)
        {
            ResetUI();
            DisplayPool.Instance.RecycleRoleDisplay(NGUIChildObject);
            NGUIChildObject = null;
        }
    }
}
