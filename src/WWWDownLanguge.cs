/*
 * Downloads one language's asset bundles and its version file into a local folder, one file at a
 * time. It reports progress to a callback and destroys its own GameObject when finished or on
 * failure. StartDowmn stores the URL, folder and callback, then starts GetManifest to obtain the
 * language's AssetBundleManifest. DownManifestDone turns the manifest's bundle list into the files
 * queue. CheckList and DownLoad then alternate, and each download removes the head of the queue
 * and calls CheckList for the next. StartDowmn is the entry point because the other members read
 * the fields it sets.
 */
using GameModule;
using GameModule.UpdateGame;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class WWWDownLanguge : MonoBehaviour
{
    private string url;
    private string langName;
    private string saveFolderName;
    private List<string> files;
    private Action<float> callBack;
    private int lenthAll;
    private AssetBundleManifest manifest;

    public void StartDowmn(string url, string langName, string saveFolderName, Action<float> callBack)
    {
        // The language name is concatenated straight onto the given URL and becomes the folder
        // under which the manifest and every file are fetched.
        this.url = url + langName + "/";
        this.langName = langName;
        this.saveFolderName = saveFolderName;
        this.callBack = callBack;
        StartCoroutine(GetManifest());
    }

    public IEnumerator GetManifest()
    {
        // The manifest bundle is named after the language and sits in that language's folder.
        string manifestPath = url + langName;
        if (Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.WindowsPlayer)
        {
            // Windows editor and player read the manifest bundle from a local folder instead of
            // the URL.
            var ab = AssetBundle.LoadFromFile((Application.dataPath + "/ABLanguageStreamingAssets/") + langName + "/" + langName);
            manifest = ab.LoadAsset<AssetBundleManifest>("AssetBundleManifest");
            // Unload(false) releases the bundle but keeps the already loaded manifest object
            // usable.
            ab.Unload(false);
        }
        else
        {
            using ( var wwwManifest = new WWW(manifestPath))
            {
                yield return wwwManifest;
                if (!string.IsNullOrEmpty(wwwManifest.error))
                {
                }
                else
                {
                    var ab = wwwManifest.assetBundle;
                    manifest = ab.LoadAsset<AssetBundleManifest>("AssetBundleManifest");
                    ab.Unload(false);
                }
                wwwManifest.Dispose();
            }
        }
        // Manifest is null here when the download failed or the asset was missing. The callback
        // then gets 1f, the same value as completion, and no files are fetched.
        if (null == manifest)
        {
            callBack(1f);
            GameObject.Destroy(gameObject);
            yield break;
        }
        else
        {
            DownManifestDone();
        }
    }

    private void DownManifestDone()
    {
        var bundleNames = manifest.GetAllAssetBundles();
        files = new List<string>(bundleNames);
        // The version file is queued after every bundle, so it is written only once all bundles
        // have downloaded.
        var ff = "atlas/" + langName + "Version.text";
        files.Add(ff);
        // The total is kept for progress, since files shrinks as downloads finish.
        lenthAll = files.Count;
        CheckList();
    }

    private void CheckList()
    {
        if (files.Count > 0)
        {
            var v = files[0];
            string filePath = string.Empty;
            if (Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.WindowsPlayer)
            {
                // Windows writes into the resource folder given by BuildPath, and other platforms
                // write into the folder passed to StartDowmn.
                filePath = BuildPath._Instance.ResourceFolder + v;
            }
            else
            {
                filePath = saveFolderName + "/" + v;
            }
            // Only the head of the queue is downloaded. DownLoad removes it and calls back here,
            // which keeps downloads sequential.
            StartCoroutine(DownLoad(url + v, filePath));
        }else {
            StopAllCoroutines();
            callBack(1f);
            GameObject.Destroy(gameObject);
        }
    }

    IEnumerator DownLoad(string url, string filePath)
    {
        var www = new WWW(url);
        yield return www;
        if (!string.IsNullOrEmpty(www.error))
        {
            // A failed file ends the run like a missing manifest does, so the version file is not written.
            www.Dispose();
            callBack(1f);
            GameObject.Destroy(gameObject);
            yield break;
        }
        if (www.isDone)
        {
            // An existing file is deleted before rewriting. Otherwise, its parent directory is
            // created if needed, since FileStream does not create folders.
            if (File.Exists(filePath))
            {
                File.Delete(filePath);
            }
            else
            {
                if (!Directory.Exists(GetDirectoryName(filePath)))
                {
                    Directory.CreateDirectory(GetDirectoryName(filePath));
                }
            }
            using (FileStream fileStream = new FileStream(filePath, FileMode.Create))
            {
                byte[] fileBytes = www.bytes;
                // Writes in 4096-byte chunks, so 10000 bytes go out as 4096, 4096 and 1808. For
                // exactly 8192 bytes, a final zero-length write ends the loop.
                int readCount = 4096;
                int readIndex = 0;
                int totalCount = fileBytes.Length;
                var readble = true;
                while (readble)
                {
                    if (totalCount - readIndex < readCount)
                    {
                        readCount = totalCount - readIndex;
                        readble = false;
                    }
                    fileStream.Write(fileBytes, readIndex, readCount);
                    readIndex += readCount;
                }
                fileStream.Close();
                fileStream.Dispose();
            }
        }
        www.Dispose();
        files.RemoveAt(0);
        if (callBack != null)
        {
            // The value passed is the share still queued. With 10 entries, finishing the first
            // passes 9 / 10 = 0.9.
            callBack(files.Count / (float)lenthAll);
        }
        CheckList();
    }


    private string GetDirectoryName(string fileFullName)
    {
        // Returns everything before the last '/', so "cache/atlas/enVersion.text" gives
        // "cache/atlas".
        return fileFullName.Substring(0, fileFullName.LastIndexOf('/'));
    }
}
