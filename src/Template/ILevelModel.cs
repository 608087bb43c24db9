/*
 * Contract for a set of levels: current and total counts, lookup by index, progression, and save
 * or load.
 */
namespace Template
{
	public interface ILevelModel
	{
		int CurrentLevel { get; set; }
		int TotalLevels { get; set; }
		ILevel NextLevel(int current, int numberTransition = 0);
		ILevel GetLevelByIndex(int index);
		void SetNewCurrentLevel(int index);
		int GetIndex(ILevel level);
		int LastAvalible();
		void Save();
		void Load();
	}
}
