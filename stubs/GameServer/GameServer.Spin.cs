// Stand-in for the game server's spin action (part of GameServerStub.GameServer).
// Its data is spin.txt in the data folder, one mission a line (see the file's head).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace GameServerStub
{
    public partial class GameServer
    {
        public const string SpinFile = "spin.txt";
        private const string ScatterIcon = "13";

        private readonly Random m_SpinRandom = new Random();
        private readonly Dictionary<string, int> m_TimeBarGo = new Dictionary<string, int>();
        private readonly Dictionary<string, int> m_RespinsLeft = new Dictionary<string, int>();

        /// <summary>spin (line, bet, sid, aid, task, test) -> &lt;root&gt;&lt;result .../&gt;&lt;/root&gt;.
        /// win: "ruleId_icons_bonus" joined by '|', one per winning line in play (icons on the line
        /// only, bonus = bet x the icon's pay); spe: "line,icon,cells" for the scatters that won free
        /// spins (cells joined by '_', the line numbered after the lines in play); free: free spins
        /// won; mult: the multiplier (0 for none); play: the time bar "x:time_type_go_all", where go
        /// counts the player's spins. With task only the time bar is answered. test forces a win of
        /// that icon on line 1 (5 on the line; the scatter instead wins the free spins).
        /// On a machine whose SlotsConfig (ms2/NAME/SlotsConfig.xml) or mission allows them:
        /// respin: 2 when a respin round starts, 1 while it goes on, -1 for none or its last spin (a
        /// mission that the lobby lists in respin, IfRespin, is in its first round from the start);
        /// clone: "reel:icon" (SlotsConfig Clone); big: a middle big icon (MiddleBigIcon); shan:
        /// the scatters' cells, which flash as their reel lands (SpeedUpReelShanRow).</summary>
        [ServerAction("spin")]
        private string Spin(Dictionary<string, string> fields)
        {
            string[] data = SpinData(Field(fields, "sid"));
            string[] bar = data[6].Split('_');
            string aid = Field(fields, "aid");
            XElement result = new XElement("result");
            lock (m_TimeBarGo)
            {
                int go;
                m_TimeBarGo.TryGetValue(aid, out go);
                if (Field(fields, "task") != "true")
                {
                    go = (go + 1) % (int.Parse(bar[2]) + 1);
                    m_TimeBarGo[aid] = go;
                    AddSpinResult(result, data, fields);
                    AddSpinEffects(result, data, fields);
                }
                result.SetAttributeValue("play", "x:" + bar[0] + "_" + bar[1] + "_" + go + "_" + bar[2]);
            }
            return new XElement("root", result).ToString(SaveOptions.DisableFormatting);
        }

        private void AddSpinResult(XElement result, string[] data, Dictionary<string, string> fields)
        {
            int lines = int.Parse(Field(fields, "line", "1"));
            long bet = long.Parse(Field(fields, "bet", "0"));
            string test = Field(fields, "test");
            Dictionary<string, long[]> pays = new Dictionary<string, long[]>();
            foreach (string pay in data[7].Split(' '))
            {
                string[] parts = pay.Split(':');
                pays[parts[0]] = Array.ConvertAll(parts[1].Split(','), long.Parse);
            }
            List<string> icons = new List<string>(pays.Keys);
            List<string> wins = new List<string>();
            for (int rule = 1; rule <= lines; rule++)
            {
                string icon = null;
                int count = 5;
                if (rule == 1 && test != string.Empty && test != ScatterIcon)
                {
                    icon = test;
                }
                else if (m_SpinRandom.Next(100) < int.Parse(data[1]))
                {
                    icon = icons[m_SpinRandom.Next(icons.Count)];
                    count = m_SpinRandom.Next(3, 6);
                }
                if (icon != null)
                {
                    long[] pay;
                    long bonus = pays.TryGetValue(icon, out pay) ? bet * pay[count - 3] : 0;
                    wins.Add(rule + "_" + string.Join(",", System.Linq.Enumerable.Repeat(icon, count)) + "_" + bonus);
                }
            }
            int free = 0;
            string spe = string.Empty;
            if (test == ScatterIcon || (test == string.Empty && m_SpinRandom.Next(100) < int.Parse(data[2])))
            {
                free = int.Parse(data[3]);
                List<string> cells = new List<string>();
                foreach (int reel in new[] { 0, 2, 4 })
                {
                    cells.Add((reel * 3 + m_SpinRandom.Next(3)).ToString());
                }
                spe = (lines + 1) + "," + ScatterIcon + "," + string.Join("_", cells);
            }
            string[] mults = data[5].Split(',');
            int mult = m_SpinRandom.Next(100) < int.Parse(data[4]) ? int.Parse(mults[m_SpinRandom.Next(mults.Length)]) : 0;
            result.SetAttributeValue("win", string.Join("|", wins));
            result.SetAttributeValue("spe", spe);
            result.SetAttributeValue("free", free);
            result.SetAttributeValue("mult", mult);
        }

        /// <summary>The respin, clone, middle big icon and flash cells, each as the machine's
        /// config or mission allows and spin.txt's chances say.</summary>
        private void AddSpinEffects(XElement result, string[] data, Dictionary<string, string> fields)
        {
            string sid = Field(fields, "sid");
            XElement mission = LobbyData().Descendants("mission").FirstOrDefault(m => (string)m.Attribute("Id") == sid);
            string configFile = mission == null ? null : DataPath(Path.Combine("ms2", (string)mission.Attribute("name"), "SlotsConfig.xml"));
            XElement config = configFile != null && File.Exists(configFile) ? XElement.Load(configFile).Element("SlotsConfig") : null;
            Func<string, bool> allows = name => config != null && !string.IsNullOrEmpty((string)config.Attribute(name));
            string[] respin = data[8].Split(',');
            string key = Field(fields, "aid") + "_" + sid;
            bool inRespin = mission != null && (string)mission.Attribute("IfRespin") == "1";
            int left;
            if (!m_RespinsLeft.TryGetValue(key, out left) && inRespin)
            {
                left = int.Parse(respin[1]);
            }
            int respinNum = -1;
            if (left > 0)
            {
                left--;
                respinNum = left > 0 ? 1 : -1;
            }
            else if ((allows("Respin") || inRespin)
                && m_SpinRandom.Next(100) < int.Parse(respin[0]))
            {
                left = int.Parse(respin[1]);
                respinNum = 2;
            }
            m_RespinsLeft[key] = left;
            string[] icons = Array.ConvertAll(data[7].Split(' '), pay => pay.Split(':')[0]);
            string clone = allows("Clone") && m_SpinRandom.Next(100) < int.Parse(data[9])
                ? m_SpinRandom.Next(5) + ":" + icons[m_SpinRandom.Next(icons.Length)] : string.Empty;
            string big = allows("MiddleBigIcon") && m_SpinRandom.Next(100) < int.Parse(data[10])
                ? icons[m_SpinRandom.Next(icons.Length)] : string.Empty;
            string spe = result.Attribute("spe").Value;
            string shan = allows("SpeedUpReelShanRow") && spe != string.Empty ? spe.Split(',')[2].Replace('_', ',') : string.Empty;
            result.SetAttributeValue("respin", respinNum);
            result.SetAttributeValue("clone", clone);
            result.SetAttributeValue("big", big);
            result.SetAttributeValue("shan", shan);
        }

        private string[] SpinData(string sid)
        {
            foreach (string line in File.ReadAllLines(DataPath(SpinFile)))
            {
                string[] parts = line.Split('\t');
                if (!line.StartsWith("#") && parts[0] == sid)
                {
                    return parts;
                }
            }
            throw new InvalidOperationException("no spin data for mission " + sid);
        }
    }
}
