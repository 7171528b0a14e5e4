/*
 * Holds named values under case-insensitive string keys, filled from an object's converted
 * properties or from the parts of a file or folder path under a caller-chosen prefix.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Cyotek.Collections;

namespace Cyotek.ColorPaletteEditor
{
  public class PropertyCollection : Dictionary<string, object>, ICloneable
  {
    public PropertyCollection()
      : base(StringComparer.OrdinalIgnoreCase)
    {
    }

    public void AddFrom(object obj)
    {
      IDictionary<string, object> properties;

      properties = ObjectToDictionaryRegistry.Convert(obj);

      foreach (KeyValuePair<string, object> item in properties)
      {
        // Null values are skipped, and existing keys are overwritten rather than rejected.
        if (item.Value != null)
        {
          this[item.Key] = item.Value;
        }
      }
    }

    public void AddPath(string prefix, string fullPath)
    {
      this.AddPath(prefix, fullPath, false);
    }

    /// <summary>
    /// For prefix "Palette" and C:\a\b.gpl this adds Palette_ParentFolder C:\a,
    /// Palette_FullFileName b.gpl, Palette_FileName b and Palette_Ext .gpl; reusing a prefix
    /// throws, as Add rejects duplicate keys.
    /// </summary>
    public void AddPath(string prefix, string fullPath, bool isFolder)
    {
      string directory;
      string file;
      string fileNoExt;
      string extension;

      if (string.IsNullOrEmpty(fullPath))
      {
        directory = string.Empty;
        file = string.Empty;
        fileNoExt = string.Empty;
        extension = string.Empty;
      }
      else
      {
        if (isFolder)
        {
          // A folder path is its own parent folder entry and gets a null extension.
          directory = fullPath;
        }
        else
        {
          directory = Path.GetDirectoryName(fullPath);
        }

        file = Path.GetFileName(fullPath);
        fileNoExt = Path.GetFileNameWithoutExtension(fullPath);
        extension = isFolder ? null : Path.GetExtension(fullPath);
      }

      this.Add(prefix + "_Path", fullPath ?? string.Empty);
      this.Add(prefix + "_ParentFolder", directory);
      this.Add(prefix + "_FullFileName", file);
      this.Add(prefix + "_FileName", fileNoExt);
      this.Add(prefix + "_Ext", extension);
    }

    public PropertyCollection Clone()
    {
      PropertyCollection clone;

      // Uses the constructor so the copy keeps case-insensitive keys; values are shared, not
      // duplicated.
      clone = new PropertyCollection();

      foreach (KeyValuePair<string, object> item in this)
      {
        clone.Add(item.Key, item.Value);
      }

      return clone;
    }

    public string GetString(string name)
    {
      // Throws if the key is absent or holds a non-string; null values return null.
      return (string)this[name];
    }

    object ICloneable.Clone()
    {
      return this.Clone();
    }
  }
}
