using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

namespace Template
{
	/// <summary>
	/// Base of the scene controllers: builds the scene navigation from the two serialized scene
	/// names, then lets the derived controller wire its buttons in Navigation.
	/// </summary>
	public abstract class SceneController : MonoBehaviour, IController
	{
		[SerializeField]
		protected Button Back;
		[SerializeField]
		private string NextSceneName;
		[SerializeField]
		private string PreviousSceneName;

		protected ISceneNavigation SceneNavigation;

		protected virtual void Start()
		{
			SceneNavigation = new CustomNavigation(NextSceneName, PreviousSceneName);
			Navigation();
		}

		public abstract void Navigation();

		/// <summary>
		/// Makes the button run the action, when one is given, and then load the scene.
		/// </summary>
		protected void AddNavigation(Button button, string scene, bool async = false, Action action = null)
		{
			button.onClick.AddListener(() =>
			{
				if (action != null)
				{
					action();
				}

				if (async)
				{
					SceneManager.LoadSceneAsync(scene);
				}
				else
				{
					SceneManager.LoadScene(scene);
				}
			});
		}
	}
}
