using System;

namespace Template
{
	/// <summary>
	/// No effect: ends at once.
	/// </summary>
	public class NonePanelEffect : PanelEffect
	{
		public NonePanelEffect(Action onEnd) : base(0f, onEnd)
		{
		}
	}
}
