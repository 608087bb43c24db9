/*
 * Scene controller wiring PlayButton to the next scene, async if the inspector flag is set, and
 * the inherited Back button to the previous scene.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

namespace Template
{
	public class MenuController : SceneController 
	{	
		[SerializeField]
		private Button PlayButton;
		[SerializeField]
		private bool IsAsyncTransition;

		#region IController implementation

		public override void Navigation()
		{
			AddNavigation(PlayButton, this.SceneNavigation.NextScene, IsAsyncTransition);
			AddNavigation(Back, this.SceneNavigation.PreviousScene);
		}

		#endregion
	}
}
