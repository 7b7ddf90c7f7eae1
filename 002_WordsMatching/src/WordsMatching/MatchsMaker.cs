using System;

namespace WordsMatching
{
	/// <summary>
	/// Scores two names from 0 (nothing alike) to 1 (same names). Each word is paired with its
	/// most similar word of the other name (Leven); pairs below half alike count as nothing, and
	/// every word weighs by its length, so one character off in a long name costs little while a
	/// whole word costs its share.
	/// </summary>
	public class MatchsMaker
	{
		private static readonly char[] separators = new char[] { ' ', '\t', '\r', '\n' };
		private ISimilarity similarity = new Leven();
		private float score;

		public MatchsMaker(string string1, string string2)
		{
			string[] words1 = string1.Split(separators, StringSplitOptions.RemoveEmptyEntries);
			string[] words2 = string2.Split(separators, StringSplitOptions.RemoveEmptyEntries);
			int length = 0;
			float matched = MatchWords(words1, words2, ref length) + MatchWords(words2, words1, ref length);
			score = (length == 0) ? 1.0F : matched / length;
		}

		public float Score
		{
			get { return score; }
		}

		private float MatchWords(string[] words, string[] others, ref int length)
		{
			float matched = 0;
			foreach (string word in words)
			{
				float best = 0;
				foreach (string other in others)
				{
					best = Math.Max(best, similarity.GetSimilarity(word, other));
				}
				if (best >= 0.5F)
				{
					matched += best * word.Length;
				}
				length += word.Length;
			}
			return matched;
		}
	}
}
