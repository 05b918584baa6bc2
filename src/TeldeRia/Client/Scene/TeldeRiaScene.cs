using UnityEngine;
using TeldeRia.Client.GameObjects;
using TeldeRia.Common;
using TeldeRia.Common.Resource;

namespace TeldeRia.Client.Scene
{
}
