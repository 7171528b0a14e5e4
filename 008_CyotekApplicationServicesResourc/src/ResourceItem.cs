/*
 * Holds the shared identity and attribution data of a resource and persists it as JSON. Property
 * setters go through UpdateAssignment, which compares the old and new values, sets the internal
 * modified flag and raises PropertyChanged only on a real change. Save backs up the target file
 * before writing the object with pretty printing and enum values as strings. FileName, IsSystem
 * and Name carry JsonExclude, so they are set by the caller rather than read from or written to
 * the file.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.CompilerServices;
using Cyotek.Collections.Generic;
using Cyotek.Text;
using Cyotek.IO;

namespace Cyotek.ApplicationServices.ResourceManager
{
  [DefaultProperty("Name")]
  [DefaultEvent("PropertyChanged")]
  public abstract class ResourceItem : INotifyPropertyChanged, IPluginSupportInfo
  {
    #region Public Methods

    public void Save(string fileName)
    {
      // The existing file is backed up first, since the write that follows overwrites it.
      File.BackupFile(fileName);
      Json.WriteFile(fileName, this, JsonOptions.PrettyPrint | JsonOptions.WriteEnumStrings);
    }

    #endregion

    #region Protected Members

    /// <summary>
    /// Assigns through the property setters, so each differing value marks this item modified and
    /// raises PropertyChanged; FileName and IsSystem are left unchanged.
    /// </summary>
    protected void CopyFrom(ResourceItem item)
    {
      this.Name = item.Name;
      this.Author = item.Author;
      this.Copyright = item.Copyright;
      this.Description = item.Description;
      this.Version = item.Version;
      this.WebsiteUri = item.WebsiteUri;
    }

    protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
    {
      // Reading the event into a local first keeps the null check and the call on the same
      // delegate even if a handler unsubscribes in between.
      PropertyChangedEventHandler handler = this.PropertyChanged;
      if (handler != null)
      {
        handler(this, new PropertyChangedEventArgs(propertyName));
      }
    }

    /// <summary>
    /// Uses the default equality comparer for T; for example, setting Author from "Ann" to "Ann"
    /// returns false with no flag change or event, while "Ann" to "Bob" stores, flags and notifies,
    /// returning true.
    /// </summary>
    protected bool UpdateAssignment<T>(ref T value, T newValue, string propertyName)
    {
      bool result;

      if (!EqualityComparer<T>.Default.Equals(value, newValue))
      {
        value = newValue;
        this._isModified = true;
        this.OnPropertyChanged(propertyName);
        result = true;
      }
      else
      {
        result = false;
      }

      return result;
    }

    private Version _version;

    private Uri _websiteUri;

    private string _author;

    private string _copyright;

    private string _description;

    /// <summary>
    /// Plain setter: changing FileName neither marks the item modified nor raises PropertyChanged.
    /// </summary>
    [JsonExclude]
    public string FileName
    {
      get { return this._filename; }
      set { this._filename = value; }
    }

    [JsonExclude]
    public bool IsSystem
    {
      get { return this._isSystem; }
      set { this._isSystem = value; }
    }

    private bool _isModified;

    [JsonExclude]
    [Category("System")]
    [DefaultValue(typeof(string), null)]
    public string Name
    {
      get { return this._name; }
      set { this.UpdateAssignment(ref this._name, value, nameof(this.Name)); }
    }

    Image IPluginSupportInfo.Image
    {
      get { return null; }
    }

    [Category("Attribution")]
    [DefaultValue(typeof(string), null)]
    public string Author
    {
      get { return this._author; }
      set { this.UpdateAssignment(ref this._author, value, nameof(this.Author)); }
    }

    [Category("Attribution")]
    [DefaultValue(typeof(string), null)]
    public string Copyright
    {
      get { return this._copyright; }
      set { this.UpdateAssignment(ref this._copyright, value, nameof(this.Copyright)); }
    }

    [Category("System")]
    [DefaultValue(typeof(string), null)]
    public string Description
    {
      get { return this._description; }
      set { this.UpdateAssignment(ref this._description, value, nameof(this.Description)); }
    }

    [Category("System")]
    [DefaultValue(typeof(Version), null)]
    public Version Version
    {
      get { return this._version; }
      set { this.UpdateAssignment(ref this._version, value, nameof(this.Version)); }
    }

    [Category("Attribution")]
    [DefaultValue(typeof(Uri), null)]
    public Uri WebsiteUri
    {
      get { return this._websiteUri; }
      set { this.UpdateAssignment(ref this._websiteUri, value, nameof(this.WebsiteUri)); }
    }

    #endregion

    #region Interface Implementations

    public event PropertyChangedEventHandler PropertyChanged;

    string IPluginSupportInfo.DisplayName
    {
      get { return this._name; }
    }

    #endregion

    #region Private Fields

    internal bool IsModified
    {
      get { return this._isModified; }
      set { this._isModified = value; }
    }

    private string _filename;

    private bool _isSystem;

    private string _name;
  }
  #endregion
}
