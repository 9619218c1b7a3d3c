/*
 * Awake stores the instance in a static current, and that must happen before showForSelectedUnit
 * runs. That method shows the circle at selectedUnit's position, or hides it when no unit is
 * selected.
 */
using UnityEngine;

/// <summary>
/// The circle under the selected unit.
/// </summary>
public class AngleCircle : MonoBehaviour
{
    public static AngleCircle current;
    public static PlayerUnit selectedUnit;

    void Awake()
    {
        current = this;
    }

    public static void showForSelectedUnit()
    {
        current.gameObject.SetActive(selectedUnit != null);
        if (selectedUnit != null)
        {
            current.transform.position = selectedUnit.transform.position;
        }
    }
}
