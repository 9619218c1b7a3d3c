using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One tile of the board, drawn as a tile, as a wireframe build option, or not at all.
/// </summary>
public class Platform : MonoBehaviour
{
    public Vector2 position;
    public bool useable = true;
    public bool isBuilt = false;
    public bool hasNeighbour = false;
    // -1: nobody
    public int captured_by_player = -1;
    public bool player_base = false;

    public Material tileMaterial, wiredMaterial;

    public static void setVisibility(IEnumerable<Platform> platforms, bool visible)
    {
        foreach (Platform platform in platforms)
        {
            if (visible)
            {
                platform.show();
            }
            else
            {
                platform.hide();
            }
        }
    }

    public void show()
    {
        GetComponent<MeshRenderer>().enabled = true;
        GetComponent<MeshRenderer>().material = tileMaterial;
    }

    public void showWired()
    {
        GetComponent<MeshRenderer>().enabled = true;
        GetComponent<MeshRenderer>().material = wiredMaterial;
    }

    public void hide()
    {
        GetComponent<MeshRenderer>().enabled = false;
    }

    /// <summary>
    /// Hides it after that many seconds, unless it was built again meanwhile.
    /// </summary>
    public void hideAfter(float seconds)
    {
        StartCoroutine(IE_hideAfter(seconds));
    }

    IEnumerator IE_hideAfter(float seconds)
    {
        yield return new WaitForSeconds(seconds);
        if (!isBuilt)
        {
            hide();
        }
    }

    void OnMouseDown()
    {
        MapController.current.ClickedOnPlatform(position);
    }
}
