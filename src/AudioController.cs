using UnityEngine;

/// <summary>
/// Keeps its AudioSource at the music or the sound volume of Userdata (0 to 100).
/// </summary>
[RequireComponent(typeof(AudioSource))]
public class AudioController : MonoBehaviour
{
    public bool music = false;

    public void updateSound()
    {
        GetComponent<AudioSource>().volume = (music ? Userdata.current.volume_music : Userdata.current.volume_sound) / 100f;
    }
}
