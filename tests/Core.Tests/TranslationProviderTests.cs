/*
 * Initializes English and checks that keys with and without a dot translate to English text and
 * that TranslateFormat fills placeholders. It also checks that the key "4266", which the language
 * data does not contain, comes back as the key prefixed with "!!".
 */
using Cyotek;
using Xunit;

namespace Core.Tests
{
  public sealed class TranslationProviderTests
  {
    [Fact]
    public void Translate_ReadsTheEnglishLanguageData()
    {
      TranslationProvider.Initialize("en");

      Assert.Equal("Untitled", TranslationProvider.Translate("Untitled")); // a key without a dot
      Assert.Equal("Name:", TranslationProvider.Translate("Name:"));
      // The pattern is translated first, then {0} is replaced with "a.txt".
      Assert.Equal("Do you want to save the changes to a.txt?", TranslationProvider.TranslateFormat("Do you want to save the changes to {0}?", "a.txt"));
      Assert.Equal("Show Splash Screen", TranslationProvider.Translate("Settings.ShowSplashScreen"));
      Assert.Equal("!!4266", TranslationProvider.Translate("4266")); // hidden strings are not in the file
    }
  }
}
