/*
 * Checks TempFile. SaveFile passes a callback a temporary path and replaces the target only when
 * the callback returns, optionally keeping the old content as a backup. A TempFile deletes its
 * file on Dispose unless it was moved. Each test uses its own temp folder, and an ordinal sort
 * helper makes directory listings comparable.
 */
using System;
using Cyotek.IO;
using Xunit;

namespace Core.Tests
{
  public sealed class TempFileTests : IDisposable
  {
    private readonly string _folder;

    public TempFileTests()
    {
      _folder = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "core-tests-" + Guid.NewGuid().ToString("N"));
      System.IO.Directory.CreateDirectory(_folder);
    }

    public void Dispose()
    {
      System.IO.Directory.Delete(_folder, true);
    }

    [Fact]
    public void SaveFile_WhenTheWriteFails_LeavesTheOldFile()
    {
      string fileName = System.IO.Path.Combine(_folder, "data.txt");

      System.IO.File.WriteAllText(fileName, "old");

      // The callback writes part of the temp file and then throws. The exception must pass out of
      // SaveFile, the target must still read "old", and the temp file must be gone, leaving one
      // file in the folder.
      Assert.Throws<InvalidOperationException>(() => TempFile.SaveFile(fileName, temp =>
      {
        System.IO.File.WriteAllText(temp, "half written");
        throw new InvalidOperationException();
      }));

      Assert.Equal("old", System.IO.File.ReadAllText(fileName));
      Assert.Single(System.IO.Directory.GetFiles(_folder));
    }

    [Fact]
    public void SaveFile_ReplacesTheFileAndKeepsABackup()
    {
      string fileName = System.IO.Path.Combine(_folder, "data.txt");

      System.IO.File.WriteAllText(fileName, "old");

      // The third argument true keeps a backup, so the folder ends up with two files: the new
      // target and a backup holding "old".
      TempFile.SaveFile(fileName, temp => System.IO.File.WriteAllText(temp, "new"), true);

      Assert.Equal("new", System.IO.File.ReadAllText(fileName));
      // GetFiles has no fixed order and the backup's name is not checked, so only the contents are
      // compared, sorted ordinally.
      Assert.Equal(new[] { "new", "old" }, Array.ConvertAll(System.IO.Directory.GetFiles(_folder), System.IO.File.ReadAllText).OrderBy());
    }

    [Fact]
    public void Dispose_DeletesTheFileUnlessMoved()
    {
      string target = System.IO.Path.Combine(_folder, "kept.txt");
      TempFile deleted = new TempFile(System.IO.Path.Combine(_folder, "a.tmp"));
      TempFile moved = new TempFile(System.IO.Path.Combine(_folder, "b.tmp"));

      System.IO.File.WriteAllText(deleted.FileName, "a");
      System.IO.File.WriteAllText(moved.FileName, "b");
      // b.tmp is moved to kept.txt before both objects are disposed. a.tmp is deleted, and the
      // moved file must survive, so kept.txt is the only file left.
      moved.Move(target);
      deleted.Dispose();
      moved.Dispose();

      Assert.Equal(new[] { target }, System.IO.Directory.GetFiles(_folder));
    }
  }

  internal static class ArrayTestExtensions
  {
    /// <summary>
    /// Sorts the array in place with ordinal comparison and returns the same array, so "new" sorts
    /// before "old".
    /// </summary>
    public static string[] OrderBy(this string[] values)
    {
      Array.Sort(values, StringComparer.Ordinal);
      return values;
    }
  }
}
