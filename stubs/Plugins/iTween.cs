// Stand-in of the iTween tweening script, with the members the game calls: Hash builds the
// arguments, ValueTo adds a tween to the object that eases a value from "from" to "to" over
// "time" seconds and sends each value, the first being "from", to the "onUpdate" method.
using UnityEngine;
using System;
using System.Collections;

public class iTween : MonoBehaviour
{
	public enum EaseType { linear, easeOutElastic }

	float fFrom, fTo, fTime, fElapsed;
	EaseType easeType;
	string sOnUpdate;
	bool bFirst = true;

	public static Hashtable Hash(params object[] args)
	{
		Hashtable ht = new Hashtable();
		for (int i = 0; i + 1 < args.Length; i += 2) ht[args[i]] = args[i + 1];
		return ht;
	}

	public static void ValueTo(GameObject target, Hashtable args)
	{
		iTween tween = target.AddComponent<iTween>();
		tween.fFrom = Convert.ToSingle(args["from"]);
		tween.fTo = Convert.ToSingle(args["to"]);
		tween.fTime = args.ContainsKey("time") ? Convert.ToSingle(args["time"]) : 1f;
		tween.easeType = args.ContainsKey("easeType") ? (EaseType)args["easeType"] : EaseType.linear;
		tween.sOnUpdate = (string)args["onUpdate"];
	}

	void Update()
	{
		if (!bFirst) fElapsed = Mathf.Min(fElapsed + Time.deltaTime, fTime);
		bFirst = false;
		float t = fTime <= 0 ? 1 : fElapsed / fTime;
		if (sOnUpdate != null) gameObject.SendMessage(sOnUpdate, fFrom + (fTo - fFrom) * Ease(t));
		if (fElapsed >= fTime) Destroy(this);
	}

	// elastic: overshoots the target, then settles on it in shrinking waves
	float Ease(float t)
	{
		if (easeType == EaseType.linear || t <= 0 || t >= 1) return Mathf.Clamp01(t);
		return Mathf.Pow(2f, -10f * t) * Mathf.Sin((t - 0.075f) * 2f * Mathf.PI / 0.3f) + 1f;
	}
}
