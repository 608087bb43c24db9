using UnityEngine;
using UnityEngine.UI;

namespace Template
{
	/// <summary>
	/// A level button of the level grid; its Button and Image sit on the same GameObject.
	/// </summary>
	public class LevelButton : MonoBehaviour
	{
		public Button Button
		{
			get { return GetComponent<Button>(); }
		}

		public Image Image
		{
			get { return GetComponent<Image>(); }
		}
	}
}
