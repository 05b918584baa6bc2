/*
 * Context that opens UIType.AnswerPalacelView without passing any data.
 */
using TeldeRia;
using TeldeRia.Common.Data;
using TeldeRia.Common.Manager;
using DG.Tweening;
using UIFramework;
using UnityEngine;
using UnityEngine.UI;

public class AnswerPalacelContext : BaseContext
{
    public AnswerPalacelContext() :base(
        UIType.AnswerPalacelView
        )
    {
    }
}
