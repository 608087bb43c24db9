/*
 * Contract for a level: its state, next-level transitions, and string serialization.
 */
using System.Collections.Generic;

namespace Template
{
	public interface ILevel
	{
		IState State { get; set; }
		ILevel NextLevel();
		void SetNextLevel(List<ILevel> transitions);
		string Serialize();
		void Deserialize(string value);
	}
}
