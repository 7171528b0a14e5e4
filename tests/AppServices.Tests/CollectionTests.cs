/*
 * Tests two collection types of the application services library. The first is the command-line
 * tokenizer, read back through its ICommandLineArguments view. The second is a keyed collection
 * whose keys are the upper-cased items, compared without regard to case. That test shows that
 * AddRange adds items in order, stops at the first duplicate key, and keeps what it added before
 * the duplicate.
 */
using System;
using System.Linq;
using Cyotek.ApplicationServices;
using Xunit;

namespace AppServices.Tests
{
  public class CollectionTests
  {
    #region Tests

    [Fact]
    public void CommandLineTokenizer_ReadsSwitchesValuesAndFiles()
    {
      ICommandLineArguments arguments;
      Cyotek.ApplicationServices.CommandLineTokenizer tokenizer;

      tokenizer = new Cyotek.ApplicationServices.CommandLineTokenizer();
      // The test expects /name:value to give a value, --name to set a flag and a bare argument to
      // be listed as a file.
      tokenizer.LoadArguments(new[] { "/log:run.log", "--quiet", "palette.gpl" });
      arguments = tokenizer;

      Assert.Equal("run.log", arguments["log"]);
      Assert.True(arguments.IsFlagSet("quiet"));
      Assert.False(arguments.HasValue("missing"));
      Assert.Contains("palette.gpl", arguments.Files);
    }

    [Fact]
    public void KeyedCollection_AddRangeStopsAtDuplicateKey()
    {
      NamedCollection collection;

      collection = new NamedCollection();

      // The second alpha throws, so gamma after it is never added, while alpha and beta stay in
      // place.
      Assert.Throws<ArgumentException>(() => collection.AddRange(new[] { "alpha", "beta", "alpha", "gamma" }));
      Assert.Equal(new[] { "alpha", "beta" }, collection.ToArray());
      // Keys are the items upper-cased, so looking up BETA finds beta at index 1.
      Assert.Equal(1, collection.IndexOf("beta".ToUpperInvariant()));
      Assert.Equal(-1, collection.IndexOf("GAMMA"));
      Assert.False(((IKeyedCollection<string, string>)collection).TryGetValue("GAMMA", out string missing));
    }

    #endregion

    #region Nested Types

    private sealed class NamedCollection : Cyotek.ApplicationServices.KeyedCollection<string, string>
    {
      public NamedCollection()
        : base(StringComparer.OrdinalIgnoreCase)
      {
      }

      protected override string GetKeyForItem(string item)
      {
        return item.ToUpperInvariant();
      }
    }

    #endregion
  }
}
