/*
 * Scene controller wiring a Next and a Back button to the scene names from SceneNavigation.
 * Navigation first copies BackButton into the inherited Back field, and NextScene and BackScene
 * return the same names to other code.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Template
{
	public class GameController : SceneController 
	{	
		[SerializeField]
		private Button NextButton;
		[SerializeField]
		private Button BackButton;
	
		/// <summary>
		/// Next loads the next scene and Back the previous one.
		/// </summary>
		public override void Navigation()
		{
			Back = BackButton;
			AddNavigation(NextButton, this.SceneNavigation.NextScene);
			AddNavigation(Back, this.SceneNavigation.PreviousScene);
		}

		public string NextScene()
		{
			return this.SceneNavigation.NextScene;
		}

		public string BackScene()
		{
			return this.SceneNavigation.PreviousScene;
		}

		/// <summary>
		/// Public wrapper forwarding every argument unchanged to the base AddNavigation.
		/// </summary>
		public new void AddNavigation(Button button, string scene, bool async = false, Action action = null)
		{
			base.AddNavigation(button, scene, async, action);
		}
	}
}
