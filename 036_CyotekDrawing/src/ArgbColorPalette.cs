using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using Cyotek.Collections;

namespace Cyotek.Drawing
{
  /// <summary>
  /// Represents a palette
  /// </summary>
  public class ArgbColorPalette : IEnumerable<ArgbColor>
  {
    #region Instance Fields

    private ArgbColor[] _entries;

    #endregion Instance Fields

    #region Constructors

    /// <summary>
    /// A null or empty array yields the shared empty array, so the loop runs zero times and never
    /// indexes a null palette.
    /// </summary>
    public ArgbColorPalette(int[] palette)
    {
      _entries = palette != null && palette.Length > 0 ? new ArgbColor[palette.Length] : EmptyArray<ArgbColor>.Empty;

      for (int i = 0; i < _entries.Length; i++)
      {
        _entries[i] = new ArgbColor(palette[i]);
      }
    }

    public ArgbColorPalette(ArgbColor[] palette)
    {
      _entries = palette != null && palette.Length > 0 ? new ArgbColor[palette.Length] : EmptyArray<ArgbColor>.Empty;

      if (palette != null && palette.Length > 0)
      {
        _entries = new ArgbColor[palette.Length];

        // The entries are copied into the palette's own array, so later writes to the caller's
        // array do not change the palette.
        System.Array.Copy(palette, _entries, palette.Length);
      }
    }

    public ArgbColorPalette(Color[] palette)
    {
      _entries = palette != null && palette.Length > 0 ? new ArgbColor[palette.Length] : EmptyArray<ArgbColor>.Empty;

      if (palette != null && palette.Length > 0)
      {
        _entries = new ArgbColor[palette.Length];

        for (int i = 0; i < palette.Length; i++)
        {
          _entries[i] = new ArgbColor(palette[i]);
        }
      }
    }

    public ArgbColorPalette(IEnumerable<ArgbColor> palette)
    {
      // A null sequence gives an empty palette rather than throwing.
      _entries = palette != null ? palette.ToArray() : EmptyArray<ArgbColor>.Empty;
    }

    public ArgbColorPalette(IEnumerable<Color> palette)
    {
      if (palette != null)
      {
        // The sequence is enumerated once, so the count and the converted entries come from the
        // same pass.
        Color[] colors = palette.ToArray();
        int count = colors.Length;

        _entries = new ArgbColor[count];

        for (int i = 0; i < count; i++)
        {
          _entries[i] = new ArgbColor(colors[i]);
        }
      }
      else
      {
        _entries = EmptyArray<ArgbColor>.Empty;
      }
    }

    #endregion Constructors

    #region Properties

    public int Count
    {
      get { return _entries.Length; }
    }

    public ArgbColor this[int index]
    {
      // Out-of-range indexes throw IndexOutOfRangeException, from the array itself.
      get { return _entries[index]; }
      set { _entries[index] = value; }
    }

    #endregion Properties

    #region Methods

    public ArgbColorPalette Clone()
    {
      // ToArray returns a copy and the constructor copies again, so the clone never shares storage
      // with this palette.
      return new ArgbColorPalette(this.ToArray());
    }

    /// <summary>Determines whether the palette contains a color</summary>
    /// <param name="color">The color to locate</param>
    /// <returns><c>true</c> if the color is found; otherwise <c>false</c></returns>
    public bool Contains(ArgbColor color)
    {
      return this.IndexOf(color) != -1;
    }

    /// <summary>Determines whether the palette contains a color</summary>
    /// <param name="color">The color to locate</param>
    /// <returns><c>true</c> if the color is found; otherwise <c>false</c></returns>
    public bool Contains(Color color)
    {
      return this.IndexOf(color) != -1;
    }

    public void CopyTo(ArgbColor[] newTable)
    {
      // Throws if newTable is null or shorter than Count.
      _entries.CopyTo(newTable, 0);
    }

    /// <summary>Returns the matching index for a color</summary>
    /// <param name="color">The color to locate</param>
    /// <returns>-1 if not found</returns>
    public int IndexOf(Color color)
    {
      return this.IndexOf(new ArgbColor(color));
    }

    /// <summary>Returns the matching index for a color</summary>
    /// <param name="color">The color to locate</param>
    /// <returns>-1 if not found</returns>
    public int IndexOf(ArgbColor color)
    {
      int index;

      index = -1;

      // Returns the first match, so later duplicates of the same color are never reported.
      for (int i = 0; i < _entries.Length; i++)
      {
        if (_entries[i] == color)
        {
          index = i;

          break;
        }
      }

      return index;
    }

    public void Resize(int size)
    {
      int minSize;

      minSize = this._entries.Length;
      // A size equal to Count is accepted and only reallocates the array. Smaller sizes throw.
      if (size < minSize)
      {
        throw new System.ArgumentException("Size must be greater than the existing palette size.", nameof(size));
      }

      ArgbColor[] newEntries;

      newEntries = new ArgbColor[size];

      this.CopyTo(newEntries);

      // New slots past the old count are filled with black, e.g. resizing 4 entries to 6 sets
      // entries 4 and 5.
      for (int i = minSize; i < size; i++)
      {
        newEntries[i] = ArgbColor.Black;
      }

      _entries = newEntries;
    }

    public ArgbColor[] ToArray()
    {
      ArgbColor[] result;

      result = new ArgbColor[_entries.Length];
      System.Array.Copy(_entries, result, result.Length);

      return result;
    }

    /// <summary>Returns an enumerator that iterates through the collection.</summary>
    /// <returns>A <see cref="T:System.Collections.Generic.IEnumerator`1"></see> that can be used to iterate through the collection.</returns>
    public IEnumerator<ArgbColor> GetEnumerator()
    {
      // Reads the field on every step, so indexer writes and a Resize during enumeration show up
      // in the remaining items.
      for (int i = 0; i < _entries.Length; i++)
      {
        yield return _entries[i];
      }
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
      return this.GetEnumerator();
    }

    #endregion Methods
  }
}
