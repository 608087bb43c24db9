using System.Collections;
using UnityEngine;

namespace Template
{
	public static class Extensions
	{
		public static IEnumerator FadeInAsync(this CanvasGroup temp)
		{
			while (temp.alpha < 1)
			{
				yield return null;
				// A step of 1 reaches the limit on the first frame after the yield, so this is a
				// one-frame switch rather than a gradual fade.
				temp.alpha += 1;
			}
		}

		public static IEnumerator FadeOutAsync(this CanvasGroup temp)
		{
			while (temp.alpha > 0)
			{
				yield return null;
				temp.alpha -= 1;
			}
		}
	}
}
