/*
 * Finds plugin manifests in a folder named after the plugin group under the application base
 * directory and keeps each one's enabled flag in an INI settings file. Discovery is lazy: every
 * public member other than the constructor first calls EnsurePluginsDiscovered, which runs
 * DiscoverPlugins once, filling _manifests sorted by display name and, when any exist, _enabled at
 * matching indexes. Flags are read from the file's section named by the group, keyed by manifest
 * Id, and SetEnabled writes changes straight back.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using Cyotek.Collections;
using Cyotek.Win32;

namespace Cyotek
{
  public sealed class PluginDiscoverer : IEnumerable<PluginManifest>
  {
    #region Fields

    private readonly string _pluginGroup;
    /// <summary>
    /// Null until discovery runs; this null check is the only thing that marks discovery as done.
    /// </summary>
    private PluginManifest[] _manifests;
    /// <summary>
    /// Parallel to _manifests by index; left unset when no manifests are found.
    /// </summary>
    private bool[] _enabled;
    private string _settingsFile;

    #endregion

    #region Constructors

    public PluginDiscoverer(string pluginGroup)
    {
      this._pluginGroup = pluginGroup;
    }

    #endregion

    #region Properties

    public int Count
    {
      get
      {
        this.EnsurePluginsDiscovered();

        return this._manifests.Length;
      }
    }

    public IEnumerable<PluginManifest> EnabledManifests
    {
      get
      {
        this.EnsurePluginsDiscovered();

        for (int i = 0; i < this._manifests.Length; i++)
        {
          if (this._enabled[i])
          {
            yield return this._manifests[i];
          }
        }
      }
    }

    public PluginManifest this[int index]
    {
      get
      {
        this.EnsurePluginsDiscovered();

        return this._manifests[index];
      }
    }

    #endregion

    #region Methods

    public bool GetEnabled(int index)
    {
      this.EnsurePluginsDiscovered();

      return this._enabled[index];
    }

    public void SetEnabled(int index, bool enabled)
    {
      PluginManifest manifest;

      this.EnsurePluginsDiscovered();

      manifest = this._manifests[index];

      // The in-memory flag is updated before the INI write, which stores one of two looked-up
      // strings.
      this._enabled[index] = enabled;

      NativeMethods.WritePrivateProfileString(this._pluginGroup, manifest.Id, enabled ? ResourceLookup.GetString(17128) : ResourceLookup.GetString(16918), this._settingsFile);
    }

    private void EnsurePluginsDiscovered()
    {
      if (this._manifests == null)
      {
        this.DiscoverPlugins();
      }
    }

    private static bool IsValueEnabled(string value)
    {
      // The first string is compared case-sensitively, the other two ignoring case.
      return string.Equals(value, ResourceLookup.GetString(17130)) ||
             string.Equals(value, ResourceLookup.GetString(17120), StringComparison.InvariantCultureIgnoreCase) ||
             string.Equals(value, ResourceLookup.GetString(17144), StringComparison.InvariantCultureIgnoreCase);
    }

    private void CreateSettingsFile()
    {
      string file;

      // Only the path is set here; no file is written.
      file = Path.Combine(ApplicationEnvironment.UserSettingsFolder, ResourceLookup.GetString(17108));

      this._settingsFile = file;
    }

    private void DiscoverPlugins()
    {
      this.CreateSettingsFile();

      string folder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, this._pluginGroup);

      if (Directory.Exists(folder))
      {
        List<PluginManifest> items;

        items = new List<PluginManifest>();

        // Each immediate subdirectory is searched for files matching a looked-up pattern; a
        // manifest that fails to load is traced and skipped rather than ending discovery.
        foreach (string directory in Directory.EnumerateDirectories(folder))
        {
          foreach (string metaFile in Directory.EnumerateFiles(directory, ResourceLookup.GetString(17047)))
          {
            PluginManifest obj;

            try
            {
              obj = PluginManifest.LoadFrom(metaFile);
            }
            catch (Exception ex)
            {
              Trace.WriteLine(ex.ToString());
              obj = null;
            }

            if (obj != null)
            {
              items.Add(obj);
            }
          }
        }

        if (items.Count != 0)
        {
          // string.Compare uses the current culture, and _enabled is built afterwards so its
          // indexes follow the sorted order.
          items.Sort((d, e) => string.Compare(d.DisplayName, e.DisplayName));

          this._manifests = items.ToArray();

          this.GetEnabledState();
        }
        else
        {
          this._manifests = EmptyArray<PluginManifest>.Empty;
        }
      }
      else
      {
        this._manifests = EmptyArray<PluginManifest>.Empty;
      }
    }

    private void GetEnabledState()
    {
      int length;

      length = this._manifests.Length;
      this._enabled = new bool[length];

      for (int i = 0; i < length; i++)
      {
        PluginManifest manifest;
        string existing;

        manifest = this._manifests[i];
        existing = NativeMethods.GetIniString(this._settingsFile, this._pluginGroup, manifest.Id, ResourceLookup.GetString(17404));

        // A null or empty stored value counts as enabled; otherwise the value must match an
        // accepted string as stored or after trimming whitespace.
        bool enabled = string.IsNullOrEmpty(existing) || IsValueEnabled(existing) || IsValueEnabled(existing.TrimWhitespace());

        this._enabled[i] = enabled;
      }
    }

    #endregion

    #region  IEnumerable Interface

    public IEnumerator<PluginManifest> GetEnumerator()
    {
      this.EnsurePluginsDiscovered();

      if (this._manifests != null)
      {
        foreach (PluginManifest item in this._manifests)
        {
          yield return item;
        }
      }
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
      return this.GetEnumerator();
    }

    #endregion
  }
}
