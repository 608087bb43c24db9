using UnityEngine;

namespace Template
{
	/// <summary>
	/// The shared part of the level states: each joins GeneralManager&lt;IState&gt; when constructed
	/// and shows its sprite on a level button.
	/// </summary>
	public abstract class LevelState : IState
	{
		private readonly bool Interactable;
		private Sprite Sprite;

		protected LevelState(bool interactable)
		{
			Interactable = interactable;
			GeneralManager<IState>.Register(this);
		}

		public void ChangeSprite(Sprite sprite)
		{
			Sprite = sprite;
		}

		public Sprite SetOptions(LevelButton levelButton)
		{
			levelButton.Image.sprite = Sprite;
			levelButton.Button.interactable = Interactable;
			return Sprite;
		}
	}
}
