using UnityEngine;

public class GameMenuController : MonoBehaviour
{
    public static GameMenuController current;

    // active while a game is shown
    public GameObject game_panel;
    public int currentPlayerNum;
    public Phases currentPlayerPhase;

    void Awake()
    {
        current = this;
    }
}
