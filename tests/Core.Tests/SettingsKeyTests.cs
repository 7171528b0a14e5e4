/*
 * Round-trips values through the INI and XML settings keys. One instance writes and a fresh
 * instance reads from the same file, and the typed getters are checked for their defaults. Each
 * test gets its own temp folder, created in the constructor and deleted recursively in Dispose.
 * AutoSave is turned off where the test calls Save itself; one test leaves it on and waits for the
 * automatic write.
 */
using System;
using System.IO;
using System.Threading;
using Cyotek;
using Xunit;

namespace Core.Tests
{
  public sealed class SettingsKeyTests : IDisposable
  {
    private readonly string _folder;

    public SettingsKeyTests()
    {
      _folder = Path.Combine(Path.GetTempPath(), "core-tests-" + Guid.NewGuid().ToString("N"));
      Directory.CreateDirectory(_folder);
    }

    public void Dispose()
    {
      Directory.Delete(_folder, true);
    }

    [Fact]
    public void IniSettingsKey_SavesValuesAndReadsThemBackFromDisk()
    {
      string fileName = Path.Combine(_folder, "settings.ini");

      // With AutoSave off, nothing reaches disk until Save, so the second instance reads exactly
      // what Save wrote.
      using (IniSettingsKey key = new IniSettingsKey(fileName) { AutoSave = false })
      {
        key.SaveSetting("Title", "hello world");
        key.SaveSetting("Count", 42);
        key.SaveSetting("Enabled", true);
        // The sub key's value must come back through GetSubKey("Window") on the new instance.
        key.GetSubKey("Window").SaveSetting("Left", 10);
        key.Save();
      }

      using (IniSettingsKey key = new IniSettingsKey(fileName))
      {
        Assert.Equal("hello world", key.GetString("Title"));
        Assert.Equal(42, key.GetInt32("Count"));
        Assert.True(key.GetBoolean("Enabled"));
        Assert.Equal(10, key.GetSubKey("Window").GetInt32("Left"));
      }
    }

    [Fact]
    public void IniSettingsKey_MultiLineValueWithBackslashSurvivesTheFile()
    {
      string fileName = Path.Combine(_folder, "settings.ini");

      using (IniSettingsKey key = new IniSettingsKey(fileName) { AutoSave = false })
      {
        // The value mixes a backslash and a newline. GetStringArray must split it back into
        // exactly the two lines, with the backslash unchanged.
        key.SaveSetting("Text", @"C:\temp" + "\nsecond line");
        key.Save();
      }

      Assert.Equal(new[] { @"C:\temp", "second line" }, new IniSettingsKey(fileName).GetStringArray("Text", null));
    }

    [Fact]
    public void IniSettingsKey_ShorterArrayDropsStaleEntries()
    {
      string fileName = Path.Combine(_folder, "settings.ini");

      using (IniSettingsKey key = new IniSettingsKey(fileName) { AutoSave = false })
      {
        // The second, one-item array under the same name must replace the first completely, so
        // that "b" and "c" do not remain in the file.
        key.SaveSetting("Recent", new[] { "a", "b", "c" });
        key.SaveSetting("Recent", new[] { "x" });
        key.Save();
      }

      Assert.Equal(new[] { "x" }, new IniSettingsKey(fileName).GetStringArray("Recent", null));
    }

    [Fact]
    public void XmlSettingsKey_SavesValuesAndReadsThemBackFromDisk()
    {
      string fileName = Path.Combine(_folder, "settings.xml");

      using (XmlSettingsKey key = new XmlSettingsKey(fileName) { AutoSave = false })
      {
        key.SaveSetting("Title", "hello world");
        key.SaveSetting("Enabled", true);
        key.GetSubKey("Window").SaveSetting("Left", 10);
        key.Save();
      }

      using (XmlSettingsKey key = new XmlSettingsKey(fileName))
      {
        Assert.Equal("hello world", key.GetString("Title"));
        Assert.True(key.GetBoolean("Enabled"));
        Assert.Equal(10, key.GetSubKey("Window").GetInt32("Left"));
        // GetValueNames lists only this key's own values, Title then Enabled, and not Left from
        // the Window sub key.
        Assert.Equal(new[] { "Title", "Enabled" }, key.GetValueNames());
      }
    }

    [Fact]
    public void XmlSettingsKey_AutoSaveWritesTheFileAfterAChange()
    {
      string fileName = Path.Combine(_folder, "settings.xml");

      using (XmlSettingsKey key = new XmlSettingsKey(fileName))
      {
        key.SaveSetting("Title", "saved by the timer");

        // Polls up to 50 times at 100 ms, about 5 seconds, for the automatic save to create the
        // file. The extra 200 ms gives a write that has just created the file time to finish.
        for (int i = 0; i < 50 && !File.Exists(fileName); i++)
        {
          Thread.Sleep(100);
        }

        Thread.Sleep(200);

        // A separate instance reads the file, so the value must come from disk and not from
        // memory.
        Assert.Equal("saved by the timer", new XmlSettingsKey(fileName).GetString("Title"));
      }
    }

    [Fact]
    public void MissingValues_GiveTheDefaults()
    {
      SettingsKey key = new MemorySettingsKey();

      // Count holds text that is not a number, so GetInt32 returns the given default of 7. Missing
      // names return the passed default, or false from GetBoolean when none is given.
      key.SaveSetting("Count", "not a number");

      Assert.Equal(7, key.GetInt32("Count", 7));
      Assert.Equal("fallback", key.GetString("Missing", "fallback"));
      Assert.False(key.GetBoolean("Missing"));
    }
  }
}
