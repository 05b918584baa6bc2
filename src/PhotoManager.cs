/*
 * Loads photos into UI RawImage components, preferring a PNG cached under the app's persistent
 * data folder and otherwise asking SDKManager to fetch the object by key. Cache paths all come
 * from GetOssDownloadPath, and thumbnails use the photo id with "_thumbnail" appended. The batch
 * methods request files missing from the cache, then publish a "DownImage" event carrying the same
 * dictionary so a SpaceView listener can fill the images. A lazily created singleton holds the
 * view name and panel setting.
 */
using UnityEngine;
using System;
using System.IO;
using UnityEngine.UI;
using TeldeRia.Common;
using TeldeRia.Common.EvnetSystem;
using System.Collections;
using System.Collections.Generic;

public class PhotoManager
{
    private static PhotoManager _instance;
    /// <summary>
    /// Created on first access and reused afterwards.
    /// </summary>
    public static PhotoManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new PhotoManager();
            }
            return _instance;
        }
    }

    /// <summary>
    /// A RawImage with this name is resized to its texture's native size after a cache load.
    /// </summary>
    public string photo_view_name = "img_show_photo";
    public OpenPanel openPanel = OpenPanel.Album;

    public IEnumerator IEDownLoad(string str,RawImage raw)
    {
        // Waits one frame before any file or SDK work.
        yield return null;
        string path = GetOssDownloadPath(str);
        if (!File.Exists(path))
        {
            SDKManager.GetObject(str, raw);
        }
        else
        {
            raw.texture = readTextureFile(path);
            if (raw.name == photo_view_name)
            {
                raw.SetNativeSize();
            }
        }
    }

    /// <summary>
    /// Creates the photo folder when missing, so callers can rely on it existing; id "abc" maps to
    /// persistentDataPath/photo/abc.png.
    /// </summary>
    public string GetOssDownloadPath(string fileid)
    {
        string path1 = Path.Combine(Application.persistentDataPath, "photo");
        if (!Directory.Exists(path1))
        {
            Directory.CreateDirectory(path1);
        }
        return Path.Combine(path1, fileid + ".png");
    }
    
    public IEnumerator IEDownLoadThumbnail(string str, RawImage raw)
    {
        yield return null;
        // For id "abc" the key is "abc_thumbnail", cached as photo/abc_thumbnail.png.
        string _key = str + "_thumbnail";
        string path = GetOssDownloadPath(_key);
        if (!File.Exists(path))
        {
            SDKManager.GetObject(_key, raw);
        }
        else
        {
            raw.texture = readTextureFile(path);
            NKDebugTool.Log("心情缩略图下载成功");
        }
    }

    public void DownloadRawImageThumbnail(object obj)
    {
        Dictionary<string, RawImage> dic = obj as Dictionary<string,RawImage>;
        foreach (KeyValuePair<string, RawImage> pair in dic)
        {
            string _key = pair.Key + "_thumbnail";
            string path = GetOssDownloadPath(_key);
            if (!File.Exists(path))
            {
                SDKManager.GetObject(_key);
            }
        }
        // Published even when every file was already cached, with the whole dictionary attached.
        LogicEvnetSystem.Publish("SpaceView", "DownImage", SpaceView.DownloadType.Thumbnail, dic);
    }

    public void DownloadRawImage(object obj)
    {
        Dictionary<string, RawImage> dic = obj as Dictionary<string, RawImage>;
        foreach (KeyValuePair<string, RawImage> pair in dic)
        {
           string path = GetOssDownloadPath(pair.Key);
           if (!File.Exists(path))
           {
               SDKManager.GetObject(pair.Key, pair.Value);
           }
        }
        LogicEvnetSystem.Publish("SpaceView", "DownImage", SpaceView.DownloadType.RawImage, dic);
    }

    public void UpLoadingPhoto(OpenPanel panel)
    {
    }

    public void OpenAlbum()
    {
        SDKManager.OpenPick();
    }

    public void OpenCamera()
    {
        SDKManager.OpenCamera();
    }

    /// <summary>
    /// Reads the whole file into memory; returns null for a null or empty path, or after logging
    /// any exception.
    /// </summary>
    public static Texture2D readTextureFile(string path)
    {
        try{
            if (string.IsNullOrEmpty(path))
            {
                return null;
            }
            //使用流的形式读取
            string filePath = path;//文件流路径
            FileStream fileStream = new FileStream(filePath, FileMode.Open, FileAccess.Read);//创建一个文件流对象
            fileStream.Seek(0, SeekOrigin.Begin);//定位偏移量
            byte[] by = new byte[fileStream.Length];
            fileStream.Read(by, 0, (int)fileStream.Length);//读取
            fileStream.Close();
            fileStream.Dispose();
            fileStream = null;
            // LoadImage replaces these with the decoded image's own size, so they are only initial
            // values.
            int width = 1280;
            int height = 720;
            //创建Texture
            Texture2D tex = new Texture2D(width, height, TextureFormat.RGB24, false);
            //将图片数据流加载进来
            tex.LoadImage(by);
            return tex ;
        }
        catch(Exception e)
        {
            NKDebugTool.LogError("tpw readTextureFile error:" + e.ToString());
            return null;
        }
    }
}
