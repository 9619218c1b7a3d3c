/// <summary>
/// The player's saved progress and settings.
/// </summary>
public class Userdata
{
    public static Userdata current = new Userdata();

    // The done levels' full ids "world.path.point", space-separated.
    public string singleplayer_level = "";
    public int volume_music, volume_sound, healthBarSize;
    public float camMovementSpeed, camZoomSpeed, uiScale = 1;
}
