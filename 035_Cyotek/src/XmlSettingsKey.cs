/*
 * Stores settings as an XML tree. Each key is an element whose name attribute holds its name;
 * values are child value elements holding text, and sub-keys are child subkey elements. A root key
 * loads its file, or starts a new document with a settings element. Child keys from GetSubKey
 * share that XmlDocument but point at their own element. Every change goes through
 * OnPropertyChanged, which queues a save on a one-shot timer or hands the request to the parent
 * key, and Save writes the file or defers to the parent.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Timers;
using System.Xml;
using Cyotek.Xml;

namespace Cyotek
{
  public class XmlSettingsKey : SettingsKey, IXmlPersistance
  {
    #region Static Fields

    /// <summary>
    /// Used by GetStringArray; it matches the "\n" join that SaveSetting(object) uses for arrays.
    /// </summary>
    private static readonly char[] _lineSplitCharArray = { '\n' };

    #endregion
    
    #region Instance Fields

    private readonly XmlDocument _document;

    private readonly string _fileName;

    private readonly object _lockObject = new object();

    private readonly XmlSettingsKey _parent;

    /// <summary>
    /// The element this key reads and writes. For a root key this is the document element, and Read
    /// replaces it.
    /// </summary>
    private XmlNode _element;

    /// <summary>
    /// Created by the first queueSave call, and set back to null by Dispose.
    /// </summary>
    private Timer _timer;
    #endregion

    #region Constructors

    public XmlSettingsKey() : this(DefaultFileName)
    {
    }

    public XmlSettingsKey(string fileName) : this(fileName, string.Empty)
    {
    }

    /// <summary>
    /// Loads fileName if it exists. Otherwise the new document stays in memory until a save writes
    /// it. The name is kept as an attribute of the document element.
    /// </summary>
    public XmlSettingsKey(string fileName, string name)
    {
      this._fileName = fileName;
      this._document = new XmlDocument();

      if (File.Exists(_fileName))
        this._document.Load(_fileName);
      else
      {
        this._document.AppendChild(this._document.CreateXmlDeclaration("1.0", "utf-8", "yes"));
        this._document.AppendChild(this._document.CreateElement("settings"));
      }

      _element = _document.DocumentElement;
      this.Name = name;
    }

    /// <summary>
    /// A child key has no file name, so Save defers to rootKey, and OnPropertyChanged queues saves
    /// on it.
    /// </summary>
    public XmlSettingsKey(XmlSettingsKey rootKey, XmlNode rootElement)
    {
      this._parent = rootKey;
      this._document = rootKey._document;
      this._element = rootElement;
    }
    #endregion

    #region Static Properties

    public static string DefaultFileName
    {
      get { return Path.Combine(ApplicationEnvironment.UserSettingsFolder, "Settings.config.xml"); }
    }
    #endregion

    #region Properties

    public override string Name
    {
      get { return _element.AttributeAsString("name"); }
      set
      {
        var attribute = _element.Attributes.GetNamedItem("name");
        if (attribute != null)
          attribute.Value = value;
        else
          _element.AddAttribute("name", value);
      }
    }

    public override int SubKeyCount
    {
      get { return this.getSubKeys().Length; }
    }

    public override int ValueCount
    {
      get { return this.getValues().Length; }
    }
    #endregion

    #region Methods

    /// <summary>
    /// Removes the first matching subkey element together with its values and nested keys. An
    /// unknown name is ignored.
    /// </summary>
    public override void DeleteSubKey(string valueName)
    {
      var node = this.getSubKey(valueName);

      if (node != null)
        node.ParentNode.RemoveChild(node);
    }

    public override void DeleteValue(string valueName)
    {
      var node = this.getValue(valueName);

      if (node != null)
        node.ParentNode.RemoveChild(node);
    }

    #endregion

    #region XML Persistance

    /// <inheritdoc />
    void IXmlPersistance.Read(string fileName, XmlNode reader)
    {
      this.Read(fileName, reader);
    }

    /// <inheritdoc />
    void IXmlPersistance.Write(string fileName, XmlWriter writer)
    {
      this.Write(fileName, writer);
    }
    #endregion
    #region Instance Methods

    /// <summary>
    /// GetValue already turns multi-line text into an array, so the split here gives single-line
    /// text a one-element array. A missing value or empty text gives defaultValue.
    /// </summary>
    public override string[] GetStringArray(string valueName, string[] defaultValue)
    {
      string[] result;
      object value;

      value = this.GetValue(valueName, null);

      if (value != null)
      {
        result = value as string[];
        if (result == null)
        {
          string text;

          text = value.ToString();

          if (!string.IsNullOrEmpty(text))
            result = text.Split(_lineSplitCharArray);
        }
      }
      else
        result = null;

      return result ?? defaultValue;
    }

    /// <summary>
    /// Creates an empty subkey element when none matches, so the result is never null. Creation
    /// raises PropertyChanged so the new element is saved. Each call wraps the node in a new
    /// XmlSettingsKey.
    /// </summary>
    public override SettingsKey GetSubKey(string valueName)
    {
      XmlNode node;

      node = this.getSubKey(valueName);

      if (node == null)
      {
        lock (this._lockObject)
        {
          node = this._document.CreateElement("subkey");
          node.AddAttribute("name", valueName);
          this._element.AppendChild(node);

          this.OnPropertyChanged(new PropertyChangedEventArgs(valueName));
        }
      }

      return new XmlSettingsKey(this, node);
    }

    public override string[] GetSubKeyNames()
    {
      var subKeys = this.getSubKeys();
      var result = new string[subKeys.Length];

      for (int i = 0; i < subKeys.Length; i++)
      {
        result[i] = subKeys[i].AttributeAsString("name");
      }

      return result;
    }

    public override object GetValue(string valueName, object defaultValue)
    {
      object result;
      var node = this.getValue(valueName);

      // A missing value returns defaultValue unchanged. Stored text containing a line break is
      // normalized to Unix breaks and returned as a string array, mirroring how
      // SaveSetting(object) joins arrays.
      result = node?.InnerText ?? defaultValue;

      if (result is string && ((string)result).IndexOf('\n') != -1)
      {
        result = ((string) result)
          .NormalizeLinebreaks(LinebreakStyle.Unix)
          .SplitEx('\n')
          .ToArray();
      }

      return result;
    }

    public override string[] GetValueNames()
    {
      var subKeys = this.getValues();
      var result = new string[subKeys.Length];

      for (int i = 0; i < subKeys.Length; i++)
      {
        result[i] = subKeys[i].AttributeAsString("name");
      }

      return result;
    }

    /// <summary>
    /// Writes at once and stops any pending timer. A key without a file name passes the call to its
    /// parent instead.
    /// </summary>
    public override void Save()
    {
      if (!string.IsNullOrEmpty(_fileName))
        this.forceSave();
      else
      {
        if (_parent != null)
          _parent.Save();
      }
    }

    public override void SaveSetting(string valueName, string value)
    {
      var setting = this.getValue(valueName);

      if (setting != null)
      {
        // Text that differs only in letter case counts as unchanged: it is not rewritten and
        // raises no event.
        if (!setting.InnerText.Equals(value, StringComparison.OrdinalIgnoreCase))
        {
          setting.InnerText = value;
          this.OnPropertyChanged(new PropertyChangedEventArgs(valueName));
        }
      }
      else
      {
        // Created the same way as the object overload, so the lookups find it again.
        setting = this._document.CreateElement("value");
        setting.AddAttribute("name", valueName);
        setting.InnerText = value;
        this._element.AppendChild(setting);
        this.OnPropertyChanged(new PropertyChangedEventArgs(valueName));
      }
    }

    public override void SaveSetting(string valueName, object value)
    {
      var setting = this.getValue(valueName);

      // A null value removes an existing entry and does nothing if none exists. A string array is
      // stored joined with "\n", so GetValue returns it as an array again.
      if (value == null && setting != null)
      {
        this._element.RemoveChild(setting);
        this.OnPropertyChanged(new PropertyChangedEventArgs(valueName));
      }
      else if (value != null)
      {
        var stringValue = value is string[] ? string.Join("\n", (string[]) value) : value.ToString();

        if (setting != null)
        {
          if (!setting.InnerText.Equals(stringValue, StringComparison.OrdinalIgnoreCase))
          {
            setting.InnerText = stringValue;
            this.OnPropertyChanged(new PropertyChangedEventArgs(valueName));
          }
        }
        else
        {
          setting = this._document.CreateElement("value");
          setting.AddAttribute("name", valueName);
          setting.InnerText = stringValue;
          this._element.AppendChild(setting);
          this.OnPropertyChanged(new PropertyChangedEventArgs(valueName));
        }
      }
    }
    #endregion
    #region Protected Overridden Methods

    /// <summary>
    /// If a queued save is still pending, the timer is stopped and Save runs now, so a recent
    /// change is still written before the timer is released.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if (disposing && this._timer != null)
      {
        if (this._timer.Enabled)
        {
          this._timer.Stop();
          this.Save();
        }

        this._timer.Elapsed -= this.timer_Elapsed;
        this._timer.Dispose();
        this._timer = null;
      }

      base.Dispose(disposing);
    }

    /// <inheritdoc />
    protected override void OnPropertyChanged(PropertyChangedEventArgs e)
    {
      // A root key queues a save only when AutoSave is set. A child key calls queueSave on its
      // parent directly, without checking AutoSave.
      base.OnPropertyChanged(e);

      if (this._parent == null)
      {
        if (this.AutoSave)
          this.queueSave();
      }
      else
        this._parent.queueSave();
    }

    /// <inheritdoc />
    protected void Read(string fileName, XmlNode reader)
    {
      // Replaces the whole document with an imported copy of reader. The new document element is
      // renamed to the value of its origname attribute, and this key is repointed at it.
      var name = reader.AttributeAsString("origname");

      this._document.RemoveAll();
      this._document.AppendChild(this._document.ImportNode(reader, true));
      this._document.DocumentElement.Rename(name);
      this._element = this._document.DocumentElement;
    }

    /// <inheritdoc />
    protected void Write(string fileName, XmlWriter writer)
    {
      // WriteContentTo writes the element's child nodes but not its attributes, so the name
      // attribute is written here explicitly.
      writer.WriteStartElement("subkey");
      writer.WriteAttributeString("name", this.Name);
      this._element.WriteContentTo(writer);
      writer.WriteEndElement();
    }
    #endregion

    #region Private Methods

    private XmlNode getNode(string nodeName, string valueName)
    {
      XmlNodeList list;
      XmlNode item;

      item = null;
      // SelectNodes with a bare name selects direct children only, so lookups never reach nested
      // keys. The first child whose name attribute passes Matches with valueName is returned, or
      // null if none does.
      list = this._element.SelectNodes(nodeName);

      if (list != null)
      {
        foreach (XmlNode node in list)
        {
          if (node.Name == nodeName && node.AttributeAsString("name").Matches(valueName))
          {
            item = node;
            break;
          }
        }
      }

      return item;
    }

    private XmlNode[] getSubKeyList(string xpath)
    {
      XmlNodeList nodes;
      XmlNode[] result;

      // Returns the shared empty array rather than null when nothing matches, so callers can read
      // Length directly.
      nodes = this._element.SelectNodes(xpath);
      if (nodes != null && nodes.Count > 0)
      {
        result = new XmlNode[nodes.Count];
        for (int i = 0; i < result.Length; i++)
        {
          result[i] = nodes[i];
        }
      }
      else
        result = Collections.EmptyArray<XmlNode>.Empty;

      return result;
    }

    private XmlNode getSubKey(string valueName)
    {
      return this.getNode("subkey", valueName);
    }

    private XmlNode[] getSubKeys()
    {
      return this.getSubKeyList("subkey");
    }

    private XmlNode getValue(string valueName)
    {
      return this.getNode("value", valueName);
    }

    private XmlNode[] getValues()
    {
      return this.getSubKeyList("value");
    }

    /// <summary>
    /// Stops the timer first, so a queued save does not write the file again right afterwards.
    /// </summary>
    private void forceSave()
    {
      _timer?.Stop();
      _document.Save(_fileName);
    }

    private void timer_Elapsed(object sender, ElapsedEventArgs e)
    {
      this._timer.Stop();
      this.forceSave();
    }

    /// <summary>
    /// The first call creates a one-shot timer that fires once after 100 ms; its Elapsed handler
    /// saves on a timer thread. Later calls reuse the same timer and call Start.
    /// </summary>
    private void queueSave()
    {
      if (this._timer == null)
      {
        this._timer = new Timer
        {
          Interval = 100,
          Enabled = true,
          AutoReset = false
        };
        this._timer.Elapsed += this.timer_Elapsed;
      }

      this._timer.Start();
    }
    #endregion
  }
}
