// A small working replacement for the LeanTween library (not on NuGet): only the tweens that src/
// calls, each moving from where the object is to the target, frame by frame, in a straight line.
using System;
using System.Collections;
using UnityEngine;

public static class LeanTween
{
    public static void scale(GameObject gameObject, Vector3 to, float time) =>
        Host.run(tween(gameObject, gameObject.transform.localScale, to, time, value => gameObject.transform.localScale = value));

    public static void move(GameObject gameObject, Vector3 to, float time) =>
        Host.run(tween(gameObject, gameObject.transform.position, to, time, value => gameObject.transform.position = value));

    static IEnumerator tween(GameObject gameObject, Vector3 from, Vector3 to, float time, Action<Vector3> set)
    {
        for (float passed = 0; passed < time && gameObject;)
        {
            yield return null;
            passed += Time.deltaTime;
            set(Vector3.Lerp(from, to, passed / time));
        }
    }
}
