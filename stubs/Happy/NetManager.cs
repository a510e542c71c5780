// Stand-in for the game maker's net library (namespace Happy): only the callback type the game
// names. The game's own WebHelper does the requests.
namespace Happy
{
    public class NetManager
    {
        /// <summary>Called with the server's reply text.</summary>
        public delegate void RequestCallbackStringTable(string xml);
    }
}
