// Stand-in for the LeanTween library: moveY alone, a linear tween moved frame by frame by a driver object of its own
// in the scene, so a level load ends it with the scene.
using System;
using System.Collections.Generic;
using UnityEngine;

public class LeanTween : MonoBehaviour
{
    static LeanTween driver;
    readonly List<(Transform transform, float from, float to, float start, float time)> tweens = new List<(Transform, float, float, float, float)>();

    public static void moveY(GameObject gameObject, float to, float time)
    {
        if (driver == null || !Application.objects.Contains(driver.gameObject))
            driver = new GameObject("LeanTween").AddComponent<LeanTween>();
        driver.tweens.Add((gameObject.transform, gameObject.transform.position.y, to, Time.time, time));
    }

    void Update()
    {
        foreach (var tween in tweens.ToArray())
        {
            float done = Math.Min(1f, (Time.time - tween.start) / tween.time);
            var position = tween.transform.position;
            position.y = tween.from + (tween.to - tween.from) * done;
            tween.transform.position = position;
            if (done >= 1f)
                tweens.Remove(tween);
        }
    }
}
