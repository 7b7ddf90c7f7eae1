using System;

namespace WordsMatching
{
	/// <summary>
	/// A similarity of two strings from 0 (nothing alike) to 1 (the same).
	/// </summary>
	public interface ISimilarity
	{
		float GetSimilarity(String string1, String string2);
	}
}
