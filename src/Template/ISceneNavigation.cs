/*
 * Read-only pair of scene names to move forward or back to.
 */
namespace Template
{
	public interface ISceneNavigation
	{
		string NextScene { get; }
		string PreviousScene { get; }
	}
}
