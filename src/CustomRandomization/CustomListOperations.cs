using System;
using System.Collections.Generic;

namespace CustomRandomization{
	
	public static class CustomListOperations{
		private static readonly System.Random Random = new System.Random();
		
		/// <summary>
		/// Fisher-Yates shuffle in place. k ranges 0..n, so an element may stay where it is.
		/// </summary>
		public static void Shuffle<T>(this IList<T> list){
			int n = list.Count;
			while(n > 1){
				n--; // first decrement
				int k = Random.Next(n + 1); // if passed 4 for the total count, we'd get back a number from 0 through three
				T value = list[k];
				list[k] = list[n];
				list[n] = value;
			}
		}
	}
}
