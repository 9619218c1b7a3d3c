using UnityEngine;

/// <summary>
/// Holds the connection to the game's server and asks it to start levels.
/// </summary>
public class NetworkController : MonoBehaviour
{
    public static NetworkController current;

    public GameSocket gamesocket;

    void Awake()
    {
        current = this;
        gamesocket = new GameSocket();
    }

    /// <summary>
    /// Starts the level from its saved state.
    /// </summary>
    public void PlaySingleplayer(string level)
    {
        gamesocket.Send(new PlaySingleplayerPacket(level));
    }

    public void PlayCustomSingleplayer(string level, string deck, string map, int monster, int intelligence)
    {
        gamesocket.Send(new PlayCustomSingleplayerPacket(level, deck, map, monster, intelligence));
    }
}
