// Stand-in for LeanTween, the tween library of the Unity asset store: tweens run on the engine's frames and call
// back each frame and at their end.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public enum LeanTweenType
{
	linear,
	easeOutQuart
}

public class LTDescr
{
	public int id;
	internal GameObject Target;
	internal float Duration;
	internal float Passed;
	internal Action<float> Apply;
	internal Action OnComplete;
	internal LeanTweenType Ease = LeanTweenType.linear;

	public LTDescr setEase(LeanTweenType ease)
	{
		Ease = ease;
		return this;
	}

	public LTDescr setOnComplete(Action onComplete)
	{
		OnComplete = onComplete;
		return this;
	}

	/// <summary>
	/// The stand-in's frames have no time scale, so every tween already runs on unscaled time.
	/// </summary>
	public LTDescr setUseEstimatedTime(bool useEstimatedTime)
	{
		return this;
	}

	public LTDescr setIgnoreTimeScale(bool ignoreTimeScale)
	{
		return this;
	}
}

public static class LeanTween
{
	private static readonly List<LTDescr> Tweens = new List<LTDescr>();
	private static int LastId;

	public static LTDescr move(GameObject gameObject, Vector3 to, float time)
	{
		Vector3 from = gameObject.transform.position;
		return Add(gameObject, time, t => gameObject.transform.position = from + (to - from) * t);
	}

	public static LTDescr value(GameObject gameObject, Action<float> callOnUpdate, float from, float to, float time)
	{
		return Add(gameObject, time, t => callOnUpdate(from + (to - from) * t));
	}

	public static void cancel(int id)
	{
		cancel(id, false);
	}

	public static void cancel(int id, bool callOnComplete)
	{
		foreach (LTDescr tween in Tweens.Where(t => t.id == id).ToList())
		{
			Tweens.Remove(tween);
			if (callOnComplete && tween.OnComplete != null) tween.OnComplete();
		}
	}

	private static LTDescr Add(GameObject gameObject, float time, Action<float> apply)
	{
		LTDescr tween = new LTDescr { id = ++LastId, Target = gameObject, Duration = time, Apply = apply };
		Tweens.Add(tween);
		return tween;
	}

	internal static void Advance(float delta)
	{
		foreach (LTDescr tween in Tweens.ToList())
		{
			if (!Tweens.Contains(tween)) continue;
			if (tween.Target == null)
			{
				Tweens.Remove(tween);
				continue;
			}
			tween.Passed += delta;
			float t = tween.Duration <= 0 ? 1 : Math.Min(1, tween.Passed / tween.Duration);
			tween.Apply(tween.Ease == LeanTweenType.easeOutQuart ? 1 - (float)Math.Pow(1 - t, 4) : t);
			if (t >= 1)
			{
				Tweens.Remove(tween);
				if (tween.OnComplete != null) tween.OnComplete();
			}
		}
	}
}
