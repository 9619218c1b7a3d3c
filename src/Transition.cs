using UnityEngine;

/// <summary>
/// Moves its object's localPosition to a target over some seconds, then removes itself.
/// </summary>
public class Transition : MonoBehaviour
{
    public enum Type
    {
        // eases in and out
        EASE,
    }

    Vector3 from, to;
    float seconds, passed;

    public static void addToObject(GameObject obj, Type type, Vector3 to, float seconds)
    {
        Transition transition = obj.AddComponent<Transition>();
        transition.to = to;
        transition.seconds = seconds;
    }

    void Start()
    {
        // Read here, so a position set right after addToObject is where it starts.
        from = transform.localPosition;
    }

    void Update()
    {
        passed += Time.deltaTime;
        float t = Mathf.Clamp(passed / seconds, 0, 1);
        transform.localPosition = Vector3.Lerp(from, to, t * t * (3 - 2 * t));
        if (t >= 1)
        {
            Destroy(this);
        }
    }
}
