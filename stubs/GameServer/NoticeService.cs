// Stand-in for the game's notice service: a plain HTTP listener on this machine that answers the login view's notice
// request (NoticeDataManager: GET /game/get_announce?game_id=...&channel_id=...&version=...&lang=...) with the
// notices of a JSON file, as the client reads them (NoticeDataFormat: error_code, error_reason, NoticeID, NoticeLists).
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace GameServerStandIn
{
    public class NoticeService
    {
        readonly string file;
        readonly Action<string> print;
        readonly TcpListener listener;

        public NoticeService(string file, int port, Action<string> print)
        {
            this.file = file;
            this.print = print;
            listener = new TcpListener(IPAddress.Loopback, port);
        }

        public int Port { get { return ((IPEndPoint)listener.LocalEndpoint).Port; } }

        public void Start()
        {
            listener.Start();
            Thread thread = new Thread(Accept);
            thread.IsBackground = true;
            thread.Start();
        }

        public void Stop()
        {
            listener.Stop();
        }

        void Accept()
        {
            try
            {
                while (true)
                {
                    using (TcpClient client = listener.AcceptTcpClient())
                    {
                        Answer(client.GetStream());
                    }
                }
            }
            catch (SocketException)
            {
                // Stop ends the loop.
            }
        }

        // One request: its head up to the blank line; the file's text for the notice path, else not found.
        void Answer(NetworkStream stream)
        {
            StringBuilder head = new StringBuilder();
            for (int b; !head.ToString().EndsWith("\r\n\r\n") && (b = stream.ReadByte()) >= 0; )
            {
                head.Append((char)b);
            }
            string[] request = head.ToString().Split(' ');
            string path = request.Length > 1 ? request[1] : "";
            bool found = path.StartsWith("/game/get_announce") && File.Exists(file);
            print("[notice] " + path + (found ? ": the notices of " + file : ": not found"));
            byte[] body = found ? File.ReadAllBytes(file) : new byte[0];
            byte[] reply = Encoding.ASCII.GetBytes((found ? "HTTP/1.1 200 OK" : "HTTP/1.1 404 Not Found") + "\r\nContent-Type: application/json; charset=utf-8\r\nContent-Length: " + body.Length + "\r\nConnection: close\r\n\r\n");
            stream.Write(reply, 0, reply.Length);
            stream.Write(body, 0, body.Length);
        }
    }
}
