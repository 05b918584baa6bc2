/*
 * Extracts a single zip into the persistent data folder on a background thread. The constructor
 * starts that thread only if the file exists and logs an error otherwise. When extraction
 * completes, OnZipOver deletes the zip and invokes the callback once. Destroy sets the quit flag
 * on UnSharpZip.
 */
using System;
using System.IO;
using System.Threading;
using UnityEngine;

/// <summary>
/// 解压游戏 使用是新线程中
/// </summary>
public class UnZipThreadSimple
{
    private System.Threading.Thread aThread = null;
    private UnSharpZip unZIP = null;
    private Action ZipDone;
    protected string path = string.Empty;
    private string extractPath = string.Empty;

    public UnZipThreadSimple(string path, Action ZipDone)
    {
        unZIP = new UnSharpZip();
        extractPath = UnityEngine.Application.persistentDataPath;
        this.path = path;
        this.ZipDone = ZipDone;
        if (File.Exists(path))
        {
            aThread = new System.Threading.Thread(UnZipFile);
            aThread.IsBackground = true;
            aThread.Start();
        }
        else
        {
            Debug.LogError("zipFile not found " + path);
        }
    }
    private void UnZipFile()
    {
        // The pack index is passed as 0, and OnZipOver ignores it.
        unZIP.UnzipWithPath(0, path, extractPath, OnZipOver);
        aThread.Abort();
    }

    public void Destroy()
    {
        unZIP.quit = true;
    }
    protected void OnZipOver(int id)
    {
        File.Delete(path);
        if(ZipDone != null)
        {
            ZipDone.Invoke();
            // Clearing the delegate makes sure the callback runs at most once.
            ZipDone = null;
        }
    }
}
