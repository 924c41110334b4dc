// Stand-in for iTween, written from its callers here: Hash and MoveTo, which moves its target in a straight line
// to "position" over "time" seconds of the engine's clock and stops with its target.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    Vector3 from, to;
    double start;
    float time;

    public static Hashtable Hash(params object[] args)
    {
        var hash = new Hashtable();
        for (int i = 0; i < args.Length; i += 2) hash[args[i]] = args[i + 1];
        return hash;
    }

    public static void MoveTo(GameObject target, Hashtable args)
    {
        var tween = target.AddComponent<iTween>();
        tween.from = target.transform.position;
        tween.to = (Vector3)args["position"];
        tween.time = Convert.ToSingle(args["time"]);
        tween.start = Engine.time;
    }

    void Update()
    {
        float done = Math.Min(1, (float)((Engine.time - start) / time));
        // Moves linearly, unlike iTween, which eases by default.
        transform.position = from + (to - from) * done;
        enabled = done < 1;
    }
}
