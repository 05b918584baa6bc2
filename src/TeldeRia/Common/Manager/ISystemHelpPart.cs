using UnityEngine;

namespace TeldeRia.Common.Manager
{

    /// <summary>
    /// 系统帮助表情接口，单个系统帮助重写
    /// </summary>
    public interface ISystemHelpPart
    {
        /// <summary>
        /// Implemented once per system help part. GetPartID reports which part it is.
        /// </summary>
        Bounds GetBounds(int id);//获取表情位置
        void PreWizardExec();//预执行动作
        /// <summary>
        /// Returns object so each part can choose its own result type, and callers must cast it.
        /// </summary>
        object DoAction(int id, int param);//执行行为
        int GetPartID();//获取PartID
    }
}
