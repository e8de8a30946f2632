// Stand-in for the iTween tween library, which can't be had here: MoveTo moves its target on later
// frames and then sends oncomplete; the other tweens end where they began, so they do nothing.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class iTween : MonoBehaviour {
    public enum EaseType { easeOutElastic, easeOutBack, easeInBack, easeOutCubic }

    private static List<iTween> running = new List<iTween>();
    private Hashtable args;
    private float elapsed;
    private bool moving;
    private Vector3 from;

    public static void MoveTo(GameObject target, Hashtable args) {
        iTween tween = target.AddComponent<iTween>();
        tween.args = args;
        running.Add(tween);
    }

    public static void StopByName(string name) {
        foreach (iTween tween in running.ToArray()) {
            if (name.Equals(tween.args["name"])) {
                tween.Stop();
            }
        }
    }

    public static void ScaleFrom(GameObject target, Hashtable args) {
    }

    public static void RotateFrom(GameObject target, Hashtable args) {
    }

    public static void PunchScale(GameObject target, Vector3 amount, float time) {
    }

    public static void ShakePosition(GameObject target, Vector3 amount, float time) {
    }

    private float Arg(string key, float otherwise) {
        return args.ContainsKey(key) ? Convert.ToSingle(args[key]) : otherwise;
    }

    private void Stop() {
        running.Remove(this);
        Destroy(this);
    }

    void Update() {
        if (!running.Contains(this)) {
            return;
        }
        bool local = args.ContainsKey("isLocal") && (bool)args["isLocal"];
        elapsed += Time.deltaTime;
        float delay = Arg("delay", 0f);
        if (elapsed < delay) {
            return;
        }
        if (!moving) {
            moving = true;
            from = local ? transform.localPosition : transform.position;
        }
        // The z coordinate always stays where it started and the motion is linear with easetype
        // ignored, unlike iTween, which reads z and eases by easetype.
        Vector3 to = new Vector3(Arg("x", from.x), Arg("y", from.y), from.z);
        float progress = Math.Min(1f, (elapsed - delay) / Arg("time", 1f));
        Vector3 now = from + (to - from) * progress;
        if (local) {
            transform.localPosition = now;
        } else {
            transform.position = now;
        }
        if (progress >= 1f) {
            Stop();
            if (args.ContainsKey("oncomplete")) {
                GameObject target = args.ContainsKey("oncompletetarget") ? (GameObject)args["oncompletetarget"] : gameObject;
                target.SendMessage((string)args["oncomplete"]);
            }
        }
    }
}
