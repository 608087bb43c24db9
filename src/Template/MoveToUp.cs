using System;
using UnityEngine;

namespace Template
{
	/// <summary>
	/// Slides the panel up off the screen, then puts it back in its place.
	/// </summary>
	public class MoveToUp : PanelEffect
	{
		private Vector3 Place;

		public MoveToUp(float time, Action onEnd) : base(time, onEnd)
		{
		}

		protected override LTDescr Tween(DefaultPanel panel)
		{
			Place = panel.transform.position;
			return LeanTween.move(panel.gameObject, Place + AboveScreen, Duration);
		}

		protected override void Finish(DefaultPanel panel)
		{
			panel.transform.position = Place;
		}
	}
}
