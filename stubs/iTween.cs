// Stand-in for iTween, a third-party tween library that no registry serves: Hash, FadeTo (the alpha of
// the object's renderer colour) and MoveBy, tweened linearly over the frames in game time.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour {

	Hashtable args;
	bool fade, running;
	float delay, time, elapsed, fromAlpha;
	Vector3 from;

	public static Hashtable Hash (params object[] pairs) {
		Hashtable h = new Hashtable ();
		for (int i = 0; i < pairs.Length; i += 2) h [pairs [i]] = pairs [i + 1];
		return h;
	}
	public static void FadeTo (GameObject target, Hashtable args) { Add (target, args, true); }
	public static void MoveBy (GameObject target, Hashtable args) { Add (target, args, false); }

	static void Add (GameObject target, Hashtable args, bool fade) {
		iTween t = target.AddComponent<iTween> ();
		t.args = args;
		t.fade = fade;
		t.delay = Number (args, "delay", 0);
		t.time = Number (args, "time", 1);
	}
	static float Number (Hashtable args, string key, float otherwise) => args.ContainsKey (key) ? Convert.ToSingle (args [key]) : otherwise;

	void Update () {
		if ((delay -= Time.deltaTime) > 0) return;
		// Only this object's own renderer fades, unlike iTween, whose FadeTo also fades the
		// children unless includechildren is false.
		Material m = fade ? GetComponent<Renderer> ().material : null;
		if (!running) {
			running = true;
			fromAlpha = fade ? m.color.a : 0;
			from = transform.position;
		}
		elapsed += Time.deltaTime;
		float k = time <= 0 ? 1 : Math.Min (1, elapsed / time);
		if (fade) {
			Color c = m.color;
			c.a = fromAlpha + (Number (args, "alpha", 0) - fromAlpha) * k;
			m.color = c;
		} else {
			transform.position = from + new Vector3 (Number (args, "x", 0), Number (args, "y", 0), Number (args, "z", 0)) * k;
		}
		if (k < 1) return;
		if (args ["oncomplete"] is string method) (args ["oncompletetarget"] as GameObject ?? gameObject).SendMessage (method);
		Destroy (this);
	}
}
