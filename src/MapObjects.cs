using System.Collections;
using UnityEngine;

/// <summary>
/// The objects a map can place, as prefabs found by name.
/// </summary>
public class MapObjects : MonoBehaviour
{
    public static MapObjects current;

    public GameObject[] objects;

    void Awake()
    {
        current = this;
    }

    /// <summary>
    /// Puts a copy of the named prefab under parent, turned by the Euler angles and tinted; an
    /// unknown name spawns nothing.
    /// </summary>
    public IEnumerator SpawnObject(string name, Vector3 position, Vector3 rotation, Color color, Transform parent)
    {
        foreach (GameObject prefab in objects)
        {
            if (prefab.name == name)
            {
                GameObject spawned = Instantiate(prefab, parent);
                spawned.transform.position = position;
                spawned.transform.rotation = Quaternion.Euler(rotation);
                foreach (MeshRenderer renderer in spawned.GetComponentsInChildren<MeshRenderer>())
                {
                    renderer.material = new Material(renderer.material) { color = color };
                }
                break;
            }
        }
        yield break;
    }
}
