// Stand-in for the game server's login action (part of GameServerStub.GameServer).
// The player store is players.txt in the data folder, one player a line:
//   id<TAB>fbid<TAB>uid     ("0" where there is no Facebook id)
using System.Collections.Generic;
using System.IO;
using System.Xml.Linq;

namespace GameServerStub
{
    public partial class GameServer
    {
        public const string PlayersFile = "players.txt";
        private const long FirstPlayerId = 100001;

        private readonly object m_PlayersLock = new object();

        /// <summary>login (uid, fbid, token) -> &lt;root&gt;&lt;user id=".."/&gt;&lt;/root&gt;.
        /// A known fbid, else a known uid (a player's id or the uid it first came with), gets its
        /// id back; a guest account that logs in with Facebook for the first time is linked to that
        /// fbid. Anyone else is a new player with the next id.</summary>
        [ServerAction("login")]
        private string Login(Dictionary<string, string> fields)
        {
            string uid = Field(fields, "uid").Trim();
            string fbid = Field(fields, "fbid").Trim();
            string id;
            lock (m_PlayersLock)
            {
                List<string[]> players = ReadPlayers();
                string[] player = null;
                if (Known(fbid))
                {
                    player = players.Find(p => p[1] == fbid);
                }
                if (player == null && Known(uid))
                {
                    player = players.Find(p => (p[0] == uid || p[2] == uid) && (!Known(fbid) || !Known(p[1])));
                    if (player != null && Known(fbid))
                    {
                        player[1] = fbid;
                        WritePlayers(players);
                    }
                }
                if (player == null)
                {
                    long next = FirstPlayerId;
                    foreach (string[] p in players)
                    {
                        long n;
                        if (long.TryParse(p[0], out n) && n >= next)
                        {
                            next = n + 1;
                        }
                    }
                    string newId = next.ToString();
                    player = new[] { newId, Known(fbid) ? fbid : "0", Known(uid) ? uid : newId };
                    players.Add(player);
                    WritePlayers(players);
                }
                id = player[0];
            }
            return new XElement("root", new XElement("user", new XAttribute("id", id))).ToString(SaveOptions.DisableFormatting);
        }

        private static bool Known(string value)
        {
            return !string.IsNullOrEmpty(value) && value != "0";
        }

        private List<string[]> ReadPlayers()
        {
            List<string[]> players = new List<string[]>();
            string file = DataPath(PlayersFile);
            if (!File.Exists(file))
            {
                return players;
            }
            foreach (string line in File.ReadAllLines(file))
            {
                string[] parts = line.Split('\t');
                if (line.Trim().Length == 0 || line.StartsWith("#") || parts.Length < 3)
                {
                    continue;
                }
                players.Add(new[] { parts[0].Trim(), parts[1].Trim(), parts[2].Trim() });
            }
            return players;
        }

        private void WritePlayers(List<string[]> players)
        {
            Directory.CreateDirectory(DataFolder);
            List<string> lines = new List<string>();
            foreach (string[] p in players)
            {
                lines.Add(string.Join("\t", p));
            }
            string file = DataPath(PlayersFile);
            File.WriteAllLines(file + ".tmp", lines);
            File.Move(file + ".tmp", file, true);
        }
    }
}
