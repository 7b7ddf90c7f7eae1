/*
 * Implements ISimilarity with a score of 0 for every pair of strings.
 */
using System;

namespace WordsMatching
{
	class Soundex : ISimilarity
	{
		public float GetSimilarity(String string1, String string2)
		{
			return (0.0F);
		}
	}
}
