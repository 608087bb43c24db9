/*
 * Holds a pair of scene names given once at construction and exposes them read-only as the next
 * and previous scenes.
 */
namespace Template
{
	public class CustomNavigation : ISceneNavigation
	{
		private string CustomNext;
		private string CustomPrevious;

		public CustomNavigation(string nextScene, string previousScene)
		{
			CustomNext = nextScene;
			CustomPrevious = previousScene;
		}

		public string NextScene
		{
			get { return CustomNext; }
		}

		public string PreviousScene
		{
			get { return CustomPrevious; }
		}
	}
}
