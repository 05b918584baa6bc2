/*
 * Context that opens ShopUIExchangeView and carries the local position the view moves to; the
 * parameterless form uses Vector3.zero.
 */
using UnityEngine;
using UIFramework;

public class ShopUIExchangeContent : BaseContext
{
    public Vector3 position;
    public ShopUIExchangeContent(Vector3 position) : base(UIType.ShopUIExchangeView)
    {
        this.position = position;
    }

    public ShopUIExchangeContent()
        : this(Vector3.zero)
    {
    }
}
