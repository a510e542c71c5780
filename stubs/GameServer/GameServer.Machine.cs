// Stand-in for the game server's double game action (part of GameServerStub.GameServer).
using System;
using System.Collections.Generic;
using System.Xml.Linq;

namespace GameServerStub
{
    public partial class GameServer
    {
        private readonly Random m_MachineRandom = new Random();

        /// <summary>wm (type, button, sid) -> &lt;root&gt;&lt;result wm="true|false" poker="N"/&gt;&lt;/root&gt;:
        /// a card N from 1 to 52 drawn at random; the player wins when its colour (N odd or even)
        /// is the one the button picked (its number odd or even).</summary>
        [ServerAction("wm")]
        private string DoubleGame(Dictionary<string, string> fields)
        {
            int button;
            int.TryParse(Field(fields, "button", "0"), out button);
            int poker;
            lock (m_MachineRandom)
            {
                poker = m_MachineRandom.Next(1, 53);
            }
            bool win = poker % 2 == button % 2;
            return new XElement("root", new XElement("result",
                new XAttribute("wm", win ? "true" : "false"),
                new XAttribute("poker", poker))).ToString(SaveOptions.DisableFormatting);
        }
    }
}
