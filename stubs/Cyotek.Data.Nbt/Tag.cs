// Stand-in for the Cyotek.Data.Nbt library, written from its callers.

using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace Cyotek.Data.Nbt
{
  public abstract class Tag
  {
    #region Properties

    public string Name { get; set; }

    public abstract TagType Type { get; }

    #endregion

    #region Methods

    public abstract object GetValue();

    public override string ToString()
    {
      return string.Format("[{0}: {1}] {2}", this.Type, this.Name, this.ToValueString());
    }

    public virtual string ToValueString()
    {
      return Convert.ToString(this.GetValue(), CultureInfo.InvariantCulture);
    }

    internal static Tag Create(TagType type, string name, TagType listType)
    {
      switch (type)
      {
        case TagType.Byte: return new TagByte(name, 0);
        case TagType.Short: return new TagShort(name, 0);
        case TagType.Int: return new TagInt(name, 0);
        case TagType.Long: return new TagLong(name, 0);
        case TagType.Float: return new TagFloat(name, 0);
        case TagType.Double: return new TagDouble(name, 0);
        case TagType.ByteArray: return new TagByteArray(name, new byte[0]);
        case TagType.String: return new TagString(name, string.Empty);
        case TagType.List: return new TagList(name, listType);
        case TagType.Compound: return new TagCompound(name);
        case TagType.IntArray: return new TagIntArray(name, new int[0]);
        default: throw new InvalidDataException("Unknown tag type " + (int)type + ".");
      }
    }

    /// <summary>Makes the tag for a CLR value: bool is a byte of 0 or 1, DateTime a long from ToBinary,
    /// Guid its 16 bytes, an enum its underlying number and a string sequence a list of strings.</summary>
    internal static Tag FromValue(string name, object value)
    {
      switch (value)
      {
        case null: return new TagString(name, null);
        case string s: return new TagString(name, s);
        case bool b: return new TagByte(name, (byte)(b ? 1 : 0));
        case byte b: return new TagByte(name, b);
        case short s: return new TagShort(name, s);
        case int i: return new TagInt(name, i);
        case long l: return new TagLong(name, l);
        case float f: return new TagFloat(name, f);
        case double d: return new TagDouble(name, d);
        case DateTime dt: return new TagLong(name, dt.ToBinary());
        case Guid g: return new TagByteArray(name, g.ToByteArray());
        case byte[] bytes: return new TagByteArray(name, bytes);
        case int[] ints: return new TagIntArray(name, ints);
        case Enum e: return FromValue(name, Convert.ChangeType(e, Enum.GetUnderlyingType(e.GetType()), CultureInfo.InvariantCulture));
        case IEnumerable<string> strings:
          TagList list = new TagList(name, TagType.String);
          list.Value.AddRange(strings);
          return list;
        default: throw new NotSupportedException("Values of type " + value.GetType() + " cannot be stored in a tag.");
      }
    }

    internal virtual void Parse(string text)
    { }

    #endregion
  }

  public abstract class Tag<T> : Tag
  {
    #region Constructors

    internal Tag(string name, T value)
    {
      this.Name = name;
      this.Value = value;
    }

    #endregion

    #region Properties

    public T Value { get; set; }

    #endregion

    #region Methods

    public override object GetValue()
    {
      return this.Value;
    }

    public override string ToValueString()
    {
      // "R" keeps floating point values exact when the text is parsed back
      return this.Value is float || this.Value is double ? ((IFormattable)this.Value).ToString("R", CultureInfo.InvariantCulture) : base.ToValueString();
    }

    internal override void Parse(string text)
    {
      this.Value = (T)Convert.ChangeType(text, typeof(T), CultureInfo.InvariantCulture);
    }

    #endregion
  }

  public sealed class TagByte : Tag<byte>
  {
    internal TagByte(string name, byte value) : base(name, value)
    { }

    public override TagType Type => TagType.Byte;
  }

  public sealed class TagShort : Tag<short>
  {
    internal TagShort(string name, short value) : base(name, value)
    { }

    public override TagType Type => TagType.Short;
  }

  public sealed class TagInt : Tag<int>
  {
    internal TagInt(string name, int value) : base(name, value)
    { }

    public override TagType Type => TagType.Int;
  }

  public sealed class TagLong : Tag<long>
  {
    internal TagLong(string name, long value) : base(name, value)
    { }

    public override TagType Type => TagType.Long;
  }

  public sealed class TagFloat : Tag<float>
  {
    internal TagFloat(string name, float value) : base(name, value)
    { }

    public override TagType Type => TagType.Float;
  }

  public sealed class TagDouble : Tag<double>
  {
    internal TagDouble(string name, double value) : base(name, value)
    { }

    public override TagType Type => TagType.Double;
  }

  public sealed class TagString : Tag<string>
  {
    internal TagString(string name, string value) : base(name, value)
    { }

    public override TagType Type => TagType.String;
  }

  public sealed class TagByteArray : Tag<byte[]>
  {
    internal TagByteArray(string name, byte[] value) : base(name, value)
    { }

    public override TagType Type => TagType.ByteArray;

    public override string ToValueString()
    {
      return Convert.ToBase64String(this.Value ?? new byte[0]);
    }

    internal override void Parse(string text)
    {
      this.Value = Convert.FromBase64String(text);
    }
  }

  public sealed class TagIntArray : Tag<int[]>
  {
    internal TagIntArray(string name, int[] value) : base(name, value)
    { }

    public override TagType Type => TagType.IntArray;

    public override string ToValueString()
    {
      return string.Join(" ", this.Value ?? new int[0]);
    }

    internal override void Parse(string text)
    {
      this.Value = text.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries).Select(s => int.Parse(s, CultureInfo.InvariantCulture)).ToArray();
    }
  }
}
