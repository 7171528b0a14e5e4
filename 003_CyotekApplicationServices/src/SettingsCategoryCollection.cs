/*
 * Holds one level of settings categories and builds each category from an editor type, text and
 * help topic, with an optional explicit name. Lookups compare each category's resolved Name
 * case-insensitively. The string indexer throws when nothing matches, while Find returns null. The
 * two-argument Find can also search nested Children depth-first.
 */
using System;
using System.Collections.Generic;
using Cyotek.Collections;

namespace Cyotek.ApplicationServices
{
  public class SettingsCategoryCollection : Collection<SettingsCategory>
  {
    #region Public Properties

    /// <summary>
    /// Unlike Find, a missing name raises KeyNotFoundException instead of returning null.
    /// </summary>
    public SettingsCategory this[string name]
    {
      get
      {
        SettingsCategory category;

        category = this.Find(name);

        if (category == null)
        {
          throw new KeyNotFoundException($"Cannot find category named '{name}'.");
        }

        return category;
      }
    }

    #endregion

    #region Public Methods

    /// <summary>
    /// Overloads without a name pass null, so the new category's Name falls back to the editor
    /// type's name. For example, adding with a type named Foo makes Find("foo") match it.
    /// </summary>
    public SettingsCategory Add<T>(string text, string helpTopic)
      where T : class
    {
      return this.Add(typeof(T), null, text, helpTopic);
    }

    public SettingsCategory Add<T>(string name, string text, string helpTopic)
      where T : class
    {
      return this.Add(typeof(T), name, text, helpTopic);
    }

    public SettingsCategory Add(Type editorType, string text, string helpTopic)
    {
      return this.Add(editorType, null, text, helpTopic);
    }

    /// <summary>
    /// Names are not checked for duplicates, so a second category with the same name is still added
    /// and Find keeps returning the earlier one.
    /// </summary>
    public SettingsCategory Add(Type editorType, string name, string text, string helpTopic)
    {
      SettingsCategory category;

      category = new SettingsCategory
      {
        EditorType = editorType,
        Text = text,
        HelpTopic = helpTopic,
        Name = name
      };

      this.Add(category);

      return category;
    }

    /// <summary>
    /// Scans this level only and stops at the first ordinal case-insensitive match, so "General"
    /// and "GENERAL" are equal. Returns null when nothing matches.
    /// </summary>
    public SettingsCategory Find(string name)
    {
      IList<SettingsCategory> items;
      SettingsCategory found;
      SettingsCategory result;

      items = this.Items;
      result = null;

      for (int i = 0; i < items.Count; i++)
      {
        found = items[i];

        if (string.Equals(found.Name, name, System.StringComparison.OrdinalIgnoreCase))
        {
          result = found;
          break;
        }
      }

      return result;
    }

    /// <summary>
    /// Checks this whole level before descending, then searches each child's subtree in order and
    /// stops at the first hit. A top-level match therefore wins over a nested one with the same
    /// name.
    /// </summary>
    public SettingsCategory Find(string name, bool includeChildren)
    {
      IList<SettingsCategory> items;
      SettingsCategory result;

      result = this.Find(name);

      if (result == null && includeChildren)
      {
        items = this.Items;

        for (int i = 0; i < items.Count && result == null; i++)
        {
          SettingsCategory child;

          child = items[i];

          if (child.HasChildren)
          {
            result = child.Children.Find(name, true);
          }
        }
      }

      return result;
    }

    public SettingsCategory Insert<T>(int index, string text, string helpTopic)
      where T : class
    {
      return this.Insert(index, typeof(T), null, text, helpTopic);
    }

    public SettingsCategory Insert<T>(int index, string name, string text, string helpTopic)
      where T : class
    {
      return this.Insert(index, typeof(T), name, text, helpTopic);
    }

    public SettingsCategory Insert(int index, Type editorType, string text, string helpTopic)
    {
      return this.Insert(index, editorType, null, text, helpTopic);
    }

    public SettingsCategory Insert(int index, Type editorType, string name, string text, string helpTopic)
    {
      SettingsCategory category;

      category = new SettingsCategory
      {
        Name = name,
        EditorType = editorType,
        Text = text,
        HelpTopic = helpTopic
      };

      this.Insert(index, category);

      return category;
    }

    #endregion
  }
}
