/*
 * Extension methods that move values between an NBT TagCompound and plain objects. The Add*
 * helpers write a tag only when the value is non-null, non-empty or differs from a default, so a
 * missing tag stands for that default; ReadProperties reverses this by filling missing tags with
 * empty or zero values. WriteProperties and ReadProperties pair up by reflection, naming each tag
 * with the lower-camel-case form of a public property name, so reader and writer must see the same
 * property names. ReplaceWithProperties and AddTypedObject clear the compound before writing, so
 * any earlier tags are lost.
 */
namespace Cyotek
{
  internal static class NbtCompoundExtensions
  {
    /// <summary>
    /// Passes an empty tag array, so AddMetadataWithTags writes no tag list.
    /// </summary>
    public static Cyotek.Data.Nbt.TagCompound AddMetadata(
      this Cyotek.Data.Nbt.TagCompound compound,
      object source,
      int formatVersion)
    {
      return compound.AddMetadataWithTags(source, formatVersion, Cyotek.Collections.EmptyArray<string>.Empty);
    }

    public static Cyotek.Data.Nbt.TagCompound AddMetadataWithTags(
      this Cyotek.Data.Nbt.TagCompound compound,
      object source,
      int formatVersion,
      string[] tags)
    {
      System.Reflection.Assembly entryAssembly = System.Reflection.Assembly.GetEntryAssembly();
      // The metadata goes into a new child compound, which is also what is returned; the caller's
      // compound gains only this one entry.
      Cyotek.Data.Nbt.TagCompound metadata = (Cyotek.Data.Nbt.TagCompound) compound.Value.Add(global::Settings.dn(38968), Cyotek.Data.Nbt.TagType.Compound);
      metadata.Value.Add(global::Settings.dn(39018), SystemTime.UtcNow);
      metadata.Value.Add(global::Settings.dn(39010), formatVersion);
      metadata.Value.Add(global::Settings.dn(39127), AssemblyHelpers.GetBestMatchingTitle(entryAssembly));
      metadata.Value.Add(global::Settings.dn(38927), AssemblyHelpers.GetBestMatchingVersion(entryAssembly).ToString());
      // Records the runtime type of source, not the declared one; a null source throws here, after
      // the earlier entries are already written.
      metadata.Value.Add(global::Settings.dn(38940), source.GetType().FullName);
      // The list is only created when there is at least one tag, so a null or empty array leaves
      // no list entry at all.
      if (tags != null && tags.Length != 0)
      {
        ((Cyotek.Data.Nbt.TagList) metadata.Value.Add(global::Settings.dn(39024), Cyotek.Data.Nbt.TagType.List, Cyotek.Data.Nbt.TagType.String)).Value.AddRange((System.Collections.Generic.IEnumerable<object>) tags);
      }
      return metadata;
    }

    /// <summary>
    /// Returns null when the name is missing. String tags are returned as they are and byte-array
    /// tags are decoded as UTF-8, which matches AddStringTag storing long strings as bytes. Any
    /// other tag type throws InvalidDataException.
    /// </summary>
    public static string ReadString(this Cyotek.Data.Nbt.TagCompound compound, string name)
    {
      string value;
      Cyotek.Data.Nbt.Tag tag;
      if (compound.Value.TryGetValue(name, out tag))
      {
        switch (tag.Type)
        {
          case Cyotek.Data.Nbt.TagType.String:
            value = ((Cyotek.Data.Nbt.TagString) tag).Value;
            break;
          case Cyotek.Data.Nbt.TagType.ByteArray:
            value = System.Text.Encoding.UTF8.GetString(((Cyotek.Data.Nbt.TagByteArray) tag).Value);
            break;
          default:
            throw new System.IO.InvalidDataException(string.Format(global::Settings.dn(39258), (object) tag.Name, (object) tag.Type));
        }
      }
      else
      {
        value = null;
      }
      return value;
    }

    /// <summary>
    /// Visits every public property of the target's runtime type and sets it either from the tag
    /// with its lower-camel-case name or from a default when no such tag exists.
    /// </summary>
    public static void ReadProperties(this Cyotek.Data.Nbt.TagCompound compound, object target)
    {
      System.Reflection.PropertyInfo[] properties = target.GetType().GetProperties();
      for (int index = 0; index < properties.Length; index++)
      {
        System.Reflection.PropertyInfo property = properties[index];
        string key = StringExtensions.ToLowerCamelCase(property.Name);
        object value;

        if (compound.Contains(key))
        {
          switch (compound.GetTag(key).Type)
          {
            case Cyotek.Data.Nbt.TagType.String:
              value = compound.GetStringValue(key);
              break;
            case Cyotek.Data.Nbt.TagType.Int:
              value = compound.GetIntValue(key);
              break;
            case Cyotek.Data.Nbt.TagType.Byte:
              value = compound.GetByteValue(key);
              // A byte tag becomes a bool only for a bool property, matching
              // AddBooleanIfNotDefault's 1 or 0; any nonzero byte reads as true. For other
              // property types the byte is assigned as it is.
              if (property.PropertyType == typeof (bool))
              {
                value = (byte) value != 0;
              }
              break;
            case Cyotek.Data.Nbt.TagType.ByteArray:
              value = compound.GetByteArrayValue(key);
              break;
            case Cyotek.Data.Nbt.TagType.Double:
              value = compound.GetDoubleValue(key);
              break;
            case Cyotek.Data.Nbt.TagType.Float:
              value = compound.GetFloatValue(key);
              break;
            case Cyotek.Data.Nbt.TagType.IntArray:
              value = compound.GetIntArrayValue(key);
              break;
            case Cyotek.Data.Nbt.TagType.Long:
              value = compound.GetLongValue(key);
              break;
            case Cyotek.Data.Nbt.TagType.Short:
              value = compound.GetShortValue(key);
              break;
            case Cyotek.Data.Nbt.TagType.List:
              // Only lists of strings can be read back; a list of any other element type throws
              // NotSupportedException.
              if (compound.GetList(key).ListType == Cyotek.Data.Nbt.TagType.String)
              {
                value = compound.GetStringArrayValue(key);
                break;
              }
              throw new System.NotSupportedException(string.Format(global::Settings.dn(39670), (object) compound.GetList(key).ListType, (object) key));
            default:
              throw new System.NotSupportedException(string.Format(global::Settings.dn(39465), (object) compound.GetTag(key).Type, (object) key));
          }
        }
        else
        {
          // A missing tag gives an empty string (not null), false, zero or an empty string array.
          // Any other property type throws, so a property typed, for example, double or DateTime
          // must always have its tag present.
          switch (System.Type.GetTypeCode(property.PropertyType))
          {
            case System.TypeCode.String:
              value = string.Empty;
              break;
            case System.TypeCode.Boolean:
              value = false;
              break;
            case System.TypeCode.Int16:
              value = (short) 0;
              break;
            case System.TypeCode.Int32:
              value = 0;
              break;
            case System.TypeCode.Int64:
              value = 0L;
              break;
            case System.TypeCode.Object when property.PropertyType == typeof (string[]):
              value = Cyotek.Collections.EmptyArray<string>.Empty;
              break;
            default:
              throw new System.NotSupportedException(property.PropertyType.Name + global::Settings.dn(39514) + System.Type.GetTypeCode(property.PropertyType).ToString());
          }
        }

        // Every public property is assigned, so a property with no setter makes SetValue throw.
        property.SetValue(target, value, (object[]) null);
      }
    }

    /// <summary>
    /// Clearing first means the compound ends up holding only the source's properties.
    /// </summary>
    public static void ReplaceWithProperties(
      this Cyotek.Data.Nbt.TagCompound compound,
      object source)
    {
      compound.Value.Clear();
      NbtCompoundExtensions.WriteProperties(compound, source);
    }

    /// <summary>
    /// Null and empty strings add nothing. Length is counted in characters: 100 characters is
    /// stored as a string tag, while 20000 characters is at least 16383 and goes in as a UTF-8 byte
    /// array, which ReadString decodes back.
    /// </summary>
    public static void AddStringTag(this Cyotek.Data.Nbt.TagCompound compound, string name, string value)
    {
      if (value != null)
      {
        int length = value.Length;
        if (length > 0)
        {
          if (length < 16383)
            compound.Value.Add(name, value);
          else
            compound.Value.Add(name, System.Text.Encoding.UTF8.GetBytes(value));
        }
      }
    }

    /// <summary>
    /// Unlike AddStringTag, the value is always stored as a string tag, whatever its length.
    /// </summary>
    public static void AddNonEmptyString(this Cyotek.Data.Nbt.TagCompound compound, string name, string value)
    {
      if (!string.IsNullOrEmpty(value))
        compound.Value.Add(name, value);
    }

    public static void AddBoolean(this Cyotek.Data.Nbt.TagCompound compound, string name, bool value)
    {
      compound.AddBooleanIfNotDefault(name, value, false);
    }

    /// <summary>
    /// Booleans are stored as byte 1 or 0, and only when they differ from the default. AddBoolean
    /// passes false, so only true is ever written.
    /// </summary>
    public static void AddBooleanIfNotDefault(
      this Cyotek.Data.Nbt.TagCompound compound,
      string name,
      bool value,
      bool defaultValue)
    {
      if (value != defaultValue)
        compound.Value.Add(name, (byte) (value ? 1 : 0));
    }

    /// <summary>
    /// Guid.Empty is treated as absent and is not written.
    /// </summary>
    public static void AddGuidIfNotEmpty(this Cyotek.Data.Nbt.TagCompound compound, string name, System.Guid value)
    {
      if (value != System.Guid.Empty)
        compound.Value.Add(name, value);
    }

    public static void AddStringList(
      this Cyotek.Data.Nbt.TagCompound compound,
      string name,
      System.Collections.Generic.IEnumerable<string> values)
    {
      // An array is used directly and any other sequence is copied. A null sequence becomes empty,
      // and an empty one writes no list.
      string[] items = values as string[] ?? (values != null ? ArrayExtensions.ToArray<string>(values) : null) ?? Cyotek.Collections.EmptyArray<string>.Empty;
      if (items.Length != 0)
      {
        // The list's element type is fixed to String, which is the only list type ReadProperties
        // accepts.
        Cyotek.Data.Nbt.TagList list = (Cyotek.Data.Nbt.TagList) compound.Value.Add(name, Cyotek.Data.Nbt.TagType.List, Cyotek.Data.Nbt.TagType.String);
        for (int index = 0; index < items.Length; index++)
        {
          string item = items[index];
          list.Value.Add(item);
        }
      }
    }

    public static void AddIntList(
      this Cyotek.Data.Nbt.TagCompound compound,
      string name,
      System.Collections.Generic.IEnumerable<int> values)
    {
      // Same handling as AddStringList. An int list read back by ReadProperties throws, because
      // only string lists are supported there.
      int[] items = values as int[] ?? (values != null ? ArrayExtensions.ToArray<int>(values) : null) ?? Cyotek.Collections.EmptyArray<int>.Empty;
      if (items.Length != 0)
      {
        Cyotek.Data.Nbt.TagList list = (Cyotek.Data.Nbt.TagList) compound.Value.Add(name, Cyotek.Data.Nbt.TagType.List, Cyotek.Data.Nbt.TagType.Int);
        for (int index = 0; index < items.Length; index++)
        {
          int item = items[index];
          list.Value.Add(item);
        }
      }
    }

    public static void AddShort(this Cyotek.Data.Nbt.TagCompound compound, string name, short value)
    {
      // A zero short is skipped; the same pattern is used by AddInt, AddByte and AddLong.
      compound.AddShortIfNotDefault(name, value, (short) 0);
    }

    public static void AddShortIfNotDefault(
      this Cyotek.Data.Nbt.TagCompound compound,
      string name,
      short value,
      short defaultValue)
    {
      if (value != defaultValue)
        compound.Value.Add(name, value);
    }

    public static void AddByteArrayIfNotNull(
      this Cyotek.Data.Nbt.TagCompound compound,
      string name,
      byte[] value)
    {
      // Only null is skipped here; an empty array is still written as a tag.
      if (value != null)
        compound.Value.Add(name, value);
    }

    public static void AddIntArrayIfNotNull(
      this Cyotek.Data.Nbt.TagCompound compound,
      string name,
      int[] value)
    {
      // As with byte arrays, an empty int array is written and only null is skipped.
      if (value != null)
        compound.Value.Add(name, value);
    }

    public static void AddInt(this Cyotek.Data.Nbt.TagCompound compound, string name, int value)
    {
      compound.AddIntIfNotDefault(name, value, 0);
    }

    public static void AddByte(this Cyotek.Data.Nbt.TagCompound compound, string name, byte value)
    {
      compound.AddByteIfNotDefault(name, value, (byte) 0);
    }

    public static void AddByteIfNotDefault(
      this Cyotek.Data.Nbt.TagCompound compound,
      string name,
      byte value,
      byte defaultValue)
    {
      if (value != defaultValue)
        compound.Value.Add(name, value);
    }

    public static void AddIntIfNotDefault(
      this Cyotek.Data.Nbt.TagCompound compound,
      string name,
      int value,
      int defaultValue)
    {
      if (value != defaultValue)
        compound.Value.Add(name, value);
    }

    public static void AddLong(this Cyotek.Data.Nbt.TagCompound compound, string name, long value)
    {
      compound.AddLongIfNotDefault(name, value, 0L);
    }

    public static void AddLongIfNotDefault(
      this Cyotek.Data.Nbt.TagCompound compound,
      string name,
      long value,
      long defaultValue)
    {
      if (value != defaultValue)
        compound.Value.Add(name, value);
    }

    public static void AddFloat(this Cyotek.Data.Nbt.TagCompound compound, string name, float value)
    {
      compound.AddFloatIfNotDefault(name, value, 0.0f);
    }

    public static void AddFloatIfNotDefault(
      this Cyotek.Data.Nbt.TagCompound compound,
      string name,
      float value,
      float defaultValue)
    {
      // float.Epsilon is the smallest positive float, so practically any difference from the
      // default is written, and only exact or near-exact matches are skipped. A NaN value makes
      // the comparison false, so NaN is never written.
      if (System.Math.Abs(value - defaultValue) > float.Epsilon)
        compound.Value.Add(name, value);
    }

    public static void AddDouble(this Cyotek.Data.Nbt.TagCompound compound, string name, double value)
    {
      compound.AddDoubleIfNotDefault(name, value, 0.0);
    }

    public static void AddDoubleIfNotDefault(
      this Cyotek.Data.Nbt.TagCompound compound,
      string name,
      double value,
      double defaultValue)
    {
      // Same rule as the float version, using double.Epsilon; a NaN double is likewise not
      // written.
      if (System.Math.Abs(value - defaultValue) > double.Epsilon)
        compound.Value.Add(name, value);
    }

    public static void AddDateTimeIfHasValue(
      this Cyotek.Data.Nbt.TagCompound compound,
      string name,
      System.DateTime? value)
    {
      // A null date writes nothing, so a missing tag stands for no value.
      if (value.HasValue)
        compound.Value.Add(name, value.Value);
    }

    /// <summary>
    /// The compound is always cleared, even when source is null, which leaves it empty. Otherwise
    /// the assembly-qualified type name is written before the properties.
    /// </summary>
    public static void AddTypedObject<T0>(this Cyotek.Data.Nbt.TagCompound compound, T0 source) where T0 : class
    {
      Cyotek.Data.Nbt.TagDictionary values = compound.Value;
      values.Clear();
      if ((object) source != null)
      {
        System.Type type = ((object) source).GetType();
        compound.Value.Add(global::Settings.dn(39894), type.AssemblyQualifiedName);
        NbtCompoundExtensions.WriteProperties(compound, (object) source);
      }
    }

    public static System.Collections.Generic.Dictionary<string, object> ToDictionary(this Cyotek.Data.Nbt.TagCompound compound)
    {
      // Keys compare case-insensitively, so two tags whose names differ only in case make Add
      // throw ArgumentException.
      System.Collections.Generic.Dictionary<string, object> result = new System.Collections.Generic.Dictionary<string, object>((System.Collections.Generic.IEqualityComparer<string>) System.StringComparer.OrdinalIgnoreCase);
      using (System.Collections.Generic.IEnumerator<Cyotek.Data.Nbt.Tag> enumerator = compound.Value.GetEnumerator())
      {
        while (enumerator.MoveNext())
        {
          Cyotek.Data.Nbt.Tag current = enumerator.Current;
          // Each tag's name becomes a key and its GetValue result becomes the value; nested
          // compounds are not expanded.
          result.Add(current.Name, current.GetValue());
        }
      }
      return result;
    }

    /// <summary>
    /// Writes every public property of source's runtime type, regardless of default values, under
    /// the lower-camel-case property name.
    /// </summary>
    private static void WriteProperties(Cyotek.Data.Nbt.TagCompound compound, object source)
    {
      System.Reflection.PropertyInfo[] properties = source.GetType().GetProperties();
      for (int index = 0; index < properties.Length; index++)
      {
        System.Reflection.PropertyInfo property = properties[index];
        // A null property value is stored as an empty string, so a string property that was null
        // reads back as empty rather than null.
        compound.Value.Add(StringExtensions.ToLowerCamelCase(property.Name), property.GetValue(source, (object[]) null) ?? (object) string.Empty);
      }
    }
  }
}
