/*
 * Declares an empty public class with no members.
 */
using UnityEngine;
using UnityEngine.UI;
using UIFramework;
using TeldeRia.Common.Resource;
using TeldeRia.Util;

public class UIABPc
{
}
