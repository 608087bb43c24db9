/*
 * Contract for controllers that set up scene navigation in one Navigation call.
 */
namespace Template
{
	public interface IController
	{
		void Navigation();
	}
}
