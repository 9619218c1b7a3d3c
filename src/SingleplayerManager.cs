using UnityEngine;

/// <summary>
/// Shows one world of the campaign at a time: a fresh copy of that world's map with its level and
/// map buttons.
/// </summary>
public class SingleplayerManager : MonoBehaviour
{
    public static SingleplayerManager current;

    public CampaignData campaignData;
    // One map prefab per world, holding its LevelButtons and its two MapButtons.
    public GameObject[] worldMaps;
    // The shown world's index; worlds are shown numbered from 1.
    public int currentWorld = 0;
    // "" when there is no saved game.
    public string loadStateIdentifier = "";

    public Transform nextButton, previousButton;

    GameObject shownMap;

    public string selectedWorldProgress
    {
        get { return Userdata.current.singleplayer_level; }
    }

    void Awake()
    {
        current = this;
    }

    void Start()
    {
        showWorld();
    }

    public void NextWorld()
    {
        currentWorld++;
        showWorld();
    }

    public void PreviousWorld()
    {
        currentWorld--;
        showWorld();
    }

    void showWorld()
    {
        if (shownMap != null)
        {
            // Out of sight at once, so the buttons below see only the new map.
            shownMap.SetActive(false);
            Destroy(shownMap);
        }
        shownMap = Instantiate(worldMaps[currentWorld], transform);

        MapButton[] mapButtons = shownMap.GetComponentsInChildren<MapButton>();
        foreach (MapButton button in mapButtons)
        {
            if (button.direction == 1)
            {
                nextButton = button.transform;
            }
            else
            {
                previousButton = button.transform;
            }
        }

        LevelButton[] levelButtons = shownMap.GetComponentsInChildren<LevelButton>();
        foreach (LevelButton button in levelButtons)
        {
            button.DoUpdate();
        }
        foreach (LevelButton button in levelButtons)
        {
            if (button.enabled)
            {
                button.UpdateLineRenderer();
            }
        }
        foreach (MapButton button in mapButtons)
        {
            button.DoUpdate();
        }
        LevelSelectCamera.current.CalculateZoom();
    }
}
