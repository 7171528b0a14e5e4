// Stand-in for the Cyotek.Data.Nbt library, written from its callers.

using System;
using System.Linq;

namespace Cyotek.Data.Nbt
{
  /// <summary>A named set of child tags. The Get*Value readers give the default value for a missing child.</summary>
  public sealed class TagCompound : Tag
  {
    #region Constructors

    public TagCompound()
      : this(null)
    { }

    public TagCompound(string name)
    {
      this.Name = name;
      this.Value = new TagDictionary();
    }

    #endregion

    #region Properties

    public int Count => this.Value.Count;

    public override TagType Type => TagType.Compound;

    public TagDictionary Value { get; }

    #endregion

    #region Methods

    public bool Contains(string name)
    {
      return this.Value.Contains(name);
    }

    public bool GetBooleanValue(string name, bool defaultValue = false)
    {
      return this.GetConverted(name, defaultValue, Convert.ToBoolean);
    }

    public TagByteArray GetByteArray(string name)
    {
      return this.GetTag(name) as TagByteArray;
    }

    public byte[] GetByteArrayValue(string name)
    {
      return this.GetConverted(name, null, v => v as byte[]);
    }

    public byte GetByteValue(string name)
    {
      return this.GetConverted(name, (byte)0, Convert.ToByte);
    }

    public TagCompound GetCompound(string name)
    {
      return this.GetTag(name) as TagCompound;
    }

    public DateTime GetDateTimeValue(string name)
    {
      return this.GetConverted(name, DateTime.MinValue, v => DateTime.FromBinary(Convert.ToInt64(v)));
    }

    public double GetDoubleValue(string name)
    {
      return this.GetConverted(name, 0D, Convert.ToDouble);
    }

    public float GetFloatValue(string name)
    {
      return this.GetConverted(name, 0F, Convert.ToSingle);
    }

    public Guid GetGuidValue(string name, Guid defaultValue = default)
    {
      return this.GetConverted(name, defaultValue, v => v is byte[] bytes ? new Guid(bytes) : defaultValue);
    }

    public int[] GetIntArrayValue(string name)
    {
      return this.GetConverted(name, null, v => v as int[]);
    }

    public int GetIntValue(string name, int defaultValue = 0)
    {
      return this.GetConverted(name, defaultValue, Convert.ToInt32);
    }

    public TagList GetList(string name)
    {
      return this.GetTag(name) as TagList;
    }

    public long GetLongValue(string name, long defaultValue = 0)
    {
      return this.GetConverted(name, defaultValue, Convert.ToInt64);
    }

    public short GetShortValue(string name)
    {
      return this.GetConverted(name, (short)0, Convert.ToInt16);
    }

    public string[] GetStringArrayValue(string name)
    {
      return this.GetList(name)?.Value.Select(tag => (tag as TagString)?.Value).ToArray();
    }

    public string GetStringValue(string name, string defaultValue = null)
    {
      return this.GetConverted(name, defaultValue, v => v as string);
    }

    public Tag GetTag(string name)
    {
      Tag tag;

      this.Value.TryGetValue(name, out tag);

      return tag;
    }

    public override object GetValue()
    {
      return this.Value;
    }

    public override string ToValueString()
    {
      return "{" + string.Join(", ", this.Value.Select(tag => tag.Name + ": " + tag.ToValueString())) + "}";
    }

    private T GetConverted<T>(string name, T defaultValue, Func<object, T> convert)
    {
      Tag tag;

      return this.Value.TryGetValue(name, out tag) ? convert(tag.GetValue()) : defaultValue;
    }

    #endregion
  }
}
