using UnityEngine;

namespace Template
{
	/// <summary>
	/// Holds the number of the level that its scene is.
	/// </summary>
	public class LevelController : MonoBehaviour
	{
		[SerializeField]
		private int Level;

		public int CurrentLevel()
		{
			return Level;
		}
	}
}
