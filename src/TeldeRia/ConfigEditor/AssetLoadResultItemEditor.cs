/*
 * Tracks one config entry loaded in the editor. It copies the path and type from a
 * KeyValueScriptableObject. InitConfigCallBack runs InitConfigData on the attached config and sets
 * isDone, which ConfigManagerEditor.Update polls before launching the next entry.
 */
using UnityEngine;
using TeldeRia.Common.Data;
using System;

namespace TeldeRia.ConfigEditor
{
    public class AssetLoadResultItemEditor
    {
        public string pathName;
        public bool isDone;
        IConfigBaseData configBaseData;
        System.Action configFinishCallBack;
        public TeldeRia.Common.KeyValueScriptableObject keyValueScriptableObject;
        public string ConfigType;
        /// <summary>
        /// keyValueScriptableObject must not be null, since Value and ConfigType are read from it
        /// here.
        /// </summary>
        public AssetLoadResultItemEditor(IConfigBaseData configBaseData, System.Action configFinishCallBack, TeldeRia.Common.KeyValueScriptableObject keyValueScriptableObject)
        {
            this.configBaseData = configBaseData;
            this.configFinishCallBack = configFinishCallBack;
            this.pathName = keyValueScriptableObject.Value;
            this.keyValueScriptableObject = keyValueScriptableObject;
            this.ConfigType = keyValueScriptableObject.ConfigType;
            this.isDone = false;
        }
        public void InitConfigCallBack()
        {
            // With no config attached it only logs, and isDone stays false.
            if (configBaseData != null)
            {
                configBaseData.InitConfigData();
                isDone = true;
            }
            else
            {
                    Debug.LogError("资源加载失败:" + pathName);
            }
        }
    }
}
