/*
 * Holds one clicked board position, set by its constructor.
 */
using UnityEngine;

public class ClickedOnPlatformPacket
{
    public Vector2 position;

    public ClickedOnPlatformPacket(Vector2 position)
    {
        this.position = position;
    }
}
