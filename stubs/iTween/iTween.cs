// Stand-in for the iTween animation library: ScaleFrom, and its "oncomplete" call.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    private Vector3 from;
    private Vector3 to;
    private float duration;
    private float elapsed;
    private string oncomplete;
    private object oncompleteparams;
    private GameObject oncompletetarget;

    /// <summary>Pairs of key and value.</summary>
    public static Hashtable Hash(params object[] args)
    {
        var hash = new Hashtable();
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            hash[args[i]] = args[i + 1];
        }
        return hash;
    }

    /// <summary>
    /// Sets the target's scale to "scale" and brings it back to its own over "time" seconds, then
    /// sends "oncomplete" with "oncompleteparams" to "oncompletetarget", the target by default.
    /// </summary>
    public static void ScaleFrom(GameObject target, Hashtable args)
    {
        var tween = target.AddComponent<iTween>();
        tween.to = target.transform.localScale;
        tween.from = (Vector3) args["scale"];
        tween.duration = args.ContainsKey("time") ? Convert.ToSingle(args["time"]) : 1f;
        tween.oncomplete = args["oncomplete"] as string;
        tween.oncompleteparams = args["oncompleteparams"];
        tween.oncompletetarget = args["oncompletetarget"] as GameObject ?? target;
        target.transform.localScale = tween.from;
    }

    private void Update()
    {
        elapsed += Time.deltaTime;
        float t = Math.Min(1f, elapsed / duration);
        transform.localScale = from + (to - from) * t;
        if (t < 1f) return;
        Destroy(this);
        if (oncomplete != null)
        {
            oncompletetarget.SendMessage(oncomplete, oncompleteparams);
        }
    }

    private void OnDisable()
    {
        Destroy(this);
    }
}
