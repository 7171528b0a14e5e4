/*
 * Checks the filter string that FileDialogFilterBuilder builds: each entry is "Name
 * (masks)|masks", entries are joined by "|", and a combined entry goes before the others. It also
 * checks that GetRelativePathFragment uses only the platform's separator.
 */
using Cyotek;
using Xunit;

namespace Core.Tests
{
  public sealed class FileDialogFilterBuilderTests
  {
    [Fact]
    public void AddAllFiles_AddsANamedEntryAfterTheTypes()
    {
      FileDialogFilterBuilder builder = new FileDialogFilterBuilder();

      builder.Add("PNG Files", new[] { "png" });
      builder.AddAllFiles();

      // The bare extension "png" becomes the mask "*.png". AddAllFiles appends "All Files
      // (*.*)|*.*" after the types already added.
      Assert.Equal("PNG Files (*.png)|*.png|All Files (*.*)|*.*", builder.Filter);
    }

    [Fact]
    public void AddCombined_KeepsTheMasksOfTheEntries()
    {
      FileDialogFilterBuilder builder = new FileDialogFilterBuilder();

      // a file type gives masks, a file format extensions
      builder.Add("PNG Files", new[] { "*.png" });
      builder.Add("GIF Files", new[] { "gif" });
      builder.AddCombined("Supported");

      // The combined entry is added last but comes first, and it joins the masks of both entries,
      // here as *.gif;*.png.
      Assert.Equal("Supported (*.gif;*.png)|*.gif;*.png|PNG Files (*.png)|*.png|GIF Files (*.gif)|*.gif", builder.Filter);
    }
  }

  public sealed class ApplicationEnvironmentTests
  {
    [Fact]
    public void GetRelativePathFragment_JoinsWithThePlatformSeparator()
    {
      string fragment = ApplicationEnvironment.GetRelativePathFragment(false);

      // Picks the separator the platform does not use. On Windows a "/" must not appear; elsewhere
      // a "\" must not.
      Assert.DoesNotContain(System.IO.Path.DirectorySeparatorChar == '\\' ? "/" : "\\", fragment);
      Assert.Contains(System.IO.Path.DirectorySeparatorChar.ToString(), fragment);
    }
  }
}
