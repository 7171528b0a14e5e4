/*
 * Checks wildcard matching with "*" and "?", without regard to case. Matching is done against a
 * list of patterns given to the constructor, or against one pattern given with each call.
 */
using System.Collections.Generic;
using Cyotek;
using Xunit;

namespace Core.Tests
{
  public class WildcardPatternMatcherTests
  {
    /// <summary>
    /// README.TXT matches *.txt despite its case. notes.txt.bak fails because the whole name must
    /// end in .txt. "?" stands for exactly one character, so a.cs matches ?.cs and ab.cs does not.
    /// </summary>
    [Theory]
    [InlineData("README.TXT", true)]
    [InlineData("notes.txt.bak", false)]
    [InlineData("a.cs", true)]
    [InlineData("ab.cs", false)]
    public void IsMatch_MatchesAnyPatternIgnoringCase(string name, bool expected)
    {
      using (WildcardPatternMatcher matcher = new WildcardPatternMatcher(new List<string> { "*.txt", "?.cs" }))
      {
        Assert.Equal(expected, matcher.IsMatch(name));
      }
    }

    [Fact]
    public void StarDotStar_MatchesNamesWithoutAnExtension()
    {
      using (WildcardPatternMatcher matcher = new WildcardPatternMatcher())
      {
        // "*.*" also matches a name with no dot. "a.b" does not match "a+b", so "." is taken
        // literally and not as any character.
        Assert.True(matcher.IsMatch("README", "*.*"));
        Assert.False(matcher.IsMatch("a+b", "a.b"));
      }
    }
  }
}
