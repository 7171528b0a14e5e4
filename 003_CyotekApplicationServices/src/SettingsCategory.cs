/*
 * Describes one node of a settings tree: the editor type it opens, display text, help topic and
 * nested child categories. Without an explicit name, the editor type's name is used, and that
 * resolved name is what the collection's lookups compare.
 */
using System;
using System.ComponentModel;
using Cyotek.Collections;

namespace Cyotek.ApplicationServices
{
  public class SettingsCategory
  {
    #region Instance Fields

    private SettingsCategoryCollection _children;

    private Type _editorType;

    private string _helpTopic;

    private string _name;

    private object _tag;

    private string _text;

    #endregion

    #region Public Properties

    /// <summary>
    /// Created empty on first read, and assigning null means the next read creates a new empty
    /// list.
    /// </summary>
    public SettingsCategoryCollection Children
    {
      get
      {
        if (_children == null)
        {
          _children = new SettingsCategoryCollection();
        }

        return _children;
      }
      set { _children = value; }
    }

    public Type EditorType
    {
      get { return _editorType; }
      set { _editorType = value; }
    }

    public bool HasChildren
    {
      // Reads the field rather than Children, so checking never creates an empty list as a side
      // effect.
      get { return _children != null && _children.Count > 0; }
    }

    public string HelpTopic
    {
      get { return _helpTopic; }
      set { _helpTopic = value; }
    }

    public string Name
    {
      get { return _name ?? _editorType.Name; }
      set { _name = value; }
    }

    [DefaultValue(null)]
    [TypeConverter(typeof(StringConverter))]
    [Obsolete]
    public object Tag
    {
      get { return _tag; }
      set { _tag = value; }
    }

    public string Text
    {
      get { return _text; }
      set { _text = value; }
    }

    #endregion
  }
}
