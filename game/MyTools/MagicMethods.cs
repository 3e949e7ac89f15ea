using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace MyTools
{
    public static class MagicMethods
    {
        static System.Random rng = new System.Random();
        /// <summary>
        /// Fisher-Yates shuffle in place. Range(int, int) excludes its maximum, so each pick falls
        /// between i and the last index.
        /// </summary>
        public static void ShuffleArray(int[] array)
        {
            // Loops through array
            for (int i = 0; i < array.Length; i++)
            {
                // Stores the value
                // at the current index
                int temp = array[i];

                // Picks a random index
                // from the rest of the array
                int randomIndex = UnityEngine.Random.Range(i, array.Length);

                // Assigns value of random
                // index to current index
                array[i] = array[randomIndex];

                // Assigns stored value
                // to random index
                array[randomIndex] = temp;
            }
        }
        /// <summary>
        /// Walks backward, swapping each slot with a random one at or below it; lists with zero or
        /// one item stay unchanged.
        /// </summary>
        public static void ShuffleList(this IList<int> list)
        {
            int n = list.Count;
            while (n > 1)
            {
                n--;
                // Next(n + 1) returns 0 to n inclusive, so an element may be swapped with itself.
                int k = rng.Next(n + 1);
                int value = list[k];
                list[k] = list[n];
                list[n] = value;
            }
        }
    }
}
