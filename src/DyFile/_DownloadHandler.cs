/*
 * Streams a UnityWebRequest body into a temporary file and resumes from a partial one. The
 * constructor reads the temp file's size into DownedLength, ReceiveContentLength adds the length
 * the server still has to send, ReceiveData appends each chunk and counts it, and CompleteContent
 * swaps the file into place and calls the registered callbacks. Each handler registers a
 * DownloadDebug with its DyFile.DownloadFile owner and removes it on dispose.
 */
using System;
using System.IO;
using UnityEngine.Networking;

/// <summary>
/// Writes a download into savePath + ".temp" as it arrives, counting on from what that file already
/// holds (its size is the Range start), and moves it to savePath once the body is complete.
/// </summary>
public class _DownloadHandler : DownloadHandlerScript
{
    public class DownloadDebug
    {
        public _DownloadHandler handler;
    }

    private DyFile.DownloadFile owner;
    private DownloadDebug debug;
    private string savePath;
    private FileStream stream;
    private Action<string> completeBack;

    public int DownedLength;
    public int ContentLength;
    public int LastDownedLength;
    public float ProgressStopTime;
    public bool error;
    public bool done;

    public _DownloadHandler(DyFile.DownloadFile owner, string savePath)
    {
        this.owner = owner;
        this.savePath = savePath;
        if (File.Exists(TempPath))
        {
            // DownedLength starts at the number of bytes already on disk, or 0 when there is no
            // temp file.
            DownedLength = (int)new FileInfo(TempPath).Length;
        }
        debug = new DownloadDebug { handler = this };
        owner.AddDebug(debug);
    }

    private string TempPath { get { return savePath + ".temp"; } }

    public void RegisteCompleteBack(Action<string> back) { completeBack += back; }

    public void RemoveCompleteBack(Action<string> back) { completeBack -= back; }

    protected override void ReceiveContentLength(int contentLength)
    {
        // The server reports only what is still to come, so the total adds what is already on
        // disk: 4000 bytes on disk plus 6000 reported gives 10000.
        ContentLength = DownedLength + contentLength;
    }

    protected override bool ReceiveData(byte[] data, int dataLength)
    {
        if (stream == null)
        {
            string dir = Path.GetDirectoryName(Path.GetFullPath(TempPath));
            Directory.CreateDirectory(dir);
            // The stream is opened on the first chunk; Append creates the file or writes after its
            // existing bytes, so resumed data follows the old part.
            stream = new FileStream(TempPath, FileMode.Append);
        }
        stream.Write(data, 0, dataLength);
        DownedLength += dataLength;
        // Returning true tells UnityWebRequest to keep delivering data.
        return true;
    }

    protected override void CompleteContent()
    {
        // The stream is closed first so the temp file is not held open while it is moved.
        CloseStream();
        if (File.Exists(TempPath))
        {
            // File.Move fails when the target already exists, so an older copy is deleted first.
            if (File.Exists(savePath)) File.Delete(savePath);
            File.Move(TempPath, savePath);
        }
        // done is set before the callbacks run, so they already see the finished state.
        done = true;
        if (completeBack != null) completeBack(savePath);
    }

    public override void Dispose() { OnDispose(); }

    public void OnDispose()
    {
        CloseStream();
        owner.RemoveDebug(debug);
    }

    private void CloseStream()
    {
        if (stream != null)
        {
            stream.Dispose();
            stream = null;
        }
    }
}
