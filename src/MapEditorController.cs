/*
 * Awake makes this instance reachable through the static current, together with its two button
 * objects.
 */
using UnityEngine;

public class MapEditorController : MonoBehaviour
{
    public static MapEditorController current;

    public GameObject previousButton, nextButton;

    void Awake()
    {
        current = this;
    }
}
