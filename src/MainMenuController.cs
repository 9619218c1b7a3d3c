/*
 * Awake makes this instance reachable through the static current, together with its prefab field.
 */
using UnityEngine;

public class MainMenuController : MonoBehaviour
{
    public static MainMenuController current;

    public GameObject playerUnitPrefab;

    void Awake()
    {
        current = this;
    }
}
