using System.Collections.Generic;

namespace Template
{
	/// <summary>
	/// A registry of T keyed by each item's type name, enumerated in the order the items joined. A
	/// second item of the same type takes the place of the first.
	/// </summary>
	public static class GeneralManager<T>
	{
		private static readonly List<KeyValuePair<string, T>> Items = new List<KeyValuePair<string, T>>();

		public static IEnumerable<KeyValuePair<string, T>> Manager
		{
			get { return Items; }
		}

		public static void Register(T item)
		{
			var pair = new KeyValuePair<string, T>(item.GetType().Name, item);
			int index = Items.FindIndex(existing => existing.Key == pair.Key);
			if (index < 0)
			{
				Items.Add(pair);
			}
			else
			{
				Items[index] = pair;
			}
		}
	}
}
