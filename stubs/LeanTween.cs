// Stand-in for the LeanTween tween library (no package registry serves it): real tweens of
// position, scale, alpha and plain values, with only the members the game calls, run on the
// stand-in engine's frames.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// This stub has only these four ease types, where the LeanTween library defines many more.
/// </summary>
public enum LeanTweenType { linear, easeOutBack, easeInBack, easeInCubic }

public class LeanTween
{
	static List<LTDescr> tweens = new List<LTDescr>();

	static LTDescr Add(Transform target, char kind, float to, float time) {
		return Add(target, kind, new Vector3(to, to, to), time);
	}

	static LTDescr Add(Transform target, char kind, Vector3 to, float time) {
		var tween = new LTDescr { target = target, kind = kind, to = to, time = time };
		tweens.Add(tween);
		return tween;
	}

	public static LTDescr moveX(Transform rect, float to, float time) { return Add(rect, 'x', to, time); }
	public static LTDescr moveY(Transform rect, float to, float time) { return Add(rect, 'y', to, time); }
	public static LTDescr scale(Transform rect, Vector3 to, float time) { return Add(rect, 's', to, time); }
	public static LTDescr scale(GameObject obj, Vector3 to, float time) { return Add(obj.transform, 's', to, time); }
	public static LTDescr alpha(Transform rect, float to, float time) { return Add(rect, 'a', to, time); }
	public static LTDescr value(GameObject obj, float from, float to, float time) { return Add(obj.transform, 'v', to, time).setFrom(from); }

	internal static bool Busy { get { return tweens.Count > 0; } }
	internal static void Reset() { tweens.Clear(); }

	internal static void Update() {
		foreach (LTDescr tween in tweens.ToArray()) {
			if (tween.Step(Time.deltaTime)) {
				tweens.Remove(tween);
				tween.Complete();
			}
		}
	}
}

public class LTDescr
{
	internal Transform target;
	internal char kind;
	internal Vector3 from, to;
	internal float time;
	float delay, elapsed;
	bool hasFrom, started;
	LeanTweenType ease;
	Action onComplete;
	Action<object> onCompleteObject;
	object onCompleteParam;
	Action<float> onUpdate;

	public LTDescr setDelay(float delay) { this.delay = delay; return this; }
	public LTDescr setEase(LeanTweenType ease) { this.ease = ease; return this; }
	public LTDescr setFrom(Vector3 from) { this.from = from; hasFrom = true; return this; }
	public LTDescr setFrom(float from) { return setFrom(new Vector3(from, from, from)); }
	public LTDescr setOnComplete(Action onComplete) { this.onComplete = onComplete; return this; }
	public LTDescr setOnComplete(Action<object> onComplete) { onCompleteObject = onComplete; return this; }
	public LTDescr setOnCompleteParam(object param) { onCompleteParam = param; return this; }
	public LTDescr setOnUpdate(Action<float> onUpdate) { this.onUpdate = onUpdate; return this; }

	/// <summary>Moves the tween on by dt; true once it has reached its end.</summary>
	internal bool Step(float dt) {
		elapsed += dt;
		if (elapsed < delay) return false;
		if (!started) {
			started = true;
			if (!hasFrom) from = Get();
		}
		float t = time <= 0 ? 1 : Math.Min(1, (elapsed - delay) / time);
		Set(t >= 1 ? to : from + (to - from) * Ease(t));
		return t >= 1;
	}

	internal void Complete() {
		if (onComplete != null) onComplete();
		if (onCompleteObject != null) onCompleteObject(onCompleteParam);
	}

	float Ease(float t) {
		const float s = 1.70158f;
		switch (ease) {
			case LeanTweenType.easeOutBack: t -= 1; return t * t * ((s + 1) * t + s) + 1;
			case LeanTweenType.easeInBack: return t * t * ((s + 1) * t - s);
			case LeanTweenType.easeInCubic: return t * t * t;
			default: return t;
		}
	}

	Vector3 Get() {
		Graphic graphic = target.GetComponent<Graphic>();
		switch (kind) {
			case 'x': return new Vector3(target.localPosition.x, 0);
			case 'y': return new Vector3(target.localPosition.y, 0);
			case 's': return target.localScale;
			case 'a': return new Vector3(graphic == null ? 1 : graphic.color.a, 0);
			default: return from;
		}
	}

	void Set(Vector3 v) {
		switch (kind) {
			case 'x': target.localPosition.x = v.x; break;
			case 'y': target.localPosition.y = v.x; break;
			case 's': target.localScale = v; break;
			case 'a':
				Graphic graphic = target.GetComponent<Graphic>();
				if (graphic != null) graphic.color.a = v.x;
				break;
			case 'v': if (onUpdate != null) onUpdate(v.x); break;
		}
	}
}
