/*
 * Scores two strings from 0 to 1 as one minus their Levenshtein edit distance over the longer
 * length.
 */
using System;

namespace WordsMatching {
	class Leven : ISimilarity {
		private int Min3(int a, int b, int c) {
			return (Math.Min(Math.Min(a, b), c));
		}

		/// <summary>
		/// d[i, j] is the edit distance between the first i characters of s and the first j of t.
		/// </summary>
		private int ComputeDistance(String s, String t) {
			int n = s.Length;
			int m = t.Length;
			int[,] d = new int[n + 1, m + 1];
			int cost = 0;
			if (n == 0) {
				return m;
			}
			if (m == 0) {
				return n;
			}
			for (int i = 0; i <= n; d[i, 0] = i++) ;
			for (int j = 0; j <= m; d[0, j] = j++) ;
			for (int i = 1; i <= n; i++) {
				for (int j = 1; j <= m; j++) {
					cost = (t.Substring(j - 1, 1) == s.Substring(i - 1, 1)) ? 0 : 1;

					d[i, j] = Min3(d[i - 1, j] + 1, d[i, j - 1] + 1, d[i - 1, j - 1] + cost);
				}
			}
			return d[n, m];
		}

		public float GetSimilarity(String string1, String string2) {
			// Example: "kitten" and "sitting" give distance 3 and longer length 7, so the score is
			// 1 - 3/7 = 0.571.
			float dis = ComputeDistance(string1, string2);

			int maxLenth = string1.Length;
			if (maxLenth < string2.Length) {
				maxLenth = string2.Length;
			}
			// Two empty strings count as identical, which also avoids dividing by zero.
			if (maxLenth == 0) {
				return (1.0F);
			}

			return (1 - dis / maxLenth);
		}
	}
}
