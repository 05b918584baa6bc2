/*
 * Opens the red packet view, carrying the integer mt as the view's data.
 */
using UIFramework;
using UnityEngine;
using TeldeRia.Client;
using TeldeRia.Common.Data;
using DG.Tweening;
using UnityEngine.UI;

public class RedPacketContext : BaseContext
{
    public RedPacketContext(int mt) : base(UIType.RedPacketView)
    {
        ViewType.Data = mt;
    }
}
