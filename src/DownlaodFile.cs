using UnityEngine.Networking;

/// <summary>
/// The downloader a DownMgr drives: one file at a time, and a failed request tells the manager the
/// network is gone (noNet), so it restarts the download once the network is back.
/// </summary>
public class DownlaodFile : DyFile.DownloadFile
{
    private DownMgr mgr;

    public void InitMgr(DownMgr mgr)
    {
        this.mgr = mgr;
    }

    public _DownloadHandler StartDownload(string url, string savePath)
    {
        StopDownload(url);
        return StartDownload(null, url, savePath);
    }

    public override void OnError(UnityWebRequest request, string url)
    {
        base.OnError(request, url);
        if (mgr != null) mgr.noNet = true;
    }
}
