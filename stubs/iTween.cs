// Stand-in for the iTween tweening plug-in, so the game's scripts run without it.
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// A tween is a component on the tweened object. After its delay it takes its start value, moves
/// the value over its time with its ease, then sets the exact end value, sends "oncomplete" to
/// "oncompletetarget" (the tweened object by default) and removes itself. A loop or pingPong
/// looptype restarts (ping-pong reverses) and sends "oncomplete" at the end of each cycle.
/// </summary>
public class iTween : MonoBehaviour {

	public enum EaseType { linear, easeOutQuad, easeInExpo, easeOutExpo, easeOutElastic }
	public enum LoopType { none, loop, pingPong }

	enum Kind { Move, Scale, Rotate, Fade, Color }

	// Tweens not yet finished, so that a new tween of the same kind on an object replaces the old one.
	static readonly List<iTween> running = new List<iTween>();

	/// <summary>The "name" argument.</summary>
	public string tweenName;

	Kind kind;
	bool from, by, isLocal, ignoreTimeScale, started, stopped;
	Hashtable args;
	float time, delay, elapsed;
	EaseType easeType;
	LoopType loopType;
	string onComplete;
	GameObject onCompleteTarget;
	// The values the tween goes through: x, y, z (position, scale, angles) or r, g, b, a (colour).
	List<float[]> points;

	public static void MoveTo(GameObject target, Hashtable args) { Launch(target, args, Kind.Move, false, false); }
	public static void MoveFrom(GameObject target, Hashtable args) { Launch(target, args, Kind.Move, true, false); }
	public static void ScaleTo(GameObject target, Hashtable args) { Launch(target, args, Kind.Scale, false, false); }
	public static void ScaleFrom(GameObject target, Hashtable args) { Launch(target, args, Kind.Scale, true, false); }
	public static void RotateTo(GameObject target, Hashtable args) { Launch(target, args, Kind.Rotate, false, false); }
	public static void RotateFrom(GameObject target, Hashtable args) { Launch(target, args, Kind.Rotate, true, false); }
	/// <summary>x, y and z are whole turns: each adds its amount times 360 degrees.</summary>
	public static void RotateBy(GameObject target, Hashtable args) { Launch(target, args, Kind.Rotate, false, true); }
	public static void FadeTo(GameObject target, Hashtable args) { Launch(target, args, Kind.Fade, false, false); }
	public static void FadeFrom(GameObject target, Hashtable args) { Launch(target, args, Kind.Fade, true, false); }
	public static void ColorTo(GameObject target, Hashtable args) { Launch(target, args, Kind.Color, false, false); }
	public static void ColorFrom(GameObject target, Hashtable args) { Launch(target, args, Kind.Color, true, false); }

	static void Launch(GameObject target, Hashtable args, Kind kind, bool from, bool by) {
		if (target == null) {
			Debug.LogWarning("iTween: no object to tween");
			return;
		}
		running.RemoveAll(t => t == null || t.stopped);
		foreach (iTween old in running.FindAll(t => t.gameObject == target && t.kind == kind))
			old.Stop();
		iTween tween = target.AddComponent<iTween>();
		tween.kind = kind;
		tween.from = from;
		tween.by = by;
		tween.args = new Hashtable(args);
		tween.time = Number(args, "time", 1f);
		tween.delay = Number(args, "delay", 0f);
		tween.easeType = Choice(args["easetype"], EaseType.linear);
		tween.loopType = Choice(args["looptype"], LoopType.none);
		tween.isLocal = Flag(args, "islocal");
		tween.ignoreTimeScale = Flag(args, "ignoretimescale");
		tween.tweenName = args["name"] as string;
		tween.onComplete = args["oncomplete"] as string;
		tween.onCompleteTarget = args["oncompletetarget"] as GameObject ?? target;
		running.Add(tween);
	}

	void Update() {
		if (stopped)
			return;
		float dt = ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
		if (!started) {
			delay -= dt;
			if (delay > 0f)
				return;
			Begin();
			// Only the part of this frame after the delay counts.
			dt = -delay;
		}
		elapsed += dt;
		if (elapsed < time) {
			Apply(Ease(easeType, elapsed / time));
			return;
		}
		SetValue(points[points.Count - 1]);
		if (loopType == LoopType.none) {
			Stop();
		} else {
			elapsed = time > 0f ? elapsed - time : 0f;
			if (loopType == LoopType.pingPong)
				points.Reverse();
		}
		if (!string.IsNullOrEmpty(onComplete) && onCompleteTarget != null)
			onCompleteTarget.SendMessage(onComplete, SendMessageOptions.DontRequireReceiver);
	}

	void OnDestroy() {
		running.Remove(this);
	}

	void Stop() {
		stopped = true;
		running.Remove(this);
		Destroy(this);
	}

	/// <summary>Takes the start value and builds the points to go through.</summary>
	void Begin() {
		started = true;
		float[] now = GetValue();
		float[] end = (float[])now.Clone();
		points = new List<float[]> { now };
		if (kind == Kind.Move && args["path"] is Vector3[] path) {
			foreach (Vector3 p in path)
				points.Add(new float[] { p.x, p.y, p.z, 0f });
		} else {
			if (kind == Kind.Move && args["position"] is Vector3 position) {
				end = new float[] { position.x, position.y, position.z, 0f };
			} else if (kind == Kind.Fade) {
				end[3] = Number(args, "alpha", now[3]);
			} else if (kind == Kind.Color) {
				if (args["color"] is Color c)
					end = new float[] { c.r, c.g, c.b, c.a };
			} else {
				string[] axes = { "x", "y", "z" };
				for (int i = 0; i < 3; i++) {
					if (args[axes[i]] != null)
						end[i] = by ? now[i] + Number(args, axes[i], 0f) * 360f : Number(args, axes[i], 0f);
				}
			}
			points.Add(end);
		}
		// A "From" tween goes from the given value back to the current one.
		if (from)
			points.Reverse();
	}

	/// <summary>Sets the value at eased progress e through the points (e may overshoot 0..1).</summary>
	void Apply(float e) {
		int segments = points.Count - 1;
		if (segments == 0) {
			SetValue(points[0]);
			return;
		}
		float s = e * segments;
		int i = Math.Max(0, Math.Min(segments - 1, (int)Math.Floor(s)));
		float t = s - i;
		float[] a = points[i], b = points[i + 1], v = new float[4];
		for (int k = 0; k < 4; k++)
			v[k] = a[k] + (b[k] - a[k]) * t;
		SetValue(v);
	}

	float[] GetValue() {
		switch (kind) {
			case Kind.Move: return Values(isLocal ? transform.localPosition : transform.position);
			case Kind.Scale: return Values(transform.localScale);
			case Kind.Rotate: return Values(transform.localEulerAngles);
		}
		SpriteRenderer sprite = GetComponent<SpriteRenderer>();
		Renderer rend = GetComponent<Renderer>();
		Color c = sprite != null ? sprite.color : rend != null ? rend.material.color : Color.white;
		return new float[] { c.r, c.g, c.b, c.a };
	}

	void SetValue(float[] v) {
		Vector3 vector = new Vector3(v[0], v[1], v[2]);
		switch (kind) {
			case Kind.Move:
				if (isLocal)
					transform.localPosition = vector;
				else
					transform.position = vector;
				return;
			case Kind.Scale: transform.localScale = vector; return;
			case Kind.Rotate: transform.localEulerAngles = vector; return;
		}
		SpriteRenderer sprite = GetComponent<SpriteRenderer>();
		Renderer rend = GetComponent<Renderer>();
		Color c = sprite != null ? sprite.color : rend != null ? rend.material.color : Color.white;
		// A fade changes only the alpha.
		if (kind == Kind.Color) {
			c.r = v[0];
			c.g = v[1];
			c.b = v[2];
		}
		c.a = v[3];
		if (sprite != null)
			sprite.color = c;
		else if (rend != null)
			rend.material.color = c;
	}

	static float[] Values(Vector3 v) {
		return new float[] { v.x, v.y, v.z, 0f };
	}

	static float Ease(EaseType type, float t) {
		switch (type) {
			case EaseType.easeOutQuad: return t * (2f - t);
			case EaseType.easeInExpo: return t <= 0f ? 0f : (float)Math.Pow(2, 10 * (t - 1));
			case EaseType.easeOutExpo: return t >= 1f ? 1f : 1f - (float)Math.Pow(2, -10 * t);
			case EaseType.easeOutElastic:
				if (t <= 0f || t >= 1f)
					return t;
				return (float)(Math.Pow(2, -10 * t) * Math.Sin((t * 10 - 0.75) * 2 * Math.PI / 3) + 1);
		}
		return t;
	}

	static float Number(Hashtable args, string key, float fallback) {
		return args[key] != null ? Convert.ToSingle(args[key]) : fallback;
	}

	static bool Flag(Hashtable args, string key) {
		return args[key] != null && Convert.ToBoolean(args[key]);
	}

	/// <summary>An enum argument, given as the value or as its name.</summary>
	static T Choice<T>(object value, T fallback) where T : struct {
		if (value is T chosen)
			return chosen;
		return value is string s && Enum.TryParse(s, true, out T parsed) ? parsed : fallback;
	}
}
