/*
 * Groups a seat's own platforms, its extra platforms and its camera mount. Each setter passes one
 * array to Platform.setVisibility to show or hide it.
 */
using UnityEngine;

/// <summary>
/// A seat on the board.
/// </summary>
public class PlayerStart : MonoBehaviour
{
    public Platform[] playerPlatforms;
    public Platform[] additionalPlatforms;
    public Transform camMount;

    public void setStartPlatformsVisibility(bool visible)
    {
        Platform.setVisibility(playerPlatforms, visible);
    }

    public void setAdditionalPlatformsVisibility(bool visible)
    {
        Platform.setVisibility(additionalPlatforms, visible);
    }
}
