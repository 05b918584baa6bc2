/*
 * Tracks an update state for each file path and writes it to a text file under the resource folder
 * after every change. The singleton loads that file when it is first created. AddNewUpdateFiles
 * marks paths as pending with 0, and UpdateFile either raises a failure count by one or marks
 * success as -1. GetNeedUpdateFileList returns the paths still worth retrying. The stored form is
 * a single string of key:value pairs, each ended by '|'.
 */
using System;
using System.Collections.Generic;
using GameModule.UpdateGame;
using MimeRio.Utility;
using TeldeRia.Util;

public class FileUpdateInfoManager
{
    #region 字段
    private static FileUpdateInfoManager s_Instance;
    /// <summary>
    /// Value per path: 0 when pending, a positive number of failures, or -1 after success.
    /// </summary>
    private Dictionary<string, int> _updateInfoDic = new Dictionary<string, int>();

    #endregion
    #region 构造

    private FileUpdateInfoManager()
    {
        InitUpdateInfoDic();
    }


    public static void Destory()
    {
        s_Instance = null;
    }

    #endregion
    #region 属性

    public static FileUpdateInfoManager Instance
    {
        get
        {
            if (s_Instance == null)
            {
                s_Instance = new FileUpdateInfoManager();
            }
            return s_Instance;
        }
    }

    private string _path
    {
        get
        {
            return BuildPath._Instance.ResourceFolder + BuildPath._Instance.UPDATE_FILE_INFOS;
        }
    }

    #endregion
    #region 方法
    public Dictionary<string, int> GetUpdateInfoDic()
    {
        return _updateInfoDic;
    }

    public List<string> GetNeedUpdateFileList()
    {
        // Returns null, not an empty list, when nothing is tracked, so callers must handle both.
        if (_updateInfoDic == null || _updateInfoDic.Count <= 0)
        {
            return null;
        }
        List<string> pathList = new List<string>();
        foreach (var item in _updateInfoDic)
        {
            // Keeps pending files and those with one or two failures; a third failure (value 3) or
            // success (-1) drops the path, e.g. {a:0, b:2, c:3, d:-1} yields a and b.
            if (item.Value < 3 && item.Value >= 0)
            {
                pathList.Add(item.Key);
            }
        }
        return pathList;
    }

    /// <summary>
    /// 添加需要更新的文件
    /// </summary>
    /// <param name="paths"></param>
    public void AddNewUpdateFiles(List<string> paths)
    {
        NKDebugTool.Log("AddNewUpdateFiles:" + (paths != null ? paths.Count : 0));
        if (paths != null && paths.Count > 0)
        {
            foreach (var path in paths)
            {
                // Resets any earlier failure count or success mark to pending; the file is written
                // once, after the whole list.
                _updateInfoDic[path] = 0;
            }
            SaveInfo();
        }
    }

    public static void LogToLocal(string content)
    {
        string logPath = PathUtility.PersistentPath + "/LogInfo/NKupdateGame.log";
        content += "\n";
        FileUtility.WriteFile(logPath, content, true);
    }

    /// <summary>
    /// version 2.19 update:更新存储的文件是否更新失败或者成功。
    /// </summary>
    public void UpdateFile(string path, bool isFailed)
    {
        if (isFailed)
        {
            UpdateFailed(path);
        }
        else
        {
            UpdateSuccess(path);
        }
    }

    /// <summary>
    /// 更新失败文件，失败次数+1.
    /// </summary>
    public void UpdateFailed(string path)
    {
        int value = 0;
        // A missing path leaves value at 0 and ends at 1; a path marked -1 goes to 0 and counts as
        // pending again.
        _updateInfoDic.TryGetValue(path, out value);
        value++;
        UpdateAndSave(path, value);
    }

    /// <summary>
    /// 更新成功，将状态标记为-1。
    /// </summary>
    /// <param name="path">Path.</param>
    public void UpdateSuccess(string path)
    {
        UpdateAndSave(path, -1);
    }

    /// <summary>
    /// 清除key。
    /// </summary>
    /// <param name="path">Path.</param>
    public void DeleteKey(string path)
    {
        _updateInfoDic.Remove(path);
        SaveInfo();
    }


    public void UpdateAndSave(string path, int times)
    {
        _updateInfoDic[path] = times;
        SaveInfo();
    }

    public void Destroy()
    {
        s_Instance = null;
    }
    #endregion
    #region 工具方法

    private string GetUpdateInfo()
    {
        string path = string.Empty;
        var sb = new System.Text.StringBuilder();
        foreach (var item in _updateInfoDic)
        {
            sb.Append(item.Key);
            sb.Append(":");
            sb.Append(item.Value);
            sb.Append("|");
        }
        path = sb.ToString();
        return path;
    }

    private string GetLocalFile()
    {
        string content = string.Empty;
        if (System.IO.File.Exists(_path))
        {
            content = FileUtility.ReadFile(_path);
        }
        return content;
    }

    /// <summary>
    /// Writes the whole dictionary each time, e.g. {a:0, b:-1} becomes "a:0|b:-1|".
    /// </summary>
    private void SaveInfo()
    {
        string content = GetUpdateInfo();
        FileUtility.WriteFile(_path, content, false);
    }

    private void InitUpdateInfoDic()
    {
        string localFileInfo = GetLocalFile();
        string[] infoArray = localFileInfo.Split('|');
        // The trailing '|' leaves an empty last piece, which fails the Length > 1 test below and
        // is skipped; an empty or missing file gives a single piece, and nothing is loaded.
        if (infoArray.Length > 1)
        {
            foreach (var item in infoArray)
            {
                string[] pathKeyAndValue = item.Split(':');
                if (pathKeyAndValue.Length > 1)
                {
                    // A value that is not an integer makes int.Parse throw out of the constructor,
                    // so Instance fails and s_Instance stays null.
                    _updateInfoDic[pathKeyAndValue[0]] = int.Parse(pathKeyAndValue[1]);
                }
            }
        }
    }
    #endregion
}
