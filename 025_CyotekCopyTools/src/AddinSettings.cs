/*
 * Keeps settings keys in a collection keyed by name and creates missing keys on first access. It
 * re-raises each key's PropertyChanged as its own, by subscribing on insert and unsubscribing on
 * remove or clear. Through IXmlPersistance it replaces its contents from an XML node or writes
 * them inside a settings element.
 */
#nullable enable

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Xml;
using Cyotek.Collections;
using Cyotek.Xml;

namespace Cyotek.CopyTools
{
  public class AddinSettings : ObservableKeyedCollection<string, SettingsKey>, IXmlPersistance
  {
    #region Indexers

    /// <summary>
    /// Reading a name that is not present creates an XmlSettingsKey with that name and adds it, so
    /// this getter can change the collection and raise its change notifications.
    /// </summary>
    [CLSCompliant(false)]
    public SettingsKey this[string name]
    {
      get
      {
        if (!this.TryGetValue(name, out SettingsKey? key))
        {
          key = new XmlSettingsKey(name);

          this.Add(key);
        }

        return key;
      }
    }

    /// <summary>
    /// Keys by the type's full name, with the same create-on-read behaviour.
    /// </summary>
    [CLSCompliant(false)]
    public SettingsKey this[Type type] => this[type.FullName];

    #endregion Indexers

    #region Methods

    private bool TryGetValue(string name, out SettingsKey? key)
    {
      // Checks Contains first so a missing name yields null instead of the base indexer's
      // exception.
      key = this.Contains(name) ? base[name] : null;

      return key != null;
    }

    #endregion

    #region Overridden Methods

    protected override void ClearItems()
    {
      // Detaches from every key before clearing, so removed keys no longer raise this collection's
      // PropertyChanged.
      using (IEnumerator<SettingsKey> enumerator = this.GetEnumerator())
      {
        while (enumerator.MoveNext())
        {
          enumerator.Current!.PropertyChanged -= this.OnChildPropertyChanged;
        }
      }

      base.ClearItems();
    }

    protected override string GetKeyForItem(SettingsKey item)
    {
      return item.Name;
    }

    protected override void InsertItem(int index, SettingsKey item)
    {
      item.PropertyChanged += new PropertyChangedEventHandler(this.OnChildPropertyChanged);

      base.InsertItem(index, item);
    }

    /// <summary>
    /// Always clears first. A null node leaves the collection empty; otherwise each child named
    /// setting or key becomes an XmlSettingsKey that reads itself.
    /// </summary>
    protected virtual void Read(string fileName, XmlNode? reader)
    {
      SettingsKey key;

      this.Clear();

      if (reader != null)
      {
        foreach (XmlNode? node in reader.SelectNodes("setting|key"))
        {
          key = new XmlSettingsKey();

          ((IXmlPersistance)key).Read(fileName, node!);

          this.Add(key);
        }
      }
    }

    protected override void RemoveItem(int index)
    {
      // Unsubscribes before removal, while the item is still reachable by index.
      this[index].PropertyChanged -= new PropertyChangedEventHandler(this.OnChildPropertyChanged);

      base.RemoveItem(index);
    }

    protected virtual void Write(string fileName, XmlWriter writer)
    {
      writer.WriteStartElement("settings");

      using (IEnumerator<SettingsKey> enumerator = this.GetEnumerator())
      {
        while (enumerator.MoveNext())
        {
          ((IXmlPersistance)enumerator.Current!).Write(fileName, writer);
        }
      }

      writer.WriteEndElement();
    }

    #endregion Overridden Methods

    #region Event Handlers

    private void OnChildPropertyChanged(object? sender, PropertyChangedEventArgs args)
    {
      this.OnPropertyChanged(args);
    }

    #endregion Event Handlers

    #region IXmlPersistance Interface

    void IXmlPersistance.Read(string fileName, XmlNode? reader)
    {
      this.Read(fileName, reader);
    }

    void IXmlPersistance.Write(string fileName, XmlWriter writer)
    {
      this.Write(fileName, writer);
    }

    #endregion IXmlPersistance Interface
  }
}
