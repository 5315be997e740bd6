// Stand-in for the URandom package's UnityRandom (global namespace) and URandom.ShuffleBagCollection: the two
// draws src makes, on NPack's MersenneTwister like the package's distributions in src/URandom.
using System.Collections.Generic;
using NPack;
using URandom;

public class UnityRandom
{
	readonly MersenneTwister random = new MersenneTwister();

	/// <summary>A whole number from minValue to maxValue, both included.</summary>
	public float Range(int minValue, int maxValue)
	{
		return (float)((long)minValue + random.NextUInt32(0, (uint)((long)maxValue - minValue + 1)));
	}

	/// <summary>A bag that hands out the values in a random order, each once before any comes again.</summary>
	public ShuffleBagCollection<float> ShuffleBag(float[] values)
	{
		return new ShuffleBagCollection<float>(values, random);
	}
}

namespace URandom
{
	public class ShuffleBagCollection<T>
	{
		readonly List<T> items;
		readonly MersenneTwister random;
		int cursor;

		internal ShuffleBagCollection(IEnumerable<T> values, MersenneTwister random)
		{
			items = new List<T>(values);
			this.random = random;
			cursor = items.Count;
		}

		/// <summary>How many values the bag holds; drawing doesn't change it.</summary>
		public int Size
		{
			get { return items.Count; }
		}

		/// <summary>A value not yet drawn in this round; a new round starts when all have been drawn.</summary>
		public T Next()
		{
			if(items.Count == 0) return default(T);
			if(cursor < 1) cursor = items.Count;

			int pick = (int)random.NextUInt32(0, (uint)cursor);
			cursor--;
			T value = items[pick];
			items[pick] = items[cursor];
			items[cursor] = value;
			return value;
		}
	}
}
