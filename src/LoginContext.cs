/*
 * Creates the UI context bound to UIType.Login through BaseContext.
 */
using UIFramework;
using UnityEngine;

public class LoginContext : BaseContext
{
    public LoginContext() : base(UIType.Login)
    {
    }
}
