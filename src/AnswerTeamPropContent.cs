/*
 * UI context that carries one GoodsData item to the AnswerTeamPropView screen.
 */
using TeldeRia.Common.Data;
using UIFramework;
using UnityEngine;
using UnityEngine.UI;


public class AnswerTeamPropContent:UIFramework.BaseContext
{
    public GoodsData teamProp;

    public AnswerTeamPropContent(GoodsData strTeamProp):base(UIFramework.UIType.AnswerTeamPropView)
    {
        teamProp = strTeamProp;
    }
};
