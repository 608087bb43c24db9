using System;
using UnityEngine;

namespace Template
{
	/// <summary>
	/// Fades the panel in: its CanvasGroup alpha goes from 0 to 1.
	/// </summary>
	public class FadeFromAlpha : PanelEffect
	{
		public FadeFromAlpha(float time, Action onEnd) : base(time, onEnd)
		{
		}

		protected override LTDescr Tween(DefaultPanel panel)
		{
			CanvasGroup group = GetCanvasGroup(panel);
			group.alpha = 0f;
			return LeanTween.value(panel.gameObject, alpha => group.alpha = alpha, 0f, 1f, Duration);
		}
	}
}
