// Stand-in for the game server's lobby actions (part of GameServerStub.GameServer):
// getSlotDynamicInfo, vip, gift, shop and verify. Their data is lobby.xml in the folder named by
// the setting SLOTS_LOBBY_DATA (environment variable, read on each request), else in the data
// folder. getSlotDynamicInfo answers the elements of its <sync>, one per lobby callback.
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Linq;

namespace GameServerStub
{
    public partial class GameServer
    {
        public const string LobbyFile = "lobby.xml";

        private XElement LobbyData()
        {
            string folder = Environment.GetEnvironmentVariable("SLOTS_LOBBY_DATA");
            return XElement.Load(string.IsNullOrEmpty(folder) ? DataPath(LobbyFile) : Path.Combine(folder, LobbyFile));
        }

        private static string Root(params object[] content)
        {
            return new XElement("root", content).ToString(SaveOptions.DisableFormatting);
        }

        [ServerAction("getSlotDynamicInfo")]
        private string SlotDynamicInfo(Dictionary<string, string> fields)
        {
            return Root(LobbyData().Element("sync").Elements());
        }

        [ServerAction("vip")]
        private string Vip(Dictionary<string, string> fields)
        {
            return Root(LobbyData().Element("vip"));
        }

        /// <summary>gift without id -> the bag and the friend invitations; with id -> ok="1" when
        /// it is one of the bag's start gifts.</summary>
        [ServerAction("gift")]
        private string Gift(Dictionary<string, string> fields)
        {
            XElement data = LobbyData();
            string id = Field(fields, "id");
            if (id == string.Empty)
            {
                return Root(data.Element("bag"), data.Element("friend"));
            }
            bool ok = Array.IndexOf(data.Element("bag").Attribute("start").Value.Split(','), id) >= 0;
            return Root(new XElement("gift", new XAttribute("id", id), new XAttribute("ok", ok ? "1" : "0")));
        }

        [ServerAction("shop")]
        private string Shop(Dictionary<string, string> fields)
        {
            return Root(LobbyData().Element("shop"));
        }

        /// <summary>verify (pid, receipt, signature, type): the stand-in takes no payments, so
        /// every purchase is unpaid.</summary>
        [ServerAction("verify")]
        private string Verify(Dictionary<string, string> fields)
        {
            return Root(new XElement("verify", new XAttribute("pid", Field(fields, "pid")), new XAttribute("paid", "0")));
        }
    }
}
