/*
 * Shuffles sequences and picks random elements through one shared Random. SetSeed replaces that
 * Random, so shuffles made after seeding can be repeated.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace CasualUtilities
{
	public static class Randomizer
	{
		private static Random sm_random = new Random();

		public static void SetSeed(int seed)
		{
			sm_random = new Random(seed);
		}

		/// <summary>
		/// Tags each item with a random int, sorts by the tag, then copies the values out in that
		/// order. A collection of zero or one item is returned as the same instance, unshuffled.
		/// </summary>
		public static IEnumerable<T> Randomize<T>(IEnumerable<T> p_initialCollection)
		{     
			var count = p_initialCollection.Count();
			if (count <= 1)
			{
				return p_initialCollection;
			}

			var keyValuePairList = new List<KeyValuePair<int, T>>();
			foreach (var item in p_initialCollection)
			{
				keyValuePairList.Add(new KeyValuePair<int, T>(sm_random.Next(), item));
			}

            keyValuePairList.Sort((p1, p2) => p1.Key.CompareTo(p2.Key));

            T[] randomTArray = new T[count];
			int i = 0;
            foreach (var keyValuePair in keyValuePairList)
            {
                randomTArray[i] = keyValuePair.Value;
                i++;
            }
            return randomTArray;
		}

	    public static T GetRandomElementFromCollection<T>(IEnumerable<T> p_collection)
	    {
	        if (p_collection.Count() <= 0)
	        {
	            return default(T);
	        }
	        else if (p_collection.Count() == 1)
	        {
	            return p_collection.ElementAt(0);
	        }

            // With two or more items, the pick is the first element of a fresh shuffle; an empty
            // input gives default(T).
            var randomizedCollection = Randomize(p_collection);
	        return randomizedCollection.ElementAt(0);
	    }
	}
}
