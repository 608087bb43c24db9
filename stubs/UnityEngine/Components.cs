// Stand-in for Unity's built-in components (2D physics triggers, Animator, renderers, audio, CanvasGroup): the state
// the scripts read and write, with triggers and animator clips run by the stand-in's frames.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Collider2D : Behaviour
	{
		public bool isTrigger;
	}

	public class BoxCollider2D : Collider2D
	{
		public Vector2 offset;
		public Vector2 size = new Vector2(1, 1);

		internal bool Overlaps(BoxCollider2D other)
		{
			Vector3 scale = transform.lossyScale;
			Vector3 otherScale = other.transform.lossyScale;
			Vector2 center = transform.position + (Vector3)offset;
			Vector2 otherCenter = other.transform.position + (Vector3)other.offset;
			return Math.Abs(center.x - otherCenter.x) * 2 < size.x * Math.Abs(scale.x) + other.size.x * Math.Abs(otherScale.x)
				&& Math.Abs(center.y - otherCenter.y) * 2 < size.y * Math.Abs(scale.y) + other.size.y * Math.Abs(otherScale.y);
		}
	}

	public enum RigidbodyType2D
	{
		Dynamic,
		Kinematic,
		Static
	}

	public class Rigidbody2D : Component
	{
		public RigidbodyType2D bodyType;
	}

	public class Animator : Behaviour
	{
		[SerializeField] private List<AnimatorClip> Clips = new List<AnimatorClip>();
		private readonly Dictionary<string, bool> Parameters = new Dictionary<string, bool>();
		private AnimatorClip Playing;
		private float ClipTime;

		/// <summary>
		/// The host's part, as the animator asset: a clip played while the bool parameter is true, and the animation
		/// events it calls on its GameObject when it ends.
		/// </summary>
		public void AddClip(string parameter, float length, params string[] events)
		{
			Clips.Add(new AnimatorClip { Parameter = parameter, Length = length, Events = events });
		}

		public void SetBool(string name, bool value)
		{
			Parameters[name] = value;
		}

		public bool GetBool(string name)
		{
			return Parameters.TryGetValue(name, out bool value) && value;
		}

		internal void Advance(float delta)
		{
			AnimatorClip clip = Clips.Find(c => GetBool(c.Parameter));
			if (clip != Playing)
			{
				Playing = clip;
				ClipTime = 0;
			}
			if (clip == null || !enabled) return;
			ClipTime += delta;
			if (ClipTime < clip.Length) return;
			ClipTime = 0;
			foreach (string animationEvent in clip.Events) Engine.SendAll(gameObject, animationEvent);
		}
	}

	internal class AnimatorClip
	{
		internal string Parameter;
		internal float Length;
		internal string[] Events;
	}

	public class SpriteRenderer : Behaviour
	{
		public Color color = Color.white;
		public Vector2 size = new Vector2(1, 1);
	}

	public class CanvasGroup : Behaviour
	{
		[SerializeField] private float alphaValue = 1;
		public bool blocksRaycasts = true;

		public float alpha
		{
			get { return alphaValue; }
			set { alphaValue = Mathf.Clamp01(value); }
		}
	}

	public class AudioSource : Behaviour
	{
		public float volume = 1;
		public bool loop;
		public bool playOnAwake = true;
		public float spatialBlend;
		public AudioClip clip;

		/// <summary>
		/// There is no sound device: playing says on the console what would be heard.
		/// </summary>
		public void Play()
		{
			Debug.Log("[sound] " + name + (loop ? " (looped)" : ""));
		}

		public void PlayOneShot(AudioClip oneShot)
		{
			Debug.Log("[sound] " + name);
		}

		public void Stop()
		{
			Debug.Log("[sound] " + name + " stopped");
		}
	}
}
