/*
 * Loads editor config assets one at a time, with chosen types first. AddConfigItem names priority
 * types. callbackLoadConfigAllEditor reads the KeyValueScriptableObject list of a PathLoadConfig
 * and queues the priority entries in AddConfigItem order and the rest in asset order. It then
 * launches the first entry. Update, enabled by initstate, polls the current
 * AssetLoadResultItemEditor; each time it reports done, the item is recorded and the next queued
 * entry is launched. When both queues are empty, Update logs the elapsed time, calls finishLoad,
 * drops the callbacks and disables itself.
 */
using UnityEngine;
using TeldeRia.Common.Data;
using System.Collections.Generic;
using System.IO;
using System;
using LitJson;

namespace TeldeRia.ConfigEditor
{
    public class ConfigManagerEditor : SingletonUnity<ConfigManagerEditor>
    {
        #region 数据定义
        string pathConfig = "Assets/assetsbundle/config/ConfigData/PathLoadConfig.asset";
        public bool IsUsedLocal;//是否使用本地文件，在编辑器里进行调试
        TeldeRia.Common.PathLoadConfig pathLoadConfig;//加载路径
        private ABLoadResultItem<TeldeRia.Common.PathLoadConfig> loadConfigAssetBundleRequest;//动态加载配置
        List<ABLoadResultItem<IConfigBaseData>> loadEndConfigAssetQue1 = new List<ABLoadResultItem<IConfigBaseData>>();
        ABLoadResultItem<IConfigBaseData> loadConfigDataAllRequest;//动态加载单个数据
        List<TeldeRia.Common.KeyValueScriptableObject> configPathList = new List<TeldeRia.Common.KeyValueScriptableObject>();
        //所有配置路径的集合表

        List<TeldeRia.Common.KeyValueScriptableObject> addConfigPath = new List<TeldeRia.Common.KeyValueScriptableObject>();
        //缓存排序后添加配置路径的集合表
        QueueData<TeldeRia.Common.KeyValueScriptableObject> otherConfigPathQue = new QueueData<TeldeRia.Common.KeyValueScriptableObject>();
        //其他未排序路径队列
        QueueData<TeldeRia.Common.KeyValueScriptableObject> orderConfigPathQue = new QueueData<TeldeRia.Common.KeyValueScriptableObject>();
        //排序后的路径队列
        List<TeldeRia.Common.KeyValueScriptableObject> orderConfigPath = new List<TeldeRia.Common.KeyValueScriptableObject>();
        //排序后的路径集合
        List<string> orderConfigPathStr = new List<string>();
        //开始时进行优先加载的类型集合
        Dictionary<string, TeldeRia.Common.KeyValueScriptableObject> keyValuePairs = new Dictionary<string, TeldeRia.Common.KeyValueScriptableObject>();
        //单个类型和配置的路径集合
        System.Action finishLoad;//完成加载事件
        System.Action<float> progressFun;
        /// <summary>
        /// Count of completed items; Update raises it once per finished item and sets it to
        /// fileLength at the end.
        /// </summary>
        int current = 0;//当前目录
        /// <summary>
        /// Total entries gathered by loadConfigData; a second PathLoadConfig adds its count to the
        /// first.
        /// </summary>
        int fileLength = 0;//文件个数
        bool isLaunchConfigData;
        bool isLaunchLoadConfig;
        TeldeRia.Common.KeyValueScriptableObject currentLoadItem;
        /// <summary>
        /// Never cleared in this class, so once set, every later completed item is logged as a
        /// failed load.
        /// </summary>
        bool isErr = false;


        //编辑器里使用的参数
        private List<AssetLoadResultItemEditor> loadEndConfigAssetQue1Editor = new List<AssetLoadResultItemEditor>();
        /// <summary>
        /// ConfigType to finished item; the first item of a type is kept, and later ones only warn.
        /// </summary>
        Dictionary<string, AssetLoadResultItemEditor> dictConfigData = new Dictionary<string, AssetLoadResultItemEditor>();
        float timeUsed = 0;
        //加载状态
        private AssetLoadResultItemEditor assetLoadResultItemEditorTemp;
        /// <summary>
        /// The item Update waits on; Update does nothing while this is null or its isDone is false.
        /// </summary>
        AssetLoadResultItemEditor assetLoadResultItemEditor;
        public bool isCheckKey = true;//检测关键字是否重复，默认监测
        #endregion

        #region unity内置回调函数

        /// <summary>
        /// Keeps the manager alive across scene loads.
        /// </summary>
        void Awake()
        {
            UnityEngine.Object.DontDestroyOnLoad(gameObject);
        }

        // Use this for initialization
        void Start()
        {

        }
        /// <summary>
        /// 添加需要优先加载配置
        /// </summary>
        /// <typeparam name="T"></typeparam>
        public void AddConfigItem<T>() where T : ScriptableObject
        {
            // The key is the type's short Name, compared with ConfigType. Adding the same type
            // twice has no effect, and call order sets load priority.
            string key = typeof(T).Name;
            if (!orderConfigPathStr.Contains(key))
            {
                orderConfigPathStr.Add(key);
            }

        }
        /// <summary>
        /// Update acts only after this runs: isLaunchConfigData starts false, and the component is
        /// re-enabled after Update disabled it at the end of the previous load.
        /// </summary>
        public void initstate()
        {
            isLaunchConfigData = true;
            isLaunchLoadConfig = true;
            enabled = true;
        }
        #region 加载配置文件内容
        void loadConfigData(TeldeRia.Common.PathLoadConfig pathLoadConfigParameter)
        {
            // Entries append to any earlier ones, while keyValuePairs keeps the last entry for
            // each ConfigType.
            addConfigPath.AddRange(pathLoadConfigParameter.PathAssetBundleAndConfig);
            fileLength = addConfigPath.Count;
            foreach (var item in pathLoadConfigParameter.PathAssetBundleAndConfig)
            {
                keyValuePairs[item.ConfigType] = item;
            }
        }
        /// <summary>
        /// 进行路径排序，先加载需要的配置文件
        /// </summary>
        void setOrderLoadConfig()
        {
            // For entries A, B, C with priorities C then A, this queues C and A, and
            // setOtherLoadConfig queues B, so loading runs C, A, B. Find takes the first entry of
            // a type, so a second entry of a priority type lands in neither queue.
            for (int i = 0, max = orderConfigPathStr.Count; i < max; i++)
            {
                TeldeRia.Common.KeyValueScriptableObject temp = addConfigPath.Find(item => item.ConfigType == orderConfigPathStr[i]);
                if (temp != null)
                {
                    orderConfigPathQue.EnQueue(temp);
                    orderConfigPath.Add(temp);
                }
            }

        }
        /// <summary>
        /// 获取未排序的配置路径
        /// </summary>
        void setOtherLoadConfig()
        {
            for (int i = 0, max = addConfigPath.Count; i < max; i++)
            {
                // List<string>.Find returns null when no priority name matches, which marks the
                // entry as non-priority.
                if (orderConfigPathStr.Find(item => item == addConfigPath[i].ConfigType) == null)
                {
                    otherConfigPathQue.EnQueue(
                        addConfigPath[i]);
                }
            }
        }
        #region  各种目录的加载路径

        /// <summary>
        /// 更新
        /// </summary>
        void Update()
        {
            // With fileLength 10, a current of 11 sets the flag.
            if (current > fileLength)
                isErr = true;
            if (assetLoadResultItemEditor != null)
            {
                if (assetLoadResultItemEditor.isDone)
                {
                    if (isLaunchConfigData)
                    {
                        // Each frame in which the held item reports done counts once, so advancing
                        // relies on the launch below putting a new item in
                        // assetLoadResultItemEditor.
                        current++;
                        if (!isErr)
                        {
                        }
                        else
                        {
                                Debug.LogError("加载文件失败" + assetLoadResultItemEditor.pathName);
                        }
                        assetLoadResultItemEditorTemp = null;
                        // A repeated path only draws a warning; the item is still appended.
                        assetLoadResultItemEditorTemp = loadEndConfigAssetQue1Editor.Find(item => item.pathName == assetLoadResultItemEditor.pathName);
                        if (assetLoadResultItemEditorTemp != null)
                        {
                            Debug.LogWarning("加载相同路径的资源" + assetLoadResultItemEditorTemp.pathName);
                        }
                        loadEndConfigAssetQue1Editor.Add(assetLoadResultItemEditor);
                        if (dictConfigData.ContainsKey(assetLoadResultItemEditor.ConfigType))
                        {
                            Debug.LogWarning("加载相同类型type：" + assetLoadResultItemEditor.ConfigType + "Path:"+assetLoadResultItemEditor.pathName);
                        }
                        else
                        {
                            dictConfigData[assetLoadResultItemEditor.ConfigType] = assetLoadResultItemEditor;
                        }

                        // Priority entries drain completely before any other entry is launched.
                        if (orderConfigPathQue.Count > 0)
                        {
                            currentLoadItem = orderConfigPathQue.DeQueue();
                            try
                            {
                                // A launch that throws sets isErr and is logged with the entry's
                                // file and type.
                                LaunchConfigDataEditor(currentLoadItem);
                            }
                            catch (Exception e)
                            {
                                isErr = true;
                                    Debug.LogError(string.Format("配置文件解析错误请检查配置文件{0}和脚本：{1}.------>错误信息:{2}", currentLoadItem.Value, currentLoadItem.ConfigType, e.Message));
                            }

                        }
                        else
                        {

                            if (otherConfigPathQue.Count > 0)
                            {
                                currentLoadItem = otherConfigPathQue.DeQueue();
                                try
                                {
                                    LaunchConfigDataEditor(currentLoadItem);
                                }
                                catch (Exception e)
                                {
                                    isErr = true;
                                        Debug.LogError(string.Format("配置文件解析错误请检查配置文件{0}和脚本：{1}.------>错误信息:{2}", currentLoadItem.Value, currentLoadItem.ConfigType, e.Message));
                                }
                            }
                            else
                            {
                                // Both queues are empty: current is pinned to fileLength and
                                // finishLoad is invoked before the callbacks are cleared.
                                // Disabling the component stops Update until initstate runs again.
                                current = fileLength;
                                NKDebugTool.LogError("---用时：" + (Time.realtimeSinceStartup-timeUsed));
                                finishLoad();
                                progressFun = null;
                                finishLoad = null;
                                loadConfigDataAllRequest = null;
                                assetLoadResultItemEditor = null;
                                isLaunchConfigData = false;

                                enabled = false;
                            }
                        }
                    }
                }
            }
        }
        #region 编辑器下的配置获取
        public void LaunchLoadConfigEditor(System.Action finishLoadCallBack, System.Action<float> progressCallBack)
        {
        }
        /// <summary>
        /// 当配置文件加载完成执行
        /// </summary>
        /// <param name="pathLoadConfigParameter"></param>
        void callbackLoadConfigAllEditor(TeldeRia.Common.PathLoadConfig pathLoadConfigParameter)
        {
            // Order matters: both queue builders read addConfigPath, which loadConfigData fills.
            loadConfigData(pathLoadConfigParameter);
            setOrderLoadConfig();

            setOtherLoadConfig();
            // Loading is kicked off through the priority queue. With no priority entries, the
            // first non-priority entry is launched here.
            if (orderConfigPathQue.Count > 0)
                LaunchConfigDataEditor(orderConfigPathQue.DeQueue());
            else if (otherConfigPathQue.Count > 0)
                LaunchConfigDataEditor(otherConfigPathQue.DeQueue());
        }

        void LaunchConfigDataEditor(TeldeRia.Common.KeyValueScriptableObject keyValuePair)
        {
        }
        #endregion
        /// <summary>
        /// 获去路径
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        string getPathAll(string path)
        {
            // Drops only the extension: for Assets/cfg/Item.asset the result is the directory that
            // Path.GetDirectoryName returns, a slash, and Item.
            return Path.GetDirectoryName(path) + "/" + Path.GetFileNameWithoutExtension(path);
        }
        #endregion
        #endregion

        #endregion
    }
}
