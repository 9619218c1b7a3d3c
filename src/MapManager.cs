using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The board: its platforms by position, its seats and the minimap.
/// </summary>
public class MapManager : MonoBehaviour
{
    public static MapManager current;

    // by seat
    public PlayerStart[] players;
    public Color[] team_colors;
    public Dictionary<Vector2, Platform> map_layout = new Dictionary<Vector2, Platform>();

    public Texture2D mini_map;
    public UnityEngine.UI.Image mini_map_image;
    // a prefab with a SummonParticle
    public GameObject summoningPlatform;

    void Awake()
    {
        current = this;
        foreach (Platform platform in GetComponentsInChildren<Platform>())
        {
            map_layout[platform.position] = platform;
        }
    }

    public void setPlatformsVisibility(bool visible)
    {
        Platform.setVisibility(map_layout.Values, visible);
    }
}
