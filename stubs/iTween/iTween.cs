// Stand-in for the iTween plug-in: small working replacement written from its callers. Not the real plug-in.
// Each tween is an iTween component on its target. After "delay" it captures its start, then every frame moves
// its target along the eased curve over "time" seconds (scaled time, or real time with "ignoreTimeScale"),
// and removes itself at the end ("loopType" "loop": starts over instead). A tween that starts replaces a
// running one of the same kind on the same object.
using System;
using System.Collections;
using System.Globalization;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum EaseType
	{
		linear, easeInQuad, easeOutQuad, easeInOutQuad, easeInCubic, easeOutCubic, easeInOutCubic,
		easeInSine, easeOutSine, easeInOutSine, easeInExpo, easeOutExpo, easeInOutExpo
	}

	public enum LoopType { none, loop }

	private enum Kind { MoveTo, MoveBy, RotateBy, ScaleTo, ValueTo }

	private Kind kind;
	private Hashtable args;
	private float time = 1f, delay;
	private EaseType easeType = EaseType.easeOutExpo;
	private LoopType loopType = LoopType.none;
	private bool ignoreTimeScale;

	private bool started, finished;
	private float elapsed, lastRealtime, lastEase;
	private Vector3 from3, to3;
	private float fromValue, toValue;
	private string onUpdate;
	private GameObject onUpdateTarget;

	// ---------------------------------------------------------------- the calls

	/// <summary>Key, value, key, value, ... as a table (keys compared without case).</summary>
	public static Hashtable Hash(params object[] args)
	{
		var table = new Hashtable(StringComparer.OrdinalIgnoreCase);
		if (args.Length % 2 != 0) Debug.LogError("iTween.Hash: odd number of arguments, the last is ignored");
		for (int i = 0; i + 1 < args.Length; i += 2) table[args[i]] = args[i + 1];
		return table;
	}

	/// <summary>To a world position: "position" (Vector3 or Transform) or any of "x", "y", "z" (others kept).</summary>
	public static void MoveTo(GameObject target, Hashtable args) { Launch(target, args, Kind.MoveTo); }

	/// <summary>By an amount ("amount" or "x", "y", "z") along the target's own axes.</summary>
	public static void MoveBy(GameObject target, Hashtable args) { Launch(target, args, Kind.MoveBy); }

	/// <summary>By whole turns ("amount" or "x", "y", "z"; 1 = 360 degrees) around the target's own axes.</summary>
	public static void RotateBy(GameObject target, Hashtable args) { Launch(target, args, Kind.RotateBy); }

	/// <summary>To a local scale: "scale" (Vector3 or Transform) or any of "x", "y", "z".</summary>
	public static void ScaleTo(GameObject target, Hashtable args) { Launch(target, args, Kind.ScaleTo); }

	/// <summary>A float from "from" to "to"; each frame the message "onupdate" gets the value, sent to
	/// "onupdatetarget" (default: the target).</summary>
	public static void ValueTo(GameObject target, Hashtable args) { Launch(target, args, Kind.ValueTo); }

	/// <summary>Stops and removes every tween on the target.</summary>
	public static void Stop(GameObject target)
	{
		if (target == null) return;
		foreach (Component c in target.GetComponents(typeof(iTween))) ((iTween)c).Finish();
	}

	private static void Launch(GameObject target, Hashtable args, Kind kind)
	{
		if (target == null) return;
		iTween tween = target.AddComponent<iTween>();
		tween.Setup(kind, args ?? new Hashtable());
	}

	// ---------------------------------------------------------------- the component

	private void Setup(Kind kind, Hashtable args)
	{
		this.kind = kind;
		this.args = args = new Hashtable(args, StringComparer.OrdinalIgnoreCase);
		if (args.Contains("time")) time = ToFloat(args["time"]);
		if (args.Contains("delay")) delay = ToFloat(args["delay"]);
		if (args.Contains("easetype") && !Enum.TryParse(args["easetype"].ToString(), true, out easeType))
		{
			Debug.LogWarning("iTween: unknown easeType " + args["easetype"] + ", easeOutExpo used");
			easeType = EaseType.easeOutExpo;
		}
		if (args.Contains("looptype") && !Enum.TryParse(args["looptype"].ToString(), true, out loopType))
		{
			Debug.LogWarning("iTween: unknown loopType " + args["looptype"] + ", none used");
			loopType = LoopType.none;
		}
		if (args.Contains("ignoretimescale")) ignoreTimeScale = (bool)args["ignoretimescale"];
		lastRealtime = Time.realtimeSinceStartup;
	}

	void Update()
	{
		if (finished || args == null) return;
		float now = Time.realtimeSinceStartup;
		float dt = ignoreTimeScale ? now - lastRealtime : Time.deltaTime;
		lastRealtime = now;
		elapsed += dt;
		if (elapsed < delay) return;
		if (!started) Begin();

		if (time <= 0f) { Apply(1f); Finish(); return; }
		while (true)
		{
			float t = (elapsed - delay) / time;
			if (t < 1f) { Apply(Ease(easeType, t)); return; }
			Apply(1f);
			if (loopType == LoopType.none) { Finish(); return; }
			elapsed -= time;          // start over: relative tweens go on, absolute ones jump back
			lastEase = 0f;
		}
	}

	private void Begin()
	{
		started = true;
		// The newest tween of a kind wins over a running one on the same object.
		foreach (Component c in GetComponents(typeof(iTween)))
		{
			iTween other = (iTween)c;
			if (other != this && other.started && !other.finished && other.kind == kind
			    && (kind != Kind.ValueTo || other.onUpdate == args["onupdate"] as string))
				other.Finish();
		}

		Transform tr = transform;
		switch (kind)
		{
			case Kind.MoveTo:
				from3 = tr.position;
				to3 = Target(from3, "position");
				break;
			case Kind.ScaleTo:
				from3 = tr.localScale;
				to3 = Target(from3, "scale");
				break;
			case Kind.MoveBy:
			case Kind.RotateBy:
				to3 = Amount();
				if (kind == Kind.RotateBy) to3 *= 360f;
				break;
			case Kind.ValueTo:
				fromValue = ToFloat(args["from"]);
				toValue = ToFloat(args["to"]);
				onUpdate = args["onupdate"] as string;
				onUpdateTarget = args["onupdatetarget"] as GameObject;
				if (onUpdateTarget == null) onUpdateTarget = gameObject;
				break;
		}
	}

	private void Apply(float e)
	{
		Transform tr = transform;
		switch (kind)
		{
			case Kind.MoveTo:
				tr.position = from3 + (to3 - from3) * e;
				break;
			case Kind.ScaleTo:
				tr.localScale = from3 + (to3 - from3) * e;
				break;
			case Kind.MoveBy:
				tr.position = tr.position + tr.TransformDirection(to3 * (e - lastEase));
				break;
			case Kind.RotateBy:
				tr.Rotate(to3 * (e - lastEase));
				break;
			case Kind.ValueTo:
				if (!string.IsNullOrEmpty(onUpdate) && onUpdateTarget != null)
					onUpdateTarget.SendMessage(onUpdate, fromValue + (toValue - fromValue) * e, SendMessageOptions.DontRequireReceiver);
				break;
		}
		lastEase = e;
	}

	private void Finish()
	{
		if (finished) return;
		finished = true;
		Destroy(this);
	}

	private Vector3 Target(Vector3 current, string wholeKey)
	{
		Vector3 v = current;
		if (args.Contains(wholeKey))
		{
			object whole = args[wholeKey];
			Transform t = whole as Transform;
			v = t != null ? (wholeKey == "scale" ? t.localScale : t.position) : (Vector3)whole;
		}
		if (args.Contains("x")) v.x = ToFloat(args["x"]);
		if (args.Contains("y")) v.y = ToFloat(args["y"]);
		if (args.Contains("z")) v.z = ToFloat(args["z"]);
		return v;
	}

	private Vector3 Amount()
	{
		Vector3 v = args.Contains("amount") ? (Vector3)args["amount"] : Vector3.zero;
		if (args.Contains("x")) v.x = ToFloat(args["x"]);
		if (args.Contains("y")) v.y = ToFloat(args["y"]);
		if (args.Contains("z")) v.z = ToFloat(args["z"]);
		return v;
	}

	private static float ToFloat(object o)
	{
		return Convert.ToSingle(o, CultureInfo.InvariantCulture);
	}

	/// <summary>The eased fraction for t in 0..1 (0 at 0, 1 at 1).</summary>
	public static float Ease(EaseType ease, float t)
	{
		const float Pi = (float)Math.PI, HalfPi = Pi * 0.5f;
		if (t <= 0f) return 0f;
		if (t >= 1f) return 1f;
		switch (ease)
		{
			case EaseType.linear: return t;
			case EaseType.easeInQuad: return t * t;
			case EaseType.easeOutQuad: return t * (2f - t);
			case EaseType.easeInOutQuad: return t < 0.5f ? 2f * t * t : 1f - 2f * (1f - t) * (1f - t);
			case EaseType.easeInCubic: return t * t * t;
			case EaseType.easeOutCubic: { float u = 1f - t; return 1f - u * u * u; }
			case EaseType.easeInOutCubic: { if (t < 0.5f) return 4f * t * t * t; float u = 1f - t; return 1f - 4f * u * u * u; }
			case EaseType.easeInSine: return 1f - MathF.Cos(t * HalfPi);
			case EaseType.easeOutSine: return MathF.Sin(t * HalfPi);
			case EaseType.easeInOutSine: return 0.5f * (1f - MathF.Cos(t * Pi));
			case EaseType.easeInExpo: return MathF.Pow(2f, 10f * (t - 1f));
			case EaseType.easeOutExpo: return 1f - MathF.Pow(2f, -10f * t);
			case EaseType.easeInOutExpo: return t < 0.5f ? 0.5f * MathF.Pow(2f, 20f * t - 10f) : 1f - 0.5f * MathF.Pow(2f, -20f * t + 10f);
		}
		return t;
	}
}
