/*
 * Carries the match data and dungeon name that TeamJoinFirstFuBenView reads in OnEnter.
 */
using UnityEngine;
using TeldeRia.Common.Data;
using UIFramework;

public class TeamJoinFirstFuBenContext : BaseContext
{
    public MatchOpenData OpenData;
    public string FubenName;

    public TeamJoinFirstFuBenContext(MatchOpenData opendata,string fubenName) : base(UIFramework.UIType.TeamJoinFirstFuBenView)
    {
        OpenData = opendata;
        FubenName = fubenName;
    }
}
