/*
 * On Awake, gives each IState in GeneralManager<IState>.Manager the next sprite from the inspector
 * list, in the registry's enumeration order.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Template
{
	public class LevelsGridOptions : MonoBehaviour
	{
		[SerializeField]
		private List<Sprite> Sprites;

		static LevelsGridOptions()
		{
			IState avaliable = new Avaliable();
            IState blocked = new Blocked();
            IState completed = new Completed();
            IState golded = new Golded();
		}

		void Awake () 
		{
			int i = 0;
			foreach (var state in GeneralManager<IState>.Manager)
			{
				// Needs at least as many sprites as registered states, or the list indexer throws
				// ArgumentOutOfRangeException.
				state.Value.ChangeSprite(Sprites[i++]);
			}
		}
	}
}
