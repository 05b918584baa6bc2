using UnityEngine;
using UnityEngine.UI;
using GameModule.Data;
using UIFramework;
using TeldeRia.Common.Resource;
using TeldeRia.Common.Resource.Asyn;
using TeldeRia.Util;

public class UIABPc
{
}
