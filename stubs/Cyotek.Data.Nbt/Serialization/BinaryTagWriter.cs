// Stand-in for the Cyotek.Data.Nbt library, written from its callers.

using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace Cyotek.Data.Nbt.Serialization
{
  /// <summary>
  /// Writes the binary NBT form: big-endian numbers, strings as a 16-bit byte length plus UTF-8, each
  /// named tag as type byte, name and payload, compounds closed by an End byte, and lists as item type,
  /// 32-bit count and unnamed payloads. Inside an open list a tag's type and name are left out;
  /// WriteStartTag(TagType) outside a list writes only the type byte and WriteTag(string) writes a bare
  /// string, which is then the tag's name (or, inside a list of strings, an item).
  /// </summary>
  public sealed class BinaryTagWriter
  {
    #region Fields

    private readonly Stack<TagType> _openTags;

    private readonly Stream _stream;

    #endregion

    #region Constructors

    public BinaryTagWriter(Stream stream)
    {
      this._openTags = new Stack<TagType>();
      this._stream = stream;
    }

    #endregion

    #region Properties

    private bool InList => this._openTags.Count != 0 && this._openTags.Peek() == TagType.List;

    #endregion

    #region Methods

    public void Flush()
    {
      this._stream.Flush();
    }

    public void WriteEndDocument()
    {
      if (this._openTags.Count != 0)
      {
        throw new InvalidOperationException("The document has " + this._openTags.Count + " unclosed tags.");
      }
    }

    public void WriteEndTag()
    {
      if (this._openTags.Pop() == TagType.Compound)
      {
        this._stream.WriteByte((byte)TagType.End);
      }
    }

    public void WriteStartArray(TagType itemType, int count)
    {
      this._stream.WriteByte((byte)itemType);
      this.WriteNumber(BitConverter.GetBytes(count));
    }

    public void WriteStartDocument()
    {
      this._openTags.Clear();
    }

    public void WriteStartTag(TagType type)
    {
      if (!this.InList)
      {
        this._stream.WriteByte((byte)type);
      }

      this._openTags.Push(type);
    }

    public void WriteStartTag(string name, TagType type)
    {
      this.WriteHeader(type, name);
      this._openTags.Push(type);
    }

    public void WriteStartTag(string name, TagType listType, TagType itemType, int count)
    {
      this.WriteStartTag(name, listType);
      this.WriteStartArray(itemType, count);
    }

    public void WriteTag(string value)
    {
      this.WriteString(value);
    }

    public void WriteTag(string name, byte value)
    {
      this.WriteTag(new TagByte(name, value));
    }

    public void WriteTag(string name, int value)
    {
      this.WriteTag(new TagInt(name, value));
    }

    public void WriteTag(string name, long value)
    {
      this.WriteTag(new TagLong(name, value));
    }

    public void WriteTag(string name, string value)
    {
      this.WriteTag(new TagString(name, value));
    }

    public void WriteTag(string name, byte[] value)
    {
      this.WriteTag(new TagByteArray(name, value));
    }

    internal void WriteTag(Tag tag)
    {
      this.WriteHeader(tag.Type, tag.Name);
      this.WritePayload(tag);
    }

    private void WriteArray(int length)
    {
      this.WriteNumber(BitConverter.GetBytes(length));
    }

    private void WriteHeader(TagType type, string name)
    {
      if (!this.InList)
      {
        this._stream.WriteByte((byte)type);
        this.WriteString(name);
      }
    }

    private void WriteNumber(byte[] bytes)
    {
      if (BitConverter.IsLittleEndian)
      {
        Array.Reverse(bytes);
      }

      this._stream.Write(bytes, 0, bytes.Length);
    }

    private void WritePayload(Tag tag)
    {
      switch (tag)
      {
        case TagByte value:
          this._stream.WriteByte(value.Value);
          break;
        case TagShort value:
          this.WriteNumber(BitConverter.GetBytes(value.Value));
          break;
        case TagInt value:
          this.WriteNumber(BitConverter.GetBytes(value.Value));
          break;
        case TagLong value:
          this.WriteNumber(BitConverter.GetBytes(value.Value));
          break;
        case TagFloat value:
          this.WriteNumber(BitConverter.GetBytes(value.Value));
          break;
        case TagDouble value:
          this.WriteNumber(BitConverter.GetBytes(value.Value));
          break;
        case TagString value:
          this.WriteString(value.Value);
          break;
        case TagByteArray value:
          byte[] bytes = value.Value ?? new byte[0];
          this.WriteArray(bytes.Length);
          this._stream.Write(bytes, 0, bytes.Length);
          break;
        case TagIntArray value:
          int[] ints = value.Value ?? new int[0];
          this.WriteArray(ints.Length);
          foreach (int item in ints)
          {
            this.WriteNumber(BitConverter.GetBytes(item));
          }
          break;
        case TagList value:
          this.WriteStartArray(value.ListType, value.Count);
          foreach (Tag item in value.Value)
          {
            this.WritePayload(item);
          }
          break;
        case TagCompound value:
          foreach (Tag item in value.Value)
          {
            this.WriteTag(item);
          }
          this._stream.WriteByte((byte)TagType.End);
          break;
      }
    }

    private void WriteString(string value)
    {
      byte[] bytes;

      bytes = Encoding.UTF8.GetBytes(value ?? string.Empty);

      if (bytes.Length > ushort.MaxValue)
      {
        throw new InvalidDataException("A string tag holds at most " + ushort.MaxValue + " bytes of UTF-8.");
      }

      this.WriteNumber(BitConverter.GetBytes((ushort)bytes.Length));
      this._stream.Write(bytes, 0, bytes.Length);
    }

    #endregion
  }
}
