/*
 * Extension methods that move data between an NBT TagCompound and plain objects. Most Add helpers
 * write a tag only when the value differs from a default or is non-empty, so a missing tag stands
 * for that default. ReadProperties reverses this: it fills each property returned by GetProperties
 * from the tag with its lower-camel-case name, and supplies zero or empty values where the tag is
 * missing. WriteProperties, reached through ReplaceWithProperties and StoreTypedObject, writes
 * every property under the same naming. AddMetadataWithTags builds a nested compound recording the
 * time, format version, entry assembly and the value's runtime type.
 */
using Cyotek.Data.Nbt;

namespace Cyotek {
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Reflection;
    using System.Text;


    internal static class TagCompoundExtensions {
        /// <summary>
        /// Passes an empty tag array, so no tag list is written into the metadata.
        /// </summary>
        public static TagCompound AddMetadata(this TagCompound @this, object value, int version) {
            return AddMetadataWithTags(@this, value, version, Collections.EmptyArray<string>.Empty);
        }

        public static TagCompound AddMetadataWithTags(this TagCompound @this, object value, int version, string[] tags) {
            Assembly assembly = Assembly.GetEntryAssembly();
            TagCompound metadata = (TagCompound)@this.Value.Add(StringResources.GetString(13355), TagType.Compound);

            metadata.Value.Add(StringResources.GetString(13334), SystemTime.UtcNow);
            metadata.Value.Add(StringResources.GetString(13321), version);
            metadata.Value.Add(StringResources.GetString(13361), AssemblyHelpers.GetBestMatchingTitle(assembly));
            metadata.Value.Add(StringResources.GetString(13340), AssemblyHelpers.GetBestMatchingVersion(assembly).ToString());
            // Records the runtime type of value, not its declared type, so value must not be null.
            metadata.Value.Add(StringResources.GetString(13349), value.GetType().FullName);

            // A null or empty tags array is allowed and simply leaves out the list tag.
            if (tags != null && tags.Length != 0) {
                TagList list = (TagList)metadata.Value.Add(StringResources.GetString(13394), TagType.List, TagType.String);
                list.Value.AddRange(tags);
            }

            return metadata;
        }

        /// <summary>
        /// Returns null when the tag is absent. It reads a string tag directly and decodes a
        /// byte-array tag as UTF-8, which is the form AddString uses for long strings. Any other
        /// tag type throws InvalidDataException.
        /// </summary>
        public static string GetText(this TagCompound @this, string name) {
            string value;

            if (@this.Value.TryGetValue(name, out Tag tag)) {
                switch (tag.Type) {
                    case TagType.String:
                        value = ((TagString)tag).Value;
                        break;
                    case TagType.ByteArray:
                        value = Encoding.UTF8.GetString(((TagByteArray)tag).Value);
                        break;
                    default:
                        throw new InvalidDataException(string.Format(StringResources.GetString(13431), tag.Name, tag.Type));
                }
            } else {
                value = null;
            }

            return value;
        }

        /// <summary>
        /// Each property is matched to a tag by its lower-camel-case name, the same naming
        /// WriteProperties uses. A present tag is read according to its tag type. An absent tag
        /// gets a default chosen from the property's type code. SetValue then assigns the value.
        /// </summary>
        public static void ReadProperties(this TagCompound @this, object target) {
            PropertyInfo[] properties = target.GetType().GetProperties();

            for (int i = 0; i < properties.Length; i++) {
                PropertyInfo property = properties[i];
                string name = StringExtensions.ToLowerCamelCase(property.Name);
                object value;

                if (@this.Contains(name)) {
                    switch (@this.GetTag(name).Type) {
                        case TagType.String:
                            value = @this.GetStringValue(name);
                            break;
                        case TagType.Int:
                            value = @this.GetIntValue(name);
                            break;
                        case TagType.Byte:
                            value = @this.GetByteValue(name);
                            // Booleans are stored as bytes by AddBool. A byte of 1 becomes true
                            // and 0 becomes false, but only for bool properties; other properties
                            // receive the boxed byte.
                            if (property.PropertyType == typeof(bool)) {
                                value = (byte)value != 0;
                            }
                            break;
                        case TagType.ByteArray:
                            value = @this.GetByteArrayValue(name);
                            break;
                        case TagType.Double:
                            value = @this.GetDoubleValue(name);
                            break;
                        case TagType.Float:
                            value = @this.GetFloatValue(name);
                            break;
                        case TagType.IntArray:
                            value = @this.GetIntArrayValue(name);
                            break;
                        case TagType.Long:
                            value = @this.GetLongValue(name);
                            break;
                        case TagType.Short:
                            value = @this.GetShortValue(name);
                            break;
                        case TagType.List:
                            // Only string lists are read back, so an int list written by
                            // AddIntList makes this throw NotSupportedException.
                            if (@this.GetList(name).ListType == TagType.String) {
                                value = @this.GetStringArrayValue(name);
                                break;
                            }

                            throw new NotSupportedException(string.Format(StringResources.GetString(13721),
                                @this.GetList(name).ListType, name));
                        default:
                            throw new NotSupportedException(string.Format(StringResources.GetString(13777), @this.GetTag(name).Type,
                                name));
                    }
                } else {
                    // Missing tags mirror the writers, which skip empty strings, false, zero and
                    // empty lists. A missing property of any other type, such as double, float,
                    // byte, Guid or DateTime, throws even though those types can be read when
                    // present.
                    switch (Type.GetTypeCode(property.PropertyType)) {
                        case TypeCode.String:
                            value = string.Empty;
                            break;
                        case TypeCode.Boolean:
                            value = false;
                            break;
                        case TypeCode.Int16:
                            // The zero is boxed as short because SetValue does not convert a boxed
                            // int to a short property.
                            value = (short)0;
                            break;
                        case TypeCode.Int32:
                            value = 0;
                            break;
                        case TypeCode.Int64:
                            value = 0L;
                            break;
                        case TypeCode.Object when property.PropertyType == typeof(string[]):
                            value = Collections.EmptyArray<string>.Empty;
                            break;
                        default:
                            throw new NotSupportedException(property.PropertyType.Name +
                                                            StringResources.GetString(13807) +
                                                            Type.GetTypeCode(property.PropertyType).ToString());
                    }
                }

                property.SetValue(target, value, null);
            }
        }

        /// <summary>
        /// Clearing first leaves only the tags for the current properties, with no stale entries
        /// from earlier content.
        /// </summary>
        public static void ReplaceWithProperties(this TagCompound @this, object value) {
            @this.Value.Clear();
            WriteProperties(@this, value);
        }

        /// <summary>
        /// Null and empty strings are not written. Strings shorter than 16383 characters become
        /// string tags; longer ones are stored as UTF-8 byte arrays. For example, a 20000-character
        /// value becomes a byte array, which GetText can still return as text.
        /// </summary>
        public static void AddString(this TagCompound @this, string name, string value) {
            if (value != null) {
                int length = value.Length;

                if (length > 0) {
                    if (length < 16383) {
                        @this.Value.Add(name, value);
                    } else {
                        @this.Value.Add(name, Encoding.UTF8.GetBytes(value));
                    }
                }
            }
        }

        /// <summary>
        /// Unlike AddString, there is no length switch, so long values stay string tags.
        /// </summary>
        public static void AddNonEmptyString(this TagCompound @this, string name, string value) {
            if (!string.IsNullOrEmpty(value)) {
                @this.Value.Add(name, value);
            }
        }

        /// <summary>
        /// False is never written and true is stored as byte 1. ReadProperties turns a missing tag
        /// back into false.
        /// </summary>
        public static void AddBool(this TagCompound @this, string name, bool value) {
            AddBoolIfChanged(@this, name, value, false);
        }

        /// <summary>
        /// A value equal to defaultValue writes nothing. For example, true with default true adds
        /// no tag.
        /// </summary>
        public static void AddBoolIfChanged(this TagCompound @this, string name, bool value, bool defaultValue) {
            if (value != defaultValue) {
                @this.Value.Add(name, (byte)(value ? 1 : 0));
            }
        }

        public static void AddGuidIfNotEmpty(this TagCompound @this, string name, Guid value) {
            if (value != Guid.Empty) {
                @this.Value.Add(name, value);
            }
        }

        /// <summary>
        /// An array is used as given, another sequence is copied to an array, and null is treated
        /// as empty. An empty result writes no list tag at all.
        /// </summary>
        public static void AddStringList(this TagCompound @this, string name, IEnumerable<string> value) {
            string[] items = value as string[];

            if (items == null) {
                items = value != null
                    ? ArrayExtensions.ToArray<string>(value)
                    : null;

                if (items == null) {
                    items = Collections.EmptyArray<string>.Empty;
                }
            }

            if (items.Length > 0) {
                TagList list = (TagList)@this.Value.Add(name, TagType.List, TagType.String);

                for (int num = 0; num < items.Length; num++) {
                    list.Value.Add(items[num]);
                }
            }
        }

        /// <summary>
        /// Follows the same null, copy and empty rules as AddStringList, but builds an Int list.
        /// </summary>
        public static void AddIntList(this TagCompound @this, string name, IEnumerable<int> value) {
            int[] items = value as int[];

            if (items == null) {
                items = value != null
                    ? ArrayExtensions.ToArray<int>(value)
                    : null;

                if (items == null) {
                    items = Collections.EmptyArray<int>.Empty;
                }
            }

            if (items.Length > 0) {
                TagList list = (TagList)@this.Value.Add(name, TagType.List, TagType.Int);

                for (int num = 0; num < items.Length; num++) {
                    list.Value.Add(items[num]);
                }
            }
        }

        public static void AddShort(this TagCompound @this, string name, short value) {
            AddShortIfChanged(@this, name, value, (short)0);
        }

        /// <summary>
        /// Only a value different from defaultValue is written, so AddShort omits 0.
        /// </summary>
        public static void AddShortIfChanged(this TagCompound @this, string name, short value, short defaultValue) {
            if (value != defaultValue) {
                @this.Value.Add(name, value);
            }
        }

        public static void AddByteArrayIfNotNull(this TagCompound @this, string name, byte[] value) {
            if (value != null) {
                @this.Value.Add(name, value);
            }
        }

        public static void AddIntArrayIfNotNull(this TagCompound @this, string name, int[] value) {
            if (value != null) {
                @this.Value.Add(name, value);
            }
        }

        public static void AddInt(this TagCompound @this, string name, int value) {
            AddIntIfChanged(@this, name, value, 0);
        }

        public static void AddByte(this TagCompound @this, string name, byte value) {
            AddByteIfChanged(@this, name, value, 0);
        }

        /// <summary>
        /// As with the other IfChanged helpers, a value equal to defaultValue produces no tag.
        /// </summary>
        public static void AddByteIfChanged(this TagCompound @this, string name, byte value, byte defaultValue) {
            if (value != defaultValue) {
                @this.Value.Add(name, value);
            }
        }

        public static void AddIntIfChanged(this TagCompound @this, string name, int value, int defaultValue) {
            if (value != defaultValue) {
                @this.Value.Add(name, value);
            }
        }

        public static void AddLong(this TagCompound @this, string name, long value) {
            AddLongIfChanged(@this, name, value, 0L);
        }

        public static void AddLongIfChanged(this TagCompound @this, string name, long value, long defaultValue) {
            if (value != defaultValue) {
                @this.Value.Add(name, value);
            }
        }

        public static void AddFloat(this TagCompound @this, string name, float value) {
            AddFloatIfChanged(@this, name, value, 0f);
        }

        public static void AddFloatIfChanged(this TagCompound @this, string name, float value, float defaultValue) {
            // The difference must exceed float.Epsilon, the smallest positive float, so only equal
            // values are skipped. NaN is never written, because Math.Abs(NaN) > float.Epsilon is
            // false.
            if (Math.Abs(value - defaultValue) > float.Epsilon) {
                @this.Value.Add(name, value);
            }
        }

        public static void AddDouble(this TagCompound @this, string name, double value) {
            AddDoubleIfChanged(@this, name, value, 0.0);
        }

        public static void AddDoubleIfChanged(this TagCompound @this, string name, double value, double defaultValue) {
            // Uses the same rule as the float version: equal values and NaN are skipped, and any
            // other difference is written.
            if (Math.Abs(value - defaultValue) > double.Epsilon) {
                @this.Value.Add(name, value);
            }
        }

        /// <summary>
        /// A null DateTime writes no tag.
        /// </summary>
        public static void AddDateTimeIfHasValue(this TagCompound @this, string name, DateTime? value) {
            if (value.HasValue) {
                @this.Value.Add(name, value.Value);
            }
        }

        /// <summary>
        /// Clears the compound and, for a non-null value, stores its assembly-qualified type name
        /// before its properties. A null value leaves the compound empty.
        /// </summary>
        public static void StoreTypedObject<T0>(this TagCompound @this, T0 value) where T0 : class {
            @this.Value.Clear();

            if (value != null) {
                @this.Value.Add(StringResources.GetString(13805),
                    value.GetType().AssemblyQualifiedName);

                WriteProperties(@this, value);
            }
        }

        public static Dictionary<string, object> ToDictionary(this TagCompound @this)
        {
            // Keys are compared without regard to case, so two tags whose names differ only in
            // case make Add throw ArgumentException.
            Dictionary<string, object> result = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);

            foreach (Tag tag in @this.Value)
            {
                result.Add(tag.Name, tag.GetValue());
            }

            return result;
        }


        /// <summary>
        /// Unlike the Add helpers, this writes every property, defaults included. A null property
        /// value is stored as an empty string, so it becomes a string tag whatever the property's
        /// type.
        /// </summary>
        private static void WriteProperties(TagCompound @this, object value) {
            PropertyInfo[] properties = value.GetType().GetProperties();

            for (int i = 0; i < properties.Length; i++) {
                PropertyInfo property = properties[i];
                object propertyValue = property.GetValue(value, null);

                if (propertyValue == null) {
                    propertyValue = string.Empty;
                }

                // The lower-camel-case name is the key ReadProperties looks up, so a property
                // written here is found again on reading.
                @this.Value.Add(StringExtensions.ToLowerCamelCase(property.Name), propertyValue);
            }
        }
    }
}
