// Stand-in for the Cyotek.Data.Nbt library, written from its callers.

using System;
using System.IO;
using System.Text;

namespace Cyotek.Data.Nbt.Serialization
{
  /// <summary>Reads the binary NBT form written by BinaryTagWriter; a gzip-compressed seekable stream is
  /// decompressed on the fly.</summary>
  public sealed class BinaryTagReader
  {
    #region Fields

    private readonly Stream _stream;

    #endregion

    #region Constructors

    public BinaryTagReader(Stream stream)
    {
      this._stream = stream.CanSeek ? NbtDocument.Open(stream, out bool _) : stream;
    }

    #endregion

    #region Methods

    public string ReadTagName()
    {
      return Encoding.UTF8.GetString(this.ReadBytes(BitConverter.ToUInt16(this.ReadNumber(2), 0)));
    }

    public TagType ReadTagType()
    {
      return (TagType)this.ReadBytes(1)[0];
    }

    internal Tag ReadTag(TagType type, string name)
    {
      switch (type)
      {
        case TagType.Byte: return new TagByte(name, this.ReadBytes(1)[0]);
        case TagType.Short: return new TagShort(name, BitConverter.ToInt16(this.ReadNumber(2), 0));
        case TagType.Int: return new TagInt(name, this.ReadInt());
        case TagType.Long: return new TagLong(name, BitConverter.ToInt64(this.ReadNumber(8), 0));
        case TagType.Float: return new TagFloat(name, BitConverter.ToSingle(this.ReadNumber(4), 0));
        case TagType.Double: return new TagDouble(name, BitConverter.ToDouble(this.ReadNumber(8), 0));
        case TagType.ByteArray: return new TagByteArray(name, this.ReadBytes(this.ReadInt()));
        case TagType.String: return new TagString(name, this.ReadTagName());
        case TagType.IntArray:
          int[] ints = new int[this.ReadInt()];
          for (int i = 0; i < ints.Length; i++)
          {
            ints[i] = this.ReadInt();
          }
          return new TagIntArray(name, ints);
        case TagType.List:
          TagList list = new TagList(name, this.ReadTagType());
          for (int i = this.ReadInt(); i > 0; i--)
          {
            list.Value.Add(this.ReadTag(list.ListType, null));
          }
          return list;
        case TagType.Compound:
          TagCompound compound = new TagCompound(name);
          for (TagType child = this.ReadTagType(); child != TagType.End; child = this.ReadTagType())
          {
            compound.Value.Add(this.ReadTag(child, this.ReadTagName()));
          }
          return compound;
        default: throw new InvalidDataException("Unknown tag type " + (int)type + ".");
      }
    }

    private byte[] ReadBytes(int count)
    {
      byte[] buffer;
      int offset;
      int read;

      buffer = new byte[count];

      for (offset = 0; offset < count; offset += read)
      {
        read = this._stream.Read(buffer, offset, count - offset);

        if (read == 0)
        {
          throw new EndOfStreamException();
        }
      }

      return buffer;
    }

    private int ReadInt()
    {
      return BitConverter.ToInt32(this.ReadNumber(4), 0);
    }

    private byte[] ReadNumber(int size)
    {
      byte[] bytes;

      bytes = this.ReadBytes(size);

      if (BitConverter.IsLittleEndian)
      {
        Array.Reverse(bytes);
      }

      return bytes;
    }

    #endregion
  }
}
