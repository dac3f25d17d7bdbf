using UnityEngine;

/// <summary>
/// The lobby's screen edges in world units, read off the lobby fence.
/// </summary>
public class GameScreen
{
    public float LobbyOffsetRight { get; private set; }
    public float LobbyWorldOffsetFloorTop { get; private set; }
    public Vector2 LobbyOffsetCenter { get; private set; }

    public GameScreen(SubScene_Lobby lobby)
    {
        Vector4 fence = lobby.LobbyFence;
        LobbyOffsetRight = fence.y;
        LobbyWorldOffsetFloorTop = fence.w;
        LobbyOffsetCenter = new Vector2((fence.x + fence.y) * 0.5f, (fence.z + fence.w) * 0.5f);
    }
}
