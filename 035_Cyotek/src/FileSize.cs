using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;

namespace Cyotek
{
  /// <summary>
  /// Represents a file size, and allows for easy converting between orders.
  /// </summary>
  /// <seealso cref="IEquatable{T}" />
  public struct FileSize : IEquatable<FileSize>, IComparable<FileSize>
  {
    #region Constants

    /// <summary>
    /// <see cref="ByteUnit.Byte" /> constant for use with binary formatting.
    /// </summary>
    private const string BinaryBytesString = " B";

    /// <summary>
    /// <see cref="ByteUnit.Exa" /> constant for use with decimal formatting.
    /// </summary>
    private const long DecimalExa = 1000000000000000000L;

    /// <summary>
    /// <see cref="ByteUnit.Exa" /> constant for use with decimal formatting.
    /// </summary>
    private const string DecimalExaString = " EB";

    /// <summary>
    /// <see cref="ByteUnit.Exa" /> constant for use with binary formatting.
    /// </summary>
    private const long DecimalExb = 1152921504606846976L;

    /// <summary>
    /// <see cref="ByteUnit.Exa" /> constant for use with binary formatting.
    /// </summary>
    private const string DecimalExbString = " EiB";

    /// <summary>
    /// <see cref="ByteUnit.Giga" /> constant for use with binary formatting.
    /// </summary>
    private const long DecimalGib = 1073741824L;

    /// <summary>
    /// <see cref="ByteUnit.Giga" /> constant for use with binary formatting.
    /// </summary>
    private const string DecimalGibString = " GiB";

    /// <summary>
    /// <see cref="ByteUnit.Giga" /> constant for use with decimal formatting.
    /// </summary>
    private const long DecimalGiga = 1000000000L;

    /// <summary>
    /// <see cref="ByteUnit.Giga" /> constant for use with decimal formatting.
    /// </summary>
    private const string DecimalGigaString = " GB";

    /// <summary>
    /// <see cref="ByteUnit.Kilo" /> constant for use with binary formatting.
    /// </summary>
    private const long DecimalKib = 1024L;

    /// <summary>
    /// <see cref="ByteUnit.Kilo" /> constant for use with binary formatting.
    /// </summary>
    private const string DecimalKibString = " KiB";

    /// <summary>
    /// <see cref="ByteUnit.Kilo" /> constant for use with decimal formatting.
    /// </summary>
    private const long DecimalKilo = 1000L;

    /// <summary>
    /// <see cref="ByteUnit.Kilo" /> constant for use with decimal formatting.
    /// </summary>
    private const string DecimalKiloString = " KB";

    /// <summary>
    /// <see cref="ByteUnit.Mega" /> constant for use with binary formatting.
    /// </summary>
    private const long DecimalMib = 1048576L;

    /// <summary>
    /// <see cref="ByteUnit.Mega" /> constant for use with binary formatting.
    /// </summary>
    private const string DecimalMibString = " MiB";

    /// <summary>
    /// <see cref="ByteUnit.Mega" /> constant for use with decimal formatting.
    /// </summary>
    private const long DecimalMega = 1000000L;

    /// <summary>
    /// <see cref="ByteUnit.Mega" /> constant for use with decimal formatting.
    /// </summary>
    private const string DecimalMegaString = " MB";

    /// <summary>
    /// <see cref="ByteUnit.Peta" /> constant for use with binary formatting.
    /// </summary>
    private const long DecimalPeb = 1125899906842624L;

    /// <summary>
    /// <see cref="ByteUnit.Peta" /> constant for use with binary formatting.
    /// </summary>
    private const string DecimalPebString = " PiB";

    /// <summary>
    /// <see cref="ByteUnit.Peta" /> constant for use with decimal formatting.
    /// </summary>
    private const long DecimalPeta = 1000000000000000L;

    /// <summary>
    /// <see cref="ByteUnit.Peta" /> constant for use with decimal formatting.
    /// </summary>
    private const string DecimalPetaString = " PB";

    /// <summary>
    /// <see cref="ByteUnit.Tera" /> constant for use with binary formatting.
    /// </summary>
    private const long DecimalTib = 1099511627776L;

    /// <summary>
    /// <see cref="ByteUnit.Tera" /> constant for use with binary formatting.
    /// </summary>
    private const string DecimalTibString = " TiB";

    /// <summary>
    /// <see cref="ByteUnit.Tera" /> constant for use with decimal formatting.
    /// </summary>
    private const long DecimalTiga = 1000000000000L;

    /// <summary>
    /// <see cref="ByteUnit.Tera" /> constant for use with decimal formatting.
    /// </summary>
    private const string DecimalTigaString = " TB";

    #endregion Constants

    #region Static Fields

    /// <summary>
    /// Represents an uninitialized FileSize structure, as denoted by a value of 0 and a unit of <see cref="ByteUnit.Auto" />.
    /// </summary>
    public static readonly FileSize Empty = default(FileSize);

    #endregion Static Fields

    #region Fields

    /// <summary>
    /// Binary or decimal; TotalBytes uses it to choose the multiplier table, so two instances with
    /// the same size and unit can still differ in bytes.
    /// </summary>
    private readonly ByteFormat _format;

    /// <summary>
    /// The count in units of _unit, not bytes; TotalBytes scales it. For example, a size of 3 with
    /// unit Kilo in binary format is 3072 bytes.
    /// </summary>
    private readonly long _size;

    private readonly ByteUnit _unit;

    #endregion Fields

    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="FileSize"/> structure with the specified size, in bytes.
    /// </summary>
    /// <param name="value">The size, in bytes. Zero is valid for a an empty file.</param>
    [SuppressMessage("ReSharper", "TailRecursiveCall")]
    public FileSize(long value)
      : this(value, ByteUnit.Byte)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="FileSize"/> structure with the specified size of the specified byte unit.
    /// </summary>
    /// <param name="value">The size.</param>
    /// <param name="unit">The unit.</param>
    /// <exception cref="System.ArgumentException">Size cannot be less than zero.;size</exception>
    /// <exception cref="System.ArgumentOutOfRangeException">unit;Unit is out of range.</exception>
    /// <exception cref="ArgumentOutOfRangeException">
    /// unitsizeof - Unit is out of range
    /// or
    /// format - Format out of range
    /// </exception>
    [SuppressMessage("ReSharper", "TailRecursiveCall")]
    public FileSize(long value, ByteUnit unit)
      : this(value, unit, ByteFormat.Binary)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="FileSize"/> structure with the specified size of the specified byte unit
    /// and the specified byte format.
    /// </summary>
    /// <param name="value">The value.</param>
    /// <param name="unit">The unit.</param>
    /// <param name="format">The format.</param>
    /// <exception cref="ArgumentException">Size cannot be less than zero.;size</exception>
    /// <exception cref="ArgumentOutOfRangeException">
    /// unit;unitUnit is out of range.
    /// or
    /// format;format
    /// </exception>
    public FileSize(long value, ByteUnit unit, ByteFormat format)
    {
      // Zero is allowed, and such an instance reports IsEmpty. Negative values are rejected here,
      // which ToString relies on when it casts TotalBytes to ulong.
      if (value < 0L)
      {
        throw new ArgumentException(Resources.FileSize_ExceptionMessage_SizeCannotBeLessThanZero, nameof(value));
      }

      // Auto is below Byte, so a constructed instance never holds Auto. Only default(FileSize),
      // which is Empty, has that unit.
      if (unit < ByteUnit.Byte || unit > ByteUnit.Exa)
      {
        throw new ArgumentOutOfRangeException(nameof(unit), unit, Resources.FileSize_ExceptionMessage_UnitOutOfRange);
      }

      if (format < ByteFormat.Binary || format > ByteFormat.Decimal)
      {
        throw new ArgumentOutOfRangeException(nameof(format), format, Resources.FileSize_ExceptionMessage_FormatOutOfRange);
      }

      // No overflow check is made here. A large size in a large unit is only multiplied later, in
      // TotalBytes, where long arithmetic can wrap without an exception.
      this._size = value;
      this._unit = unit;
      this._format = format;
    }

    #endregion Constructors

    #region Properties

    /// <summary>
    /// Gets the byte format.
    /// </summary>
    /// <value>
    /// The format.
    /// </value>
    public ByteFormat Format => _format;

    /// <summary>
    /// Gets a value indicating whether this instance is empty.
    /// </summary>
    /// <value>
    ///   <c>true</c> if this instance is empty; otherwise, <c>false</c>.
    /// </value>
    public bool IsEmpty => this._size < 1L || this._unit < ByteUnit.Byte;

    /// <summary>
    /// Gets the size, in bytes.
    /// </summary>
    /// <value>
    /// The size.
    /// </value>
    [SuppressMessage("ReSharper", "TooWideLocalVariableScope")]
    public long Size => _size;

    /// <summary>
    /// Gets the total number of bytes represented by this instance.
    /// </summary>
    /// <value>
    /// The total bytes.
    /// </value>
    [SuppressMessage("ReSharper", "TooWideLocalVariableScope")]
    public long TotalBytes
    {
      get
      {
        long result;

        // An empty instance reports zero bytes without consulting the conversion tables. This
        // keeps default(FileSize), with unit Auto, from reaching the default branch that throws.
        if (!this.IsEmpty)
        {
          // The multiplication is unchecked. For example, 8 in Exa binary is 8 × 2^60 = 2^63,
          // which wraps to a negative long.
          result = this._format == ByteFormat.Binary ? FileSize.ConvertBinaryUnitToBytes(this._size, this._unit) : FileSize.ConvertDecimalUnitToBytes(this._size, this._unit);
        }
        else
        {
          result = 0L;
        }

        return result;
      }
    }

    /// <summary>
    /// Gets the byte unit.
    /// </summary>
    /// <value>
    /// The unit.
    /// </value>
    [SuppressMessage("ReSharper", "TooWideLocalVariableScope")]
    public ByteUnit Unit => _unit;

    #endregion Properties

    #region Methods

    /// <summary>
    /// Converts the specified value, which uses the <see cref="ByteFormat.Binary"/> representation, to the total number of bytes.
    /// </summary>
    /// <param name="value">The value.</param>
    /// <param name="unit">The unit.</param>
    /// <returns>
    /// The converted number of bytes.
    /// </returns>
    /// <exception cref="ArgumentOutOfRangeException">
    /// unit;Unit is out of range.
    /// </exception>
    public static long ConvertBinaryUnitToBytes(long value, ByteUnit unit)
    {
      long result;

      // Auto and any out-of-range value fall to the default branch and throw. Callers must
      // therefore filter out empty or Auto instances first.
      switch (unit)
      {
        case ByteUnit.Byte:
          result = value;
          break;

        case ByteUnit.Kilo:
          // For example, 5 KiB converts to 5 × 1024 = 5120 bytes.
          result = value * FileSize.DecimalKib;
          break;

        case ByteUnit.Mega:
          result = value * FileSize.DecimalMib;
          break;

        case ByteUnit.Giga:
          result = value * FileSize.DecimalGib;
          break;

        case ByteUnit.Tera:
          result = value * FileSize.DecimalTib;
          break;

        case ByteUnit.Peta:
          result = value * FileSize.DecimalPeb;
          break;

        case ByteUnit.Exa:
          result = value * FileSize.DecimalExb;
          break;

        default:
          throw new ArgumentOutOfRangeException(nameof(unit), unit, Resources.FileSize_ExceptionMessage_UnitOutOfRange);
      }

      return result;
    }

    /// <summary>
    /// Converts the specified value, which uses the <see cref="ByteFormat.Decimal"/> representation, to the total number of bytes.
    /// </summary>
    /// <param name="value">The value.</param>
    /// <param name="unit">The unit.</param>
    /// <returns>
    /// The converted number of bytes.
    /// </returns>
    /// <exception cref="ArgumentOutOfRangeException">
    /// unit;Unit is out of range.
    /// </exception>
    public static long ConvertDecimalUnitToBytes(long value, ByteUnit unit)
    {
      long result;

      switch (unit)
      {
        case ByteUnit.Byte:
          result = value;
          break;

        case ByteUnit.Kilo:
          // For example, 5 KB converts to 5 × 1000 = 5000 bytes, while the binary table gives 5120
          // for the same input.
          result = value * FileSize.DecimalKilo;
          break;

        case ByteUnit.Mega:
          result = value * FileSize.DecimalMega;
          break;

        case ByteUnit.Giga:
          result = value * FileSize.DecimalGiga;
          break;

        case ByteUnit.Tera:
          result = value * FileSize.DecimalTiga;
          break;

        case ByteUnit.Peta:
          result = value * FileSize.DecimalPeta;
          break;

        case ByteUnit.Exa:
          result = value * FileSize.DecimalExa;
          break;

        default:
          throw new ArgumentOutOfRangeException(nameof(unit), unit, Resources.FileSize_ExceptionMessage_UnitOutOfRange);
      }

      return result;
    }

    /// <summary>
    /// Performs an explicit conversion from a long to a <see cref="FileSize"/> structure.
    /// </summary>
    /// <param name="l">The value to convert.</param>
    /// <returns>The result of the conversion.</returns>
    public static explicit operator FileSize(long l)
    {
      return new FileSize(l);
    }

    /// <summary>
    /// Performs an explicit conversion from string to a <see cref="FileSize"/> structure.
    /// </summary>
    /// <param name="s">The value to convert.</param>
    /// <returns>The result of the conversion.</returns>
    /// <exception cref="InvalidCastException">String cannot be cast to a FileSize</exception>
    public static explicit operator FileSize(string s)
    {
      FileSize result;

      // Uses the same rules as TryParse, so a null or unparsable string becomes
      // InvalidCastException rather than an argument exception.
      if (!TryParse(s, out result))
      {
        throw new InvalidCastException();
      }

      return result;
    }

    /// <summary>
    /// Performs an implicit conversion from a <see cref="FileSize"/> structure to a long.
    /// </summary>
    /// <param name="fs">The FileSize to convert.</param>
    /// <returns>The result of the conversion.</returns>
    public static implicit operator long(FileSize fs)
    {
      // Conversion to long uses TotalBytes, so any unit and format information is lost.
      return fs.TotalBytes;
    }

    /// <summary>
    /// Returns a value indicating whether two instances are not equal.
    /// </summary>
    /// <param name="x">A <see cref="FileSize"/> structure.</param>
    /// <param name="y">A <see cref="FileSize"/> structure.</param>
    /// <returns>
    /// <c>true</c> if the instances are not equal; otherwise, <c>false</c>.
    /// </returns>
    public static bool operator !=(FileSize x, FileSize y)
    {
      return !x.Equals(y);
    }

    /// <summary>
    /// Returns a value indicating whether a specified <see cref="FileSize"/> is less than another specified <see cref="FileSize"/>.
    /// </summary>
    /// <param name="x">A <see cref="FileSize"/> structure.</param>
    /// <param name="y">A <see cref="FileSize"/> structure.</param>
    /// <returns>
    /// <c>true</c> if instance <paramref name="x"/> is less than instance <paramref name="y"/>; otherwise <c>false</c>.
    /// </returns>
    public static bool operator <(FileSize x, FileSize y)
    {
      return x.CompareTo(y) < 0;
    }

    /// <summary>
    /// Returns a value indicating whether a specified <see cref="FileSize"/> is less than or equal to another specified <see cref="FileSize"/>.
    /// </summary>
    /// <param name="x">A <see cref="FileSize"/> structure.</param>
    /// <param name="y">A <see cref="FileSize"/> structure.</param>
    /// <returns>
    /// <c>true</c> if instance <paramref name="x"/> is less than or equal   to instance <paramref name="y"/>; otherwise <c>false</c>.
    /// </returns>
    public static bool operator <=(FileSize x, FileSize y)
    {
      return x.CompareTo(y) <= 0;
    }

    /// <summary>
    /// Returns a value indicating whether two instances are equal.
    /// </summary>
    /// <param name="x">A <see cref="FileSize"/> structure.</param>
    /// <param name="y">A <see cref="FileSize"/> structure.</param>
    /// <returns>
    /// <c>true</c> if the instances are equal; otherwise, <c>false</c>.
    /// </returns>
    public static bool operator ==(FileSize x, FileSize y)
    {
      return x.Equals(y);
    }

    /// <summary>
    /// Returns a value indicating whether a specified <see cref="FileSize"/> is greater than another specified <see cref="FileSize"/>.
    /// </summary>
    /// <param name="x">A <see cref="FileSize"/> structure.</param>
    /// <param name="y">A <see cref="FileSize"/> structure.</param>
    /// <returns>
    /// <c>true</c> if instance <paramref name="x"/> is greater than instance <paramref name="y"/> ; otherwise <c>false</c>.
    /// </returns>
    public static bool operator >(FileSize x, FileSize y)
    {
      return x.CompareTo(y) > 0;
    }

    /// <summary>
    /// Returns a value indicating whether a specified <see cref="FileSize"/> is greater than or equal to another specified <see cref="FileSize"/>.
    /// </summary>
    /// <param name="x">A <see cref="FileSize"/> structure.</param>
    /// <param name="y">A <see cref="FileSize"/> structure.</param>
    /// <returns>
    /// <c>true</c> if instance <paramref name="x"/> is greater or equal to instance <paramref name="y"/> ; otherwise <c>false</c>.
    /// </returns>
    public static bool operator >=(FileSize x, FileSize y)
    {
      return x.CompareTo(y) >= 0;
    }

    /// <summary>
    /// Parses a string to create a <see cref="FileSize"/> instance.
    /// </summary>
    /// <param name="s">A string that represents a file size.</param>
    /// <returns>A FileSize equivalent to the file size contained in the specified string.</returns>
    public static FileSize Parse(string s)
    {
      FileSize result;

      // Both null and the empty string report ArgumentNullException, even though the empty string
      // is not null.
      if (string.IsNullOrEmpty(s))
      {
        throw new ArgumentNullException(nameof(s));
      }

      if (!TryParse(s, out result))
      {
        throw new ArgumentException(Resources.FileSize_ExceptionMessage_UnableToParse, nameof(s));
      }

      return result;
    }

    /// <summary>
    /// Tries to parse the specified string to create a <see cref="FileSize"/> instance.
    /// </summary>
    /// <param name="s">A string that represents a file size.</param>
    /// <param name="result">When this method returns, contains a FileSize equivalent to the file size contained in the specified string.</param>
    [SuppressMessage("ReSharper", "RedundantArgumentName")]
    [SuppressMessage("ReSharper", "RedundantNameQualifier")]
    public static bool TryParse(string s, out FileSize result)
    {
      bool success;

      // The out value is always assigned, as the language requires, and stays Empty on every
      // failure path.
      result = FileSize.Empty;

      success = false;

      if (!string.IsNullOrEmpty(s))
      {
        int units;
        int numberEnd;

        // If no non-digit, non-space character is found, the whole string is treated as the number
        // and it has no unit.
        numberEnd = s.Length;

        // first, find where content starts become text
        for (int i = 0; i < s.Length; i++)
        {
          char c;

          c = s[i];
          // A minus sign or thousands comma counts as text and ends the number early. For example,
          // "1,024 KB" stops at the comma and parses as just "1" followed by an unrecognised unit.
          if (!char.IsDigit(c) && !char.IsWhiteSpace(c))
          {
            numberEnd = i;
            break;
          }
        }

        // now find out where the text starts
        units = -1;

        // A string that starts with a non-digit has numberEnd 0, and parsing fails immediately.
        if (numberEnd > 0)
        {
          for (int i = numberEnd; i < s.Length; i++)
          {
            // Characters between the number and the first letter, such as punctuation, are
            // skipped.
            if (char.IsLetter(s[i]))
            {
              units = i;
              break;
            }
          }
        }

        // try to extract out the number of bytes
        if (numberEnd > 0)
        {
          long number;

          // The number is parsed with the invariant culture, so input does not depend on the
          // current culture. A negative number could only reach the constructor through
          // AllowLeadingSign, and the constructor would then throw.
          if (long.TryParse(s.Substring(0, numberEnd), NumberStyles.AllowLeadingWhite | NumberStyles.AllowTrailingWhite | NumberStyles.AllowLeadingSign | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out number))
          {
            ByteUnit unit;
            ByteFormat format;

            // When no unit text is present, the number is treated as plain bytes in binary format.
            // Unrecognised unit text fails the parse instead of defaulting.
            if (TryParseUnits(s, units, out unit, out format) && unit != ByteUnit.Auto)
            {
              result = new FileSize(number, unit, format);
              success = true;
            }
          }
        }
      }

      return success;
    }

    /// <summary>
    /// Returns an <see cref="int"/> indicating the whether this instance precedes, follows, or appears in the same position in the sort order as the specified value.
    /// </summary>
    /// <param name="other">An object to compare to this instance.</param>
    /// <returns>
    /// A signed number indicating the relative values of this instance and <paramref name="other"/>.
    /// </returns>
    [SuppressMessage("ReSharper", "TailRecursiveCall")]
    public int CompareTo(FileSize other)
    {
      // The comparison is by total bytes, so 1 KiB and 1024 B sort equal, while 1 KiB and 1 KB do
      // not.
      return this.TotalBytes.CompareTo(other.TotalBytes);
    }

    /// <summary>
    /// Determines whether the specified <see cref="object" />, is equal to this instance.
    /// </summary>
    /// <param name="obj">The <see cref="object" /> to compare with this instance.</param>
    /// <returns>
    /// <c>true</c> if the specified <see cref="object" /> is equal to this instance; otherwise, <c>false</c>.
    /// </returns>
    public override bool Equals(object obj)
    {
      if (obj is FileSize)
      {
        FileSize fs;

        fs = (FileSize)obj;

        return this.Equals(fs);
      }

      return false;
    }

    /// <summary>
    /// Indicates whether the current object is equal to another object of the same type.
    /// </summary>
    /// <param name="other">An object to compare with this object.</param>
    /// <returns>
    /// true if the current object is equal to the other parameter; otherwise, false.
    /// </returns>
    [SuppressMessage("ReSharper", "TailRecursiveCall")]
    public bool Equals(FileSize other)
    {
      // Equality ignores unit and format; only the byte count matters. This agrees with CompareTo
      // and GetHashCode, so sorting and hashing stay consistent.
      return this.TotalBytes == other.TotalBytes;
    }

    /// <summary>
    /// Returns a hash code for this instance.
    /// </summary>
    /// <returns>
    /// A hash code for this instance, suitable for use in hashing algorithms and data structures like a hash table.
    /// </returns>
    public override int GetHashCode()
    {
      // Hashes the same byte count that Equals compares, so instances that are equal by value land
      // in the same hash bucket.
      return this.TotalBytes.GetHashCode();
    }

    /// <summary>
    /// Returns a <see cref="string"/> that represents this instance.
    /// </summary>
    /// <returns>
    /// A <see cref="string"/> that represents this instance.
    /// </returns>
    public override string ToString()
    {
      return this.ToString(this._unit);
    }

    /// <summary>
    /// Returns a <see cref="string"/> that represents this instance.
    /// </summary>
    /// <param name="unit">The unit.</param>
    /// <returns>
    /// A <see cref="string"/> that represents this instance.
    /// </returns>
    public string ToString(ByteUnit unit)
    {
      return this.ToString(unit, this._format);
    }

    /// <summary>
    /// Returns a <see cref="string"/> that represents this instance.
    /// </summary>
    /// <param name="unit">The unit.</param>
    /// <param name="format">The format.</param>
    /// <returns>
    /// A <see cref="string"/> that represents this instance.
    /// </returns>
    [SuppressMessage("ReSharper", "TooWideLocalVariableScope")]
    public string ToString(ByteUnit unit, ByteFormat format)
    {
      // Here Auto is allowed, unlike in the constructor. It asks the formatter to choose the
      // largest unit that fits.
      if (unit < ByteUnit.Auto || unit > ByteUnit.Exa)
      {
        throw new ArgumentOutOfRangeException(nameof(unit), unit, Resources.FileSize_ExceptionMessage_UnitOutOfRange);
      }

      string result;
      ulong bytes;

      // The cast to ulong relies on the non-negative invariant. A wrapped TotalBytes would show as
      // a huge unsigned value here.
      bytes = (ulong)this.TotalBytes;

      if (format == ByteFormat.Binary)
      {
        result = FormatBinary(bytes, unit);
      }
      else if (format == ByteFormat.Decimal)
      {
        result = FormatDecimal(bytes, unit);
      }
      else
      {
        throw new ArgumentOutOfRangeException(nameof(format), format, Resources.FileSize_ExceptionMessage_FormatOutOfRange);
      }

      return result;
    }

    internal static string FormatBinary(ulong bytes, ByteUnit unit)
    {
      string result;

      // An explicit unit forces its own branch even when bytes is smaller than one unit. Auto
      // falls through in descending order to the first unit not exceeding bytes.
      if ((unit == ByteUnit.Auto && bytes >= DecimalExb) || unit == ByteUnit.Exa)
      {
        // Exact multiples print as whole numbers, such as "2 EiB". Anything else goes through
        // floating-point division and rounding.
        result = (bytes % DecimalExb == 0) ? (bytes / DecimalExb) + DecimalExbString : GetDividedString(bytes, DecimalExb, DecimalExbString);
      }
      else if ((unit == ByteUnit.Auto && bytes >= DecimalPeb) || unit == ByteUnit.Peta)
      {
        result = (bytes % DecimalPeb == 0) ? (bytes / DecimalPeb) + DecimalPebString : GetDividedString(bytes, DecimalPeb, DecimalPebString);
      }
      else if ((unit == ByteUnit.Auto && bytes >= DecimalTib) || unit == ByteUnit.Tera)
      {
        result = (bytes % DecimalTib == 0) ? (bytes / DecimalTib) + DecimalTibString : GetDividedString(bytes, DecimalTib, DecimalTibString);
      }
      else if ((unit == ByteUnit.Auto && bytes >= DecimalGib) || unit == ByteUnit.Giga)
      {
        result = (bytes % DecimalGib == 0) ? (bytes / DecimalGib) + DecimalGibString : GetDividedString(bytes, DecimalGib, DecimalGibString);
      }
      else if ((unit == ByteUnit.Auto && bytes >= DecimalMib) || unit == ByteUnit.Mega)
      {
        result = (bytes % DecimalMib == 0) ? (bytes / DecimalMib) + DecimalMibString : GetDividedString(bytes, DecimalMib, DecimalMibString);
      }
      else if ((unit == ByteUnit.Auto && bytes >= DecimalKib) || unit == ByteUnit.Kilo)
      {
        result = (bytes % DecimalKib == 0) ? (bytes / DecimalKib) + DecimalKibString : GetDividedString(bytes, DecimalKib, DecimalKibString);
      }
      else
      {
        // Values below 1 KiB print with " B". The decimal formatter uses a resource text for bytes
        // instead.
        result = (bytes) + BinaryBytesString;
      }

      return result;
    }

    internal static string FormatDecimal(ulong bytes, ByteUnit unit)
    {
      string result;

      if ((unit == ByteUnit.Auto && bytes >= DecimalExa) || unit == ByteUnit.Exa)
      {
        result = (bytes % DecimalExa == 0) ? (bytes / DecimalExa) + DecimalExaString : GetDividedString(bytes, DecimalExa, DecimalExaString);
      }
      else if ((unit == ByteUnit.Auto && bytes >= DecimalPeta) || unit == ByteUnit.Peta)
      {
        result = (bytes % DecimalPeta == 0) ? (bytes / DecimalPeta) + DecimalPetaString : GetDividedString(bytes, DecimalPeta, DecimalPetaString);
      }
      else if ((unit == ByteUnit.Auto && bytes >= DecimalTiga) || unit == ByteUnit.Tera)
      {
        result = (bytes % DecimalTiga == 0) ? (bytes / DecimalTiga) + DecimalTigaString : GetDividedString(bytes, DecimalTiga, DecimalTigaString);
      }
      else if ((unit == ByteUnit.Auto && bytes >= DecimalGiga) || unit == ByteUnit.Giga)
      {
        result = (bytes % DecimalGiga == 0) ? (bytes / DecimalGiga) + DecimalGigaString : GetDividedString(bytes, DecimalGiga, DecimalGigaString);
      }
      else if ((unit == ByteUnit.Auto && bytes >= DecimalMega) || unit == ByteUnit.Mega)
      {
        result = (bytes % DecimalMega == 0) ? (bytes / DecimalMega) + DecimalMegaString : GetDividedString(bytes, DecimalMega, DecimalMegaString);
      }
      else if ((unit == ByteUnit.Auto && bytes >= DecimalKilo) || unit == ByteUnit.Kilo)
      {
        result = (bytes % DecimalKilo == 0) ? (bytes / DecimalKilo) + DecimalKiloString : GetDividedString(bytes, DecimalKilo, DecimalKiloString);
      }
      else
      {
        // Unlike the binary path, the byte suffix here comes from resources, so it can be
        // localised.
        result = (bytes) + Resources.FileSize_BytesText;
      }

      return result;
    }

    private static string GetDividedString(ulong bytes, long value, string suffix)
    {
      double result;
      string s;

      // Division is done in double, which rounds exact byte counts at very large sizes.
      result = bytes / (double)value;

      // The format keeps up to two decimals with group separators in the current culture. For
      // example, 1536 bytes with the KiB divisor gives "1.5".
      s = result.ToString("#,##0.##");

      // This strips one trailing '0' character. With the "#,##0.##" format, the only way a string
      // can end in '0' is when the integer part ends in zero, such as "10" or "1,000", so this
      // turns "10" into "1".
      if (s[s.Length - 1] == '0')
      {
        s = s.Remove(s.Length - 1);
      }

      return s + suffix;
    }

    private static bool TryParseUnits(string s, int units, out ByteUnit unit, out ByteFormat format)
    {
      // The value -1 means TryParse found no letters, which is treated as bytes.
      if (units == -1)
      {
        unit = ByteUnit.Byte;
        format = ByteFormat.Binary;
      }
      else
      {
        string t;

        // Only trailing whitespace is removed. The text must otherwise match a known unit name
        // exactly, ignoring case.
        t = s.Substring(units).TrimEnd();

        if (string.Equals(t, WellKnownTexts.BytesText, StringComparison.OrdinalIgnoreCase))
        {
          unit = ByteUnit.Byte;
          format = ByteFormat.Binary;
        }
        else if (string.Equals(t, WellKnownTexts.KibibytesText, StringComparison.OrdinalIgnoreCase))
        {
          unit = ByteUnit.Kilo;
          format = ByteFormat.Binary;
        }
        else if (string.Equals(t, WellKnownTexts.KilobytesText, StringComparison.OrdinalIgnoreCase))
        {
          unit = ByteUnit.Kilo;
          format = ByteFormat.Decimal;
        }
        else if (string.Equals(t, WellKnownTexts.MebibytesText, StringComparison.OrdinalIgnoreCase))
        {
          unit = ByteUnit.Mega;
          format = ByteFormat.Binary;
        }
        else if (string.Equals(t, WellKnownTexts.MegabytesText, StringComparison.OrdinalIgnoreCase))
        {
          unit = ByteUnit.Mega;
          format = ByteFormat.Decimal;
        }
        else if (string.Equals(t, WellKnownTexts.GibibytesText, StringComparison.OrdinalIgnoreCase))
        {
          unit = ByteUnit.Giga;
          format = ByteFormat.Binary;
        }
        else if (string.Equals(t, WellKnownTexts.GigabytesText, StringComparison.OrdinalIgnoreCase))
        {
          unit = ByteUnit.Giga;
          format = ByteFormat.Decimal;
        }
        else if (string.Equals(t, WellKnownTexts.TibibytesText, StringComparison.OrdinalIgnoreCase))
        {
          unit = ByteUnit.Tera;
          format = ByteFormat.Binary;
        }
        else if (string.Equals(t, WellKnownTexts.TerabytesText, StringComparison.OrdinalIgnoreCase))
        {
          unit = ByteUnit.Tera;
          format = ByteFormat.Decimal;
        }
        else if (string.Equals(t, WellKnownTexts.PebibytesText, StringComparison.OrdinalIgnoreCase))
        {
          unit = ByteUnit.Peta;
          format = ByteFormat.Binary;
        }
        else if (string.Equals(t, WellKnownTexts.PetabytesText, StringComparison.OrdinalIgnoreCase))
        {
          unit = ByteUnit.Peta;
          format = ByteFormat.Decimal;
        }
        else if (string.Equals(t, WellKnownTexts.ExibibytesText, StringComparison.OrdinalIgnoreCase))
        {
          unit = ByteUnit.Exa;
          format = ByteFormat.Binary;
        }
        else if (string.Equals(t, WellKnownTexts.ExabytesText, StringComparison.OrdinalIgnoreCase))
        {
          unit = ByteUnit.Exa;
          format = ByteFormat.Decimal;
        }
        else
        {
          // Unknown text maps to Auto, which the return value and TryParse both treat as failure.
          unit = ByteUnit.Auto;
          format = ByteFormat.Binary;
        }
      }

      return unit != ByteUnit.Auto;
    }
    #endregion Methods
  }
}
