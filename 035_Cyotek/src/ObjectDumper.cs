/*
 * Writes a text dump of an object graph: scalars and strings as one line, sequences item by item,
 * and other objects as one line of their public fields and properties followed by indented lines
 * for each non-null reference-typed member. Recursion is bounded by the depth passed in, with
 * _level counting the current nesting and giving a two-space indent per level. _position tracks
 * the column since the last line break so tab stops line up at multiples of eight. Instances are
 * private and built per call by the static entry points.
 */
#region Using Directives

using System;
using System.Collections;
using System.IO;
using System.Reflection;

#endregion

namespace Cyotek
{
  /// <summary>
  /// Writes a textual description of an object graph to a <see cref="TextWriter"/>.
  /// </summary>
  internal sealed class ObjectDumper
  {
    #region Fields

    /// <summary>
    /// Deepest nesting level that nested objects and sequences are expanded to; zero shows only the
    /// top object's own members.
    /// </summary>
    private readonly int _depth;
    private int _level;
    /// <summary>
    /// Characters written since the last line break; reset by WriteLine and read by WriteTab.
    /// </summary>
    private int _position;
    private TextWriter _writer;

    #endregion

    #region Constructors

    private ObjectDumper(TextWriter writer, int depth)
    {
      this._writer = writer;
      this._depth = depth;
    }

    #endregion

    #region Public Static Methods

    /// <summary>
    /// Depth zero means child objects are not expanded.
    /// </summary>
    public static void Write(object value)
    {
      WriteWithDepth(value, 0);
    }

    public static void WriteWithDepth(object value, int depth)
    {
      WriteTo(value, depth, Console.Out);
    }

    public static void WriteTo(object value, int depth, TextWriter writer)
    {
      new ObjectDumper(writer, depth).WriteObject(null, value);
    }

    #endregion

    #region Methods

    private static Type GetMemberType(FieldInfo field, PropertyInfo property)
    {
      return field != null ? field.FieldType : property.PropertyType;
    }

    private static object GetMemberValue(FieldInfo field, PropertyInfo property, object instance)
    {
      return field != null ? field.GetValue(instance) : property.GetValue(instance, null);
    }

    private void WriteText(string text)
    {
      // Null text writes nothing and leaves the column unchanged.
      if (text != null)
      {
        this._writer.Write(text);
        this._position += text.Length;
      }
    }

    private void WriteEnumerable(string prefix, IEnumerable items)
    {
      foreach (object item in items)
      {
        // Strings are enumerable but are written as scalars, so they are excluded here.
        if (item is IEnumerable && !(item is string))
        {
          this.WriteIndent();
          this.WriteText(prefix);
          this.WriteText(ResourceLookup.GetString(16957));
          this.WriteLine();

          // A nested sequence is expanded one level deeper only while within depth; otherwise just
          // its header line is written.
          if (this._level < this._depth)
          {
            this._level++;
            this.WriteObject(prefix, item);
            this._level--;
          }
        }
        else
        {
          this.WriteObject(prefix, item);
        }
      }
    }

    private void WriteIndent()
    {
      int spaces;

      spaces = this._level * 2;

      for (int i = 0; i < spaces; i++)
      {
        this._writer.Write(' ');
      }
    }

    private void WriteLine()
    {
      this._writer.WriteLine();
      this._position = 0;
    }

    private void WriteObject(string prefix, object value)
    {
      IEnumerable enumerable;
      MemberInfo[] members;
      bool wroteMember;

      // Nulls, value types including DateTime, and strings are leaves written on a single line.
      if (value == null || value is ValueType || value is string)
      {
        this.WriteIndent();
        this.WriteText(prefix);
        this.WriteValue(value);
        this.WriteLine();
        return;
      }

      enumerable = value as IEnumerable;

      if (enumerable != null)
      {
        this.WriteEnumerable(prefix, enumerable);
        return;
      }

      // GetMembers also returns methods and other member kinds; the loops below keep only fields
      // and properties.
      members = value.GetType().GetMembers(BindingFlags.Instance | BindingFlags.Public);

      this.WriteIndent();
      this.WriteText(prefix);

      wroteMember = false;

      foreach (MemberInfo member in members)
      {
        FieldInfo field;
        PropertyInfo property;

        field = member as FieldInfo;
        property = member as PropertyInfo;

        if (field != null || property != null)
        {
          Type memberType;

          // Every member after the first is preceded by a tab stop, keeping the summary on one
          // line.
          if (wroteMember)
          {
            this.WriteTab();
          }
          else
          {
            wroteMember = true;
          }

          this.WriteText(member.Name);
          this.WriteText(ResourceLookup.GetString(16903));

          memberType = GetMemberType(field, property);

          // Only value-type and string members are read here; sequence and other reference members
          // get a placeholder and are expanded below.
          if (memberType.IsValueType || memberType == typeof(string))
          {
            this.WriteValue(GetMemberValue(field, property, value));
          }
          else if (typeof(IEnumerable).IsAssignableFrom(memberType))
          {
            this.WriteText(ResourceLookup.GetString(17132));
          }
          else
          {
            this.WriteText(ResourceLookup.GetString(17124));
          }
        }
      }

      if (wroteMember)
      {
        this.WriteLine();
      }

      // Second pass over the same members expands each non-null reference-typed member, sequences
      // included, on its own indented lines, prefixed by the member name.
      if (this._level < this._depth)
      {
        foreach (MemberInfo member in members)
        {
          FieldInfo field;
          PropertyInfo property;

          field = member as FieldInfo;
          property = member as PropertyInfo;

          if (field != null || property != null)
          {
            Type memberType;

            memberType = GetMemberType(field, property);

            if (!memberType.IsValueType && memberType != typeof(string))
            {
              object child;

              child = GetMemberValue(field, property, value);

              if (child != null)
              {
                this._level++;
                this.WriteObject(member.Name + ResourceLookup.GetString(17151), child);
                this._level--;
              }
            }
          }
        }
      }
    }

    private void WriteTab()
    {
      this.WriteText(ResourceLookup.GetString(17136));

      // Pads after the first string until _position is a multiple of 8.
      while (this._position % 8 != 0)
      {
        this.WriteText(ResourceLookup.GetString(17142));
      }
    }

    private void WriteValue(object o)
    {
      if (o == null)
      {
        this.WriteText(ResourceLookup.GetString(17092));
      }
      else if (o is DateTime)
      {
        // Dates show only the short date part; the time of day is not written.
        this.WriteText(((DateTime)o).ToShortDateString());
      }
      else if (o is ValueType || o is string)
      {
        this.WriteText(o.ToString());
      }
      else if (o is IEnumerable)
      {
        this.WriteText(ResourceLookup.GetString(16409));
      }
      else
      {
        this.WriteText(ResourceLookup.GetString(16616));
      }
    }

    #endregion
  }
}
