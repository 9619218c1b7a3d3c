/// <summary>
/// Holds the five custom-level settings as public fields. NetworkController.PlayCustomSingleplayer
/// fills them and hands the packet to the socket.
/// </summary>
public class PlayCustomSingleplayerPacket
{
    public string level, deck, map;
    public int monster, intelligence;

    public PlayCustomSingleplayerPacket(string level, string deck, string map, int monster, int intelligence)
    {
        this.level = level;
        this.deck = deck;
        this.map = map;
        this.monster = monster;
        this.intelligence = intelligence;
    }
}
