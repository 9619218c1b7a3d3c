/// <summary>
/// Holds one level name, which NetworkController.PlaySingleplayer builds and sends.
/// </summary>
public class PlaySingleplayerPacket
{
    public string level;

    public PlaySingleplayerPacket(string level)
    {
        this.level = level;
    }
}
