/*
 * Shuffles a list in place by swapping entries, using one shared Random.
 */
using System;
using System.Collections.Generic;

namespace SOLRANEX.Games.Utilities
{
	internal static class Utility{
		private static Random random = new Random();
		
		public static void Shuffle<T>(this IList<T> list){
			int n = list.Count;
			while (n > 1) {
				n--;
				// k lies in 0..n, so an item may stay where it is.
				int k = random.Next(n + 1);
				T value = list[k];
				list[k] = list[n];
				list[n] = value;
			}
		}
	}
}
