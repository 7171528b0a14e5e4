/*
 * Extension methods that copy values between NBT compound tags and .NET objects. Most writers add
 * a named child only when the value differs from a default such as zero, false, null or empty, and
 * ReadProperties fills missing keys with defaults, so an omitted key reads back as that default.
 * ReadProperties and WriteProperties both name each key by applying ToLowerCamelCase to a public
 * property's name. SetProperties and SerializeObject clear the compound before writing, and
 * AddMetadata appends a nested compound describing the entry assembly and the source's type. Long
 * strings are stored as UTF-8 byte arrays, and ReadString accepts either form.
 */
namespace Cyotek;

static class TagCompoundExtensions
{
	#region Public Methods

	public static Cyotek.Data.Nbt.TagCompound AddMetadata(this Cyotek.Data.Nbt.TagCompound tag, object source, int version)
	{
		// Passing an empty array means the optional string list is never added.
		return AddMetadata(tag, source, version, Cyotek.Collections.EmptyArray<string>.Empty);
	}

	public static Cyotek.Data.Nbt.TagCompound AddMetadata(this Cyotek.Data.Nbt.TagCompound tag, object source, int version, string[] values)
	{
		Cyotek.Data.Nbt.TagCompound metadata = default;
		System.Reflection.Assembly assembly = System.Reflection.Assembly.GetEntryAssembly();

		// The metadata compound is created as a child of tag, so later entries are added to that
		// child rather than to tag itself.
		metadata = (Cyotek.Data.Nbt.TagCompound) tag.Value.Add(ResourceStrings.LookupString(8251), Cyotek.Data.Nbt.TagType.Compound);
		metadata.Value.Add(ResourceStrings.LookupString(12164), SystemTime.UtcNow);
		metadata.Value.Add(ResourceStrings.LookupString(8277), version);
		metadata.Value.Add(ResourceStrings.LookupString(12176), AssemblyHelpers.GetBestMatchingTitle(assembly));
		metadata.Value.Add(ResourceStrings.LookupString(8200), AssemblyHelpers.GetBestMatchingVersion(assembly).ToString());
		metadata.Value.Add(ResourceStrings.LookupString(8198), source.GetType().FullName);

		// Both null and empty arrays skip the list, so it appears only when there is at least one
		// value.
		if (values != null && values.Length != 0)
		{
			((Cyotek.Data.Nbt.TagList) metadata.Value.Add(ResourceStrings.LookupString(12213), Cyotek.Data.Nbt.TagType.List, Cyotek.Data.Nbt.TagType.String)).Value.AddRange(values);
		}

		// Returns the new child compound, not the tag passed in, so callers can add further
		// metadata entries.
		return metadata;
	}

	public static string ReadString(this Cyotek.Data.Nbt.TagCompound tag, string name)
	{
		string @string = default;
		Cyotek.Data.Nbt.Tag child;

		// A missing key yields null instead of throwing.
		if (tag.Value.TryGetValue(name, out child))
		{
			switch (child.Type)
			{
				case Cyotek.Data.Nbt.TagType.String:
				{
					@string = ((Cyotek.Data.Nbt.TagString) child).Value;
					break;
				}

				case Cyotek.Data.Nbt.TagType.ByteArray:
				{
					// Undoes the byte-array path AddString takes for long strings.
					@string = System.Text.Encoding.UTF8.GetString(((Cyotek.Data.Nbt.TagByteArray) child).Value);
					break;
				}

				default:
				{
					// Any tag type other than string or byte array is treated as corrupt data.
					throw new System.IO.InvalidDataException(string.Format(ResourceStrings.LookupString(12220), child.Name, (System.Object) child.Type));
				}
			}
		}
		else
		{
			@string = null;
		}

		return @string;
	}

	public static void ReadProperties(this Cyotek.Data.Nbt.TagCompound tag, object target)
	{
		int index = default;
		System.Reflection.PropertyInfo property = default;
		string name = default;
		// The loop covers every public property of the runtime type. Each one reaches SetValue, so
		// a property without a setter makes the reflection call throw.
		System.Reflection.PropertyInfo[] properties = target.GetType().GetProperties();

		for (index = 0; index < properties.Length; index++)
		{
			System.Object obj;

			property = properties[index];

			// Keys come from the same ToLowerCamelCase conversion WriteProperties uses, so names
			// written by it are found here.
			if (tag.Contains(name = property.Name.ToLowerCamelCase()))
			{
				switch (tag.GetTag(name).Type)
				{
					case Cyotek.Data.Nbt.TagType.String:
					{
						obj = tag.GetStringValue(name);
						break;
					}

					case Cyotek.Data.Nbt.TagType.Int:
					{
						obj = tag.GetIntValue(name);
						break;
					}

					case Cyotek.Data.Nbt.TagType.Byte:
					{
						obj = tag.GetByteValue(name);

						// AddBooleanIfChanged stores booleans as bytes, so a bool property gets
						// true for any nonzero byte; a stored 1 becomes true.
						if (property.PropertyType == typeof(bool))
						{
							obj = (System.Byte) obj != 0;
						}
						break;
					}

					case Cyotek.Data.Nbt.TagType.ByteArray:
					{
						obj = tag.GetByteArrayValue(name);
						break;
					}

					case Cyotek.Data.Nbt.TagType.Double:
					{
						obj = tag.GetDoubleValue(name);
						break;
					}

					case Cyotek.Data.Nbt.TagType.Float:
					{
						obj = tag.GetFloatValue(name);
						break;
					}

					case Cyotek.Data.Nbt.TagType.IntArray:
					{
						obj = tag.GetIntArrayValue(name);
						break;
					}

					case Cyotek.Data.Nbt.TagType.Long:
					{
						obj = tag.GetLongValue(name);
						break;
					}

					case Cyotek.Data.Nbt.TagType.Short:
					{
						obj = tag.GetShortValue(name);
						break;
					}

					case Cyotek.Data.Nbt.TagType.List:
					{
						// Only lists of strings are supported; a list of any other element type
						// throws.
						if (tag.GetList(name).ListType == Cyotek.Data.Nbt.TagType.String)
						{
							obj = tag.GetStringArrayValue(name);
						}
						else
						{
							throw new System.NotSupportedException(string.Format(ResourceStrings.LookupString(12086), tag.GetList(name).ListType, name));
						}
						break;
					}

					default:
					{
						throw new System.NotSupportedException(string.Format(ResourceStrings.LookupString(12152), tag.GetTag(name).Type, name));
					}
				}
			}
			else
			{
				// A missing key means the writer skipped a default value, so a default is chosen
				// from the property's type code. Strings get the empty string rather than null,
				// and string arrays get an empty array. Byte, Single, Double, DateTime and other
				// object types have no default here and throw, even though they can be read when
				// present.
				switch (System.Type.GetTypeCode(property.PropertyType))
				{
					case System.TypeCode.String:
					{
						obj = string.Empty;
						break;
					}

					case System.TypeCode.Boolean:
					{
						obj = false;
						break;
					}

					case System.TypeCode.Int16:
					{
						obj = (System.Int16) 0;
						break;
					}

					case System.TypeCode.Int32:
					{
						obj = 0;
						break;
					}

					case System.TypeCode.Int64:
					{
						obj = 0L;
						break;
					}

					case System.TypeCode.Object:
					{
						if (property.PropertyType == typeof(System.String[]))
						{
							obj = Cyotek.Collections.EmptyArray<string>.Empty;
						}
						else
						{
							throw new System.NotSupportedException(property.PropertyType.Name + ResourceStrings.LookupString(11914) + System.Type.GetTypeCode(property.PropertyType).ToString());
						}
						break;
					}

					default:
					{
						throw new System.NotSupportedException(property.PropertyType.Name + ResourceStrings.LookupString(11914) + System.Type.GetTypeCode(property.PropertyType));
					}
				}
			}

			property.SetValue(target, obj, null);
		}
	}

	public static void SetProperties(this Cyotek.Data.Nbt.TagCompound tag, object source)
	{
		// Removing the existing children first leaves only the source's properties in the
		// compound.
		tag.Value.Clear();
		WriteProperties(tag, source);
	}

	public static void AddString(this Cyotek.Data.Nbt.TagCompound tag, string name, string value)
	{
		// Null and empty strings add nothing, so ReadString later returns null for them.
		if (value != null)
		{
			int length = value.Length;

			if (length > 0)
			{
				// Strings of 16383 characters or more are stored as UTF-8 bytes instead; a
				// 20000-character string becomes a byte array tag, which ReadString decodes.
				if (length < 16383)
				{
					tag.Value.Add(name, value);
				}
				else
				{
					tag.Value.Add(name, System.Text.Encoding.UTF8.GetBytes(value));
				}
			}
		}
	}

	public static void AddStringIfNotEmpty(this Cyotek.Data.Nbt.TagCompound tag, string name, string value)
	{
		// Unlike AddString there is no length switch, so any non-empty string is stored as a
		// string tag.
		if (!string.IsNullOrEmpty(value))
		{
			tag.Value.Add(name, value);
		}
	}

	public static void AddBoolean(this Cyotek.Data.Nbt.TagCompound tag, string name, bool value)
	{
		tag.AddBooleanIfChanged(name, value, false);
	}

	public static void AddBooleanIfChanged(this Cyotek.Data.Nbt.TagCompound tag, string name, bool value, bool defaultValue)
	{
		if (value != defaultValue)
		{
			// True is written as byte 1 and false as 0, which ReadProperties turns back into a
			// bool.
			tag.Value.Add(name, value ? (System.Byte) 1 : (System.Byte) 0);
		}
	}

	public static void AddGuidIfNotEmpty(this Cyotek.Data.Nbt.TagCompound tag, string name, System.Guid value)
	{
		// Guid.Empty is treated as no value and omitted.
		if (value != System.Guid.Empty)
		{
			tag.Value.Add(name, value);
		}
	}

	public static void AddStringList(this Cyotek.Data.Nbt.TagCompound tag, string name, System.Collections.Generic.IEnumerable<string> values)
	{
		int counter;
		// An existing string array is used as is, any other sequence is copied, and null becomes
		// an empty array, which adds no list.
		string[] array = (values as string[]) ?? (values != null ? ArrayExtensions.ToArray(values) : null) ?? Cyotek.Collections.EmptyArray<string>.Empty;

		if (array.Length != 0)
		{
			Cyotek.Data.Nbt.TagList list = (Cyotek.Data.Nbt.TagList) tag.Value.Add(name, Cyotek.Data.Nbt.TagType.List, Cyotek.Data.Nbt.TagType.String);

			for (counter = 0; counter < array.Length; counter++)
			{
				System.String value = array[counter];
				list.Value.Add(value);
			}
		}
	}

	public static void AddIntList(this Cyotek.Data.Nbt.TagCompound tag, string name, System.Collections.Generic.IEnumerable<int> values)
	{
		int counter;
		// Same conversion as AddStringList, so null or empty input adds no list tag.
		int[] array = (values as int[]) ?? (values != null ? ArrayExtensions.ToArray(values) : null) ?? Cyotek.Collections.EmptyArray<int>.Empty;

		if (array.Length != 0)
		{
			Cyotek.Data.Nbt.TagList list = (Cyotek.Data.Nbt.TagList) tag.Value.Add(name, Cyotek.Data.Nbt.TagType.List, Cyotek.Data.Nbt.TagType.Int);

			for (counter = 0; counter < array.Length; counter++)
			{
				System.Int32 value = array[counter];
				list.Value.Add(value);
			}
		}
	}

	public static void AddShort(this Cyotek.Data.Nbt.TagCompound tag, string name, short value)
	{
		// Zero is the default, so AddShort never writes a zero.
		tag.AddShortIfChanged(name, value, 0);
	}

	public static void AddShortIfChanged(this Cyotek.Data.Nbt.TagCompound tag, string name, short value, short defaultValue)
	{
		if (value != defaultValue)
		{
			tag.Value.Add(name, value);
		}
	}

	public static void AddByteArrayIfNotNull(this Cyotek.Data.Nbt.TagCompound tag, string name, byte[] value)
	{
		if (value != null)
		{
			tag.Value.Add(name, value);
		}
	}

	public static void AddIntArrayIfNotNull(this Cyotek.Data.Nbt.TagCompound tag, string name, int[] value)
	{
		if (value != null)
		{
			tag.Value.Add(name, value);
		}
	}

	public static void AddInt(this Cyotek.Data.Nbt.TagCompound tag, string name, int value)
	{
		tag.AddIntIfChanged(name, value, 0);
	}

	public static void AddByte(this Cyotek.Data.Nbt.TagCompound tag, string name, byte value)
	{
		tag.AddByteIfChanged(name, value, 0);
	}

	public static void AddByteIfChanged(this Cyotek.Data.Nbt.TagCompound tag, string name, byte value, byte defaultValue)
	{
		if (value != defaultValue)
		{
			tag.Value.Add(name, value);
		}
	}

	public static void AddIntIfChanged(this Cyotek.Data.Nbt.TagCompound tag, string name, int value, int defaultValue)
	{
		if (value != defaultValue)
		{
			tag.Value.Add(name, value);
		}
	}

	public static void AddLong(this Cyotek.Data.Nbt.TagCompound tag, string name, long value)
	{
		tag.AddLongIfChanged(name, value, 0L);
	}

	public static void AddLongIfChanged(this Cyotek.Data.Nbt.TagCompound tag, string name, long value, long defaultValue)
	{
		if (value != defaultValue)
		{
			tag.Value.Add(name, value);
		}
	}

	public static void AddFloat(this Cyotek.Data.Nbt.TagCompound tag, string name, float value)
	{
		tag.AddFloatIfChanged(name, value, 0.0f);
	}

	public static void AddFloatIfChanged(this Cyotek.Data.Nbt.TagCompound tag, string name, float value, float defaultValue)
	{
		// Single.Epsilon is the smallest positive float, so any nonzero difference counts as a
		// change. NaN makes the comparison false, so a NaN value is never written, and infinity
		// against an equal infinity gives NaN and is skipped too.
		if (System.Math.Abs(value - defaultValue) > System.Single.Epsilon)
		{
			tag.Value.Add(name, value);
		}
	}

	public static void AddDouble(this Cyotek.Data.Nbt.TagCompound tag, string name, double value)
	{
		tag.AddDoubleIfChanged(name, value, 0.0);
	}

	public static void AddDoubleIfChanged(this Cyotek.Data.Nbt.TagCompound tag, string name, double value, double defaultValue)
	{
		// Same rule as AddFloatIfChanged using Double.Epsilon; NaN values are never written.
		if (System.Math.Abs(value - defaultValue) > System.Double.Epsilon)
		{
			tag.Value.Add(name, value);
		}
	}

	public static void AddDateTimeIfHasValue(this Cyotek.Data.Nbt.TagCompound tag, string name, System.Nullable<System.DateTime> value)
	{
		if (value != null)
		{
			// A null DateTime is omitted, and any value is written unwrapped.
			tag.Value.Add(name, (System.DateTime) value);
		}
	}

	public static void SerializeObject<T0>(this Cyotek.Data.Nbt.TagCompound tag, T0 source) where T0 : class
	{
		System.Type type = default;
		Cyotek.Data.Nbt.TagDictionary children = tag.Value;

		// The compound is cleared even when source is null, leaving it empty.
		children.Clear();

		if (source != null)
		{
			type = source.GetType();
			// The runtime type's assembly-qualified name is stored first under
			// StringConstants.TypePropertyName, alongside the property values.
			tag.Value.Add(Cyotek.StringConstants.TypePropertyName, type.AssemblyQualifiedName);

			WriteProperties(tag, source);
		}
	}

	public static System.Collections.Generic.Dictionary<string, object> ToDictionary(this Cyotek.Data.Nbt.TagCompound tag)
	{
		// Keys are compared ignoring case, so two children whose names differ only by case make
		// Add throw ArgumentException.
		System.Collections.Generic.Dictionary<string, object> dictionary = new System.Collections.Generic.Dictionary<System.String, System.Object>(System.StringComparer.OrdinalIgnoreCase);

		foreach (Cyotek.Data.Nbt.Tag child in tag.Value)
		{
			dictionary.Add(child.Name, child.GetValue());
		}

		return dictionary;
	}

	#endregion

	#region Private Methods

	private static void WriteProperties(Cyotek.Data.Nbt.TagCompound tag, object source)
	{
		int index = default;
		System.Reflection.PropertyInfo property = default;
		// Every public property of the runtime type is written, including default values, unlike
		// the Add*IfChanged helpers.
		System.Reflection.PropertyInfo[] properties = source.GetType().GetProperties();

		for (index = 0; index < properties.Length; index++)
		{
			property = properties[index];
			System.Object value = property.GetValue(source, null);

			if (value == null)
			{
				// A null property is written as the empty string, so a null string property reads
				// back as empty.
				value = string.Empty;
			}

			tag.Value.Add(property.Name.ToLowerCamelCase(), value);
		}
	}

	#endregion
}
