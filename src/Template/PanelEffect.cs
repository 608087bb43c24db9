using System;
using UnityEngine;

namespace Template
{
	/// <summary>
	/// An effect that a panel plays when it opens or closes. Tween starts it on the panel; the
	/// effect ends when the tween does, or at once when there is no tween.
	/// </summary>
	public abstract class PanelEffect
	{
		/// <summary>
		/// How far above its place a moving panel starts or ends, in canvas units: beyond the top
		/// of a phone screen.
		/// </summary>
		protected static readonly Vector3 AboveScreen = new Vector3(0f, 2000f, 0f);

		protected readonly float Duration;
		private readonly Action OnEnd;

		protected PanelEffect(float time, Action onEnd)
		{
			Duration = time;
			OnEnd = onEnd;
		}

		public PanelEffect Clone()
		{
			return (PanelEffect)MemberwiseClone();
		}

		/// <summary>
		/// Plays the effect on the panel; at its end calls the Action given to the constructor,
		/// then ended, the panel's own continuation.
		/// </summary>
		public void Play(DefaultPanel panel, Action ended)
		{
			Action finish = () =>
			{
				Finish(panel);
				OnEnd();
				ended();
			};

			LTDescr tween = Tween(panel);
			if (tween == null)
			{
				finish();
			}
			else
			{
				tween.setOnComplete(finish);
			}
		}

		protected virtual LTDescr Tween(DefaultPanel panel)
		{
			return null;
		}

		protected virtual void Finish(DefaultPanel panel)
		{
		}

		protected static CanvasGroup GetCanvasGroup(DefaultPanel panel)
		{
			CanvasGroup group = panel.GetComponent<CanvasGroup>();
			if (group == null)
			{
				group = panel.gameObject.AddComponent<CanvasGroup>();
			}
			return group;
		}
	}
}
