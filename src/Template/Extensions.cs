/*
 * Coroutine extensions that move a CanvasGroup's alpha toward 1 or 0, waiting one frame before
 * each change, until the target is reached.
 */
using System.Collections;
using UnityEngine;

namespace Template
{
	public static class Extensions
	{
		public static IEnumerator FadeInAsync(this CanvasGroup canvasGroup)
		{
			while (canvasGroup.alpha < 1)
			{
				yield return null;
				canvasGroup.alpha += 1;
			}
		}

		public static IEnumerator FadeOutAsync(this CanvasGroup canvasGroup)
		{
			while (canvasGroup.alpha > 0)
			{
				yield return null;
				canvasGroup.alpha -= 1;
			}
		}
	}
}
