using System.Collections.Generic;

namespace MatIOSharp {
	internal static class ArrayShaper {
		/// <summary>
		/// Lays out elements given in column-major order as a rows x cols array.
		/// </summary>
		public static T[,] Get2D<T>(IEnumerable<T> elements, int rows, int cols) {
			var result = new T[rows, cols];
			int i = 0;
			foreach (T element in elements) {
				result[i % rows, i / rows] = element;
				i++;
			}
			return result;
		}
	}
}
