/*
 * Declares SemanticSimilarity, a public class with no members, in WordsMatching.
 */
namespace WordsMatching
{
    public class SemanticSimilarity
    {
    }
}
