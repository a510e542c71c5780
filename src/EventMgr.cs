/*
 * Keeps a handler list for each game event and, when an event is sent, calls its handlers in
 * registration order, skipping Unity objects that have been destroyed.
 */
using System.Collections.Generic;

/// <summary>
/// Sends game events to the handlers registered for them.
/// </summary>
public class EventMgr
{
    private Dictionary<EM_GAMEEVENT, List<EventHandler>> m_Handlers = new Dictionary<EM_GAMEEVENT, List<EventHandler>>();

    public void F_RegisterEvent(EM_GAMEEVENT eventId, EventHandler handler)
    {
        if (!m_Handlers.ContainsKey(eventId))
        {
            m_Handlers[eventId] = new List<EventHandler>();
        }
        // A handler registered twice for one event is kept once, so it is called once per send.
        if (!m_Handlers[eventId].Contains(handler))
        {
            m_Handlers[eventId].Add(handler);
        }
    }

    public void F_UnregisterObj(EventHandler handler)
    {
        foreach (List<EventHandler> handlers in m_Handlers.Values)
        {
            handlers.Remove(handler);
        }
    }

    public void SendEvent(EM_GAMEEVENT eventId, string parameter1, string parameter2 = null)
    {
        if (!m_Handlers.ContainsKey(eventId))
        {
            return;
        }
        List<EventHandler> handlers = m_Handlers[eventId];
        handlers.RemoveAll(IsDestroyed);
        // Loops over a copy, so a handler may register or unregister during the send without
        // breaking the loop.
        foreach (EventHandler handler in handlers.ToArray())
        {
            if (!IsDestroyed(handler))
            {
                handler.HandleEventMsg(eventId, parameter1, parameter2);
            }
        }
    }

    private static bool IsDestroyed(EventHandler handler)
    {
        UnityEngine.Object unityObject = handler as UnityEngine.Object;
        // Unity's overloaded == makes a destroyed object compare equal to null; a plain C# handler
        // is never counted as destroyed.
        return handler is UnityEngine.Object && unityObject == null;
    }
}
