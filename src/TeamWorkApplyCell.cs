/*
 * Awake finds the three child labels once, and Refresh fills them from a team member record, so
 * Refresh relies on Awake having run first.
 */
using TeldeRia.Common.Data;
using UnityEngine;
using UnityEngine.UI;

/// <summary>One applicant row of the team-work join requests: name, level and occupation.</summary>
public class TeamWorkApplyCell : MonoBehaviour
{
    private Text txtName, txtLv, txtOcc;

    void Awake()
    {
        txtName = transform.Find("TxtName").GetComponent<Text>();
        txtLv = transform.Find("TxtLv").GetComponent<Text>();
        txtOcc = transform.Find("TxtOcc").GetComponent<Text>();
    }

    public void Refresh(TeamMemberData data)
    {
        txtName.text = data.RoleName;
        txtLv.text = string.Format("Lv.{0}", data.Level);
        // An occupation outside the names array, including a negative one, shows an empty label
        // instead of throwing.
        txtOcc.text = data.Occupation >= 0 && data.Occupation < PlayerInfo.OccupationNames.Length ? GameGlobal.GetLang(PlayerInfo.OccupationNames[data.Occupation]) : string.Empty;
    }
}
