using System;
using UnityEngine;

namespace Template
{
	/// <summary>
	/// Slides the panel down from above the screen to its place.
	/// </summary>
	public class MoveFromUp : PanelEffect
	{
		public MoveFromUp(float time, Action onEnd) : base(time, onEnd)
		{
		}

		protected override LTDescr Tween(DefaultPanel panel)
		{
			Vector3 place = panel.transform.position;
			panel.transform.position = place + AboveScreen;
			return LeanTween.move(panel.gameObject, place, Duration);
		}
	}
}
