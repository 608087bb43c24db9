using System;
using UnityEngine;

namespace Template
{
	/// <summary>
	/// Fades the panel out: its CanvasGroup alpha goes from 1 to 0, and is 1 again once done.
	/// </summary>
	public class FadeToAlpha : PanelEffect
	{
		public FadeToAlpha(float time, Action onEnd) : base(time, onEnd)
		{
		}

		protected override LTDescr Tween(DefaultPanel panel)
		{
			CanvasGroup group = GetCanvasGroup(panel);
			return LeanTween.value(panel.gameObject, alpha => group.alpha = alpha, 1f, 0f, Duration);
		}

		protected override void Finish(DefaultPanel panel)
		{
			GetCanvasGroup(panel).alpha = 1f;
		}
	}
}
