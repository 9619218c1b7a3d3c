/// <summary>
/// The campaign as set in the scene: its worlds' points and the maps they name.
/// </summary>
[System.Serializable]
public class CampaignData
{
    public CampaignWorld[] campaignWorlds;
    public CampaignMap[] campaignMaps;

    [System.Serializable]
    public class CampaignWorld
    {
        public CampaignPoint[] campaignPoints;
    }

    [System.Serializable]
    public class CampaignPoint
    {
        // "path.point" within its world
        public string level;
        public string deck;
        // a campaignMaps name, or "" for the default map
        public string map = "";
        // the enemy's card id
        public int monster;
        public int intelligence;
    }

    [System.Serializable]
    public class CampaignMap
    {
        public string name;
        public string map;
    }
}
