// Stand-in for the Unity engine: web requests (local paths and file:// read from disk, http over the network), results handed to the download handler in the frame loop.
using System;
using System.Collections.Generic;
using System.Text;

namespace UnityEngine.Networking
{
    public class UnityWebRequest : IDisposable
    {
        readonly string url, method;
        readonly Dictionary<string, string> headers = new Dictionary<string, string>();
        Web.Response response;
        bool aborted;

        public UnityWebRequest(string url, string method) { this.url = url; this.method = method; }
        public static UnityWebRequest Get(string uri) { return new UnityWebRequest(uri, "GET") { downloadHandler = new DownloadHandlerBuffer() }; }

        public DownloadHandler downloadHandler { get; set; }
        /// <summary>
        /// Only stored and never read: a response always reaches the handler whole, so this flag
        /// has no effect here, unlike Unity, where it switches the upload to chunked transfer
        /// encoding.
        /// </summary>
        public bool chunkedTransfer { get; set; }
        public bool disposeDownloadHandlerOnDispose { get; set; } = true;
        public bool isDone { get; private set; }
        // A network failure (no status) or an HTTP error status.
        public bool isError { get { return isDone && (response.code == 0 || response.code >= 400); } }
        public string error { get { return isDone ? response.error : null; } }
        public void SetRequestHeader(string name, string value) { headers[name] = value; }

        public AsyncOperation Send()
        {
            var task = Web.Fetch(url, method, headers);
            var op = new AsyncOperation();
            op.ready = () => task.IsCompleted || aborted;
            op.finish = () =>
            {
                response = aborted ? new Web.Response { error = "Request aborted" } : task.Result;
                if (!aborted && response.code > 0) downloadHandler?.Deliver(response.data);
                isDone = true;
            };
            return op;
        }
        public void Abort() { aborted = true; }
        public void Dispose() { if (disposeDownloadHandlerOnDispose) downloadHandler?.Dispose(); }
    }

    public abstract class DownloadHandler : IDisposable
    {
        public bool isDone { get; private set; }
        public byte[] data { get { return GetData(); } }
        public string text { get { return GetText(); } }
        protected virtual byte[] GetData() { return null; }
        protected virtual string GetText() { var d = GetData(); return d == null ? null : Encoding.UTF8.GetString(d); }
        protected virtual bool ReceiveData(byte[] data, int dataLength) { return true; }
        protected virtual void ReceiveContentLength(int contentLength) { }
        protected virtual void CompleteContent() { }
        public virtual void Dispose() { }

        internal void Deliver(byte[] body)
        {
            ReceiveContentLength(body.Length);
            if (body.Length > 0) ReceiveData(body, body.Length);
            CompleteContent();
            isDone = true;
        }
    }

    public sealed class DownloadHandlerBuffer : DownloadHandler
    {
        byte[] received;
        protected override bool ReceiveData(byte[] data, int dataLength) { received = data; return true; }
        protected override byte[] GetData() { return received; }
    }

    // A handler a script writes: it is handed the body through ReceiveContentLength, ReceiveData and CompleteContent.
    public class DownloadHandlerScript : DownloadHandler
    {
        public DownloadHandlerScript() { }
        /// <summary>
        /// The buffer is ignored and ReceiveData gets the whole body in one call, whereas Unity
        /// hands the data over in pieces through the preallocated buffer.
        /// </summary>
        public DownloadHandlerScript(byte[] preallocatedBuffer) { }
    }
}
