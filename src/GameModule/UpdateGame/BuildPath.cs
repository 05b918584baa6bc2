using System.Net;
using System.Net.Sockets;
using UnityEngine;

namespace GameModule.UpdateGame
{
    /// <summary>
    /// Where the update files live: downloads go under persistentDataPath, the packaged copies are
    /// in StreamingAssets, and the update server is WebResourcesFolder (this machine).
    /// </summary>
    public class BuildPath
    {
        public static readonly BuildPath _Instance = new BuildPath();

        public string filelist = "filelist.json";
        public string checkFileList = "checkfilelist.txt";
        public string exportCompletedFile = "exportcompleted.txt";
        public string UPDATE_FILE_INFOS = "updatefileinfos.txt";
        public string WebResourcesFolder = "http://127.0.0.1/update/";

        public string ResourceFolder { get { return Application.persistentDataPath + "/"; } }

        public string FileStreamFolder { get { return "file://" + Application.streamingAssetsPath + "/"; } }

        // The first IPv4 address of this device, or 127.0.0.1.
        public string GetIPVAddress()
        {
            try
            {
                foreach (IPAddress ip in Dns.GetHostAddresses(Dns.GetHostName()))
                {
                    if (ip.AddressFamily == AddressFamily.InterNetwork)
                    {
                        return ip.ToString();
                    }
                }
            }
            catch (SocketException)
            {
            }
            return "127.0.0.1";
        }
    }
}
