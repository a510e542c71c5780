using UnityEngine;

/// <summary>
/// The "Scence" scene: the lobby.
/// </summary>
public static class LobbyScene
{
    public static void Build()
    {
        new GameObject("ScenceView");
        GiftItem.Build();
    }
}
