using UnityEngine;

/// <summary>
/// A unit on the board.
/// </summary>
public class PlayerUnit : MonoBehaviour
{
    // card id
    public int unit_id;
    public int owning_player;
    // turns until it may move
    public int canMoveIn;
    public Vector2 position;

    public GameObject moveableMarker;
    public Transform healthBar;

    /// <summary>
    /// The unit standing at the board position, or null.
    /// </summary>
    public static PlayerUnit getByPos(Vector2 pos)
    {
        foreach (PlayerUnit unit in FindObjectsOfType<PlayerUnit>())
        {
            if (unit.position == pos)
            {
                return unit;
            }
        }
        return null;
    }

    public bool isMine()
    {
        return owning_player == ClientController.getMyPlayerNum();
    }

    public void setMoveableVisible(bool visible)
    {
        moveableMarker.SetActive(visible);
    }

    public void updateHealth()
    {
        healthBar.localScale = Vector3.one * Userdata.current.healthBarSize;
    }
}
