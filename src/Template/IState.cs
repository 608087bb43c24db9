/*
 * Level state contract: configures a LevelButton, returning a Sprite, and swaps its sprite.
 */
using UnityEngine;

namespace Template
{
	public interface IState
	{
		Sprite SetOptions(LevelButton levelButton);
		void ChangeSprite(Sprite sprite);
	}
}
