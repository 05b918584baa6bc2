// Stand-in for the game server's operator console: the lines typed while the stand-in runs. `send CMD BODY` sends
// message CMD (its number or its GS2CPackType name) to the connected game client, for what only the real server's rules
// start: BODY as text fields (a:b:c), or, where the game registered a protobuf type for CMD
// (NetworkEventSystem.RegisterServerMsgType), as that type written in JSON. It prints what it sent, or why it could not.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text;
using System.Text.Json;
using ProtoBuf;
using TeldeRia.Network.EventSystem;

namespace GameServerStandIn
{
    public class ServerConsole
    {
        // The client's messages are classes of public fields.
        static readonly JsonSerializerOptions Json = new JsonSerializerOptions { IncludeFields = true };

        readonly GameServer server;
        readonly Action<string> print;

        public ServerConsole(GameServer server, Action<string> print)
        {
            this.server = server;
            this.print = print;
        }

        // Each line of the input until its end.
        public void Run(TextReader input)
        {
            string line;
            while ((line = input.ReadLine()) != null)
            {
                Command(line);
            }
        }

        public void Command(string line)
        {
            string[] words = line.Trim().Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0)
            {
                return;
            }
            if (words[0] != "send" || words.Length < 2)
            {
                print("unknown command: " + line + " (send CMD BODY)");
                return;
            }
            int cmd;
            GS2CPackType named;
            if (!int.TryParse(words[1], out cmd))
            {
                if (!Enum.TryParse(words[1], out named))
                {
                    print("not sent: " + words[1] + " is no message number or GS2CPackType name");
                    return;
                }
                cmd = (int)named;
            }
            string text = words.Length > 2 ? words[2] : "";
            Type type = MessageType(cmd);
            byte[] body = Encoding.UTF8.GetBytes(text);
            if (type != null)
            {
                MemoryStream ms = new MemoryStream();
                try
                {
                    Serializer.NonGeneric.Serialize(ms, JsonSerializer.Deserialize(text, type, Json));
                }
                catch (JsonException e)
                {
                    print("not sent: message " + cmd + " is a " + type.Name + " written in JSON: " + e.Message);
                    return;
                }
                body = ms.ToArray();
            }
            if (!server.SendToGame(cmd, body))
            {
                print("not sent: no game client is connected");
                return;
            }
            print("sent " + cmd + (type == null ? ": " + GameServer.Describe(body) : " as " + type.Name + ": " + text));
        }

        // The protobuf type the game registered for the message, null for text (the table is the game's own, filled as
        // the game starts).
        static Type MessageType(int cmd)
        {
            var types = (Dictionary<int, Type>)typeof(NetworkEventSystem).GetField("msgTypes", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
            lock (types)
            {
                Type type;
                return types.TryGetValue(cmd, out type) ? type : null;
            }
        }
    }
}
