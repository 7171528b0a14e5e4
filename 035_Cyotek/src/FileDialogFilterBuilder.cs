using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;
using Cyotek.Collections;

namespace Cyotek
{
  /// <summary>
  /// Provides a utility class for creating a filter string for a file dialog, such as <see cref="System.Windows.Forms.OpenFileDialog"/> or <see cref="System.Windows.Forms.SaveFileDialog"/>.
  /// </summary>
  public class FileDialogFilterBuilder : IEnumerable<string>
  {
    #region Constants

    private static readonly char[] _semicolonSeparator = new[] { ';' };

    private static readonly char[] _separator = new[] {'|'};

    #endregion Constants

    #region Fields

    /// <summary>
    /// Each entry pairs display text (Head) with a semicolon-separated mask list (Tail). List order
    /// is the order shown in the dialog.
    /// </summary>
    private readonly List<PairedKey<string, string>> _entries;

    #endregion Fields

    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="FileDialogFilterBuilder" /> class.
    /// </summary>
    public FileDialogFilterBuilder()
    {
      this._entries = new List<PairedKey<string, string>>();
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="FileDialogFilterBuilder" /> class.
    /// </summary>
    /// <param name="filter">The filter.</param>
    public FileDialogFilterBuilder(string filter)
      : this()
    {
      this.Add(filter);
    }

    #endregion Constructors

    #region Properties

    /// <summary>
    /// Gets the number of filters configured in this instance
    /// </summary>
    /// <value>
    /// The number of filters.
    /// </value>
    public int Count => this._entries.Count;

    /// <summary>
    /// Gets or sets the built file dialog filter string.
    /// </summary>
    /// <value>
    /// The filter.
    /// </value>
    public string Filter
    {
      get
      {
        StringBuilder result;

        result = StringBuilderCache.Acquire();

        for(int i = 0; i < this._entries.Count; i++)
        {
          PairedKey<string, string> entry;

          entry = this._entries[i];

          // Produces "Text|masks|Text|masks", which is the pipe-separated pair format the Windows
          // Forms file dialogs expect.
          if(i > 0)
          {
            result.Append('|');
          }

          result.Append(entry.Head);
          result.Append('|');
          result.Append(entry.Tail);
        }

        return StringBuilderCache.GetStringAndRelease(result);
      }
    }

    /// <summary>
    /// Gets the <see cref="string" /> at the specified index.
    /// </summary>
    /// <value>
    /// The <see cref="string" />.
    /// </value>
    public string this[int index]
    {
      get
      {
        PairedKey<string, string> entry;

        entry = this._entries[index];

        // Returns the head, then " (", then the masks, with no closing parenthesis.
        return entry.Head + @" (" + entry.Tail;
      }
    }

    #endregion Properties

    #region Methods

    /// <summary>
    /// Creates a combined filter from a series of masks.
    /// </summary>
    /// <param name="filters">The filters.</param>
    public static string Combine(params string[] filters) => Combine(FileDialogFilterBuilderOptions.AddAllFiles | FileDialogFilterBuilderOptions.AddCombined, filters);

    /// <summary>
    /// Creates a combined filter from a series of masks.
    /// </summary>
    /// <param name="options">The options.</param>
    /// <param name="filters">The filters.</param>
    public static string Combine(FileDialogFilterBuilderOptions options, params string[] filters)
    {
      FileDialogFilterBuilder builder;

      builder = new FileDialogFilterBuilder();

      foreach(string filter in filters)
      {
        builder.Add(filter);
      }

      // "All files" is added before the combined entry is built, so the combined entry excludes
      // the bare "*" that AddCombined filters out.
      if((options & FileDialogFilterBuilderOptions.AddAllFiles) != 0)
      {
        builder.AddAllFiles();
      }

      if((options & FileDialogFilterBuilderOptions.AddCombined) != 0)
      {
        builder.AddCombined();
      }

      // The combined entry is inserted at index 0, so it becomes the first filter shown.
      return builder.ToString();
    }

    /// <summary>
    /// Guesses the most appropriate filter index for the specified file and filter.
    /// </summary>
    /// <param name="fileName">Name of the file.</param>
    /// <param name="filter">The filter.</param>
    [System.Diagnostics.CodeAnalysis.SuppressMessage("ReSharper", "TooWideLocalVariableScope")]
    public static int GetFilterIndex(string fileName, string filter)
    {
      int result = 0;

      if(!string.IsNullOrEmpty(fileName) && !string.IsNullOrEmpty(filter))
      {
        string extension;
        int start;
        int filterIndex;

        start = -1;
        // For example, "a.png" becomes "*.png". A file name with no extension gives "*", which
        // matches any mask ending in '*'.
        extension = "*" + Path.GetExtension(fileName);
        filterIndex = 0;

        do
        {
          // Search starts after each '|'. The result is 1-based, matching FileDialog.FilterIndex,
          // and 0 means no match.
          start = filter.IndexOf('|', start + 1);

          if(start != -1)
          {
            int end;

            filterIndex++;

            end = filter.IndexOf('|', start + 1);

            if(end == -1)
            {
              end = filter.Length;
            }

            if(end - (start + 1) > 0)
            {
              string filterPart;

              filterPart = filter.Substring(start + 1, end - (start + 1));
              // Jumps to the closing pipe so that the next IndexOf starts past this mask. Clamping
              // to Length - 1 avoids searching beyond the end of the string.
              start = Math.Min(end, filter.Length - 1);

              // An exact single-mask match wins immediately, and start = -1 ends the loop. A
              // partial match only records the index and keeps searching, so a later partial match
              // replaces it.
              if(string.Equals(filterPart, extension, StringComparison.OrdinalIgnoreCase))
              {
                result = filterIndex;
                start = -1;
              }
              else if(filterPart.EndsWith(extension, StringComparison.OrdinalIgnoreCase) || filterPart.IndexOf(extension + ";", StringComparison.OrdinalIgnoreCase) != -1)
              {
                result = filterIndex;
              }
            }
          }
        }
        while(start != -1);
      }

      return result;
    }

    /// <summary>
    /// Adds a filter, where the supplied text contains a formatted filter.
    /// </summary>
    /// <param name="name">The name.</param>
    /// <param name="extensions">The extensions.</param>
    public void Add(string name, IEnumerable<string> extensions)
    {
      this.Add(name, extensions, true);
    }

    /// <summary>
    /// Adds a filter, where the supplied text contains a formatted filter.
    /// </summary>
    /// <param name="name">The name.</param>
    /// <param name="extensions">The extensions.</param>
    /// <param name="expandText">if set to <c>true</c> the formatted text portion will be generated.</param>
    public void Add(string name, IEnumerable<string> extensions, bool expandText)
    {
      // Appends at the end. AddFilter also first removes any existing entry whose text starts with
      // the same name.
      this.AddFilter(this._entries.Count, name, extensions, expandText);
    }

    /// <summary>
    /// Adds a filter, where the supplied text contains a formatted filter.
    /// </summary>
    /// <param name="name">The name.</param>
    /// <param name="extensions">The extensions.</param>
    public void Add(string name, string[] extensions)
    {
      this.Add(name, extensions, true);
    }

    /// <summary>
    /// Adds a filter, where the supplied text contains a formatted filter.
    /// </summary>
    /// <param name="name">The name.</param>
    /// <param name="extensions">The extensions.</param>
    /// <param name="expandText">if set to <c>true</c> the formatted text portion will be generated.</param>
    public void Add(string name, string[] extensions, bool expandText)
    {
      this.AddFilter(this._entries.Count, name, extensions, expandText);
    }

    /// <summary>
    /// Adds a filter, where the supplied text contains a formatted filter.
    /// </summary>
    /// <param name="text">The text.</param>
    /// <param name="masks">The masks.</param>
    public void Add(string text, string masks)
    {
      this.AddFilter(this._entries.Count, text, masks);
    }

    /// <summary>
    /// Adds a filter, where the supplied text contains a formatted filter.
    /// </summary>
    /// <param name="filter">The text.</param>
    public void Add(string filter)
    {
      this.ParseFilter(this._entries.Count, filter);
    }

    /// <summary>
    /// Adds an "All files" entry.
    /// </summary>
    public void AddAllFiles()
    {
      this.Add(@"All Files (*.*)|*.*");
    }

    /// <summary>
    /// Adds a "Combined" filter, that is a single filter entry that contains all files specified by other filter entries.
    /// </summary>
    public void AddCombined()
    {
      this.AddCombined(@"All Files");
    }

    /// <summary>
    /// Adds a "Combined" filter, that is a single filter entry that contains all files specified by other filter entries.
    /// </summary>
    /// <param name="text">The text.</param>
    public void AddCombined(string text)
    {
      List<string> extensions;

      extensions = new List<string>(this._entries.Count);

      for(int i = 0; i < this._entries.Count; i++)
      {
        PairedKey<string, string> entry;

        entry = this._entries[i];

        if(!string.IsNullOrEmpty(entry.Tail))
        {
          // Extensions are collected from every existing entry's masks. Duplicates are skipped,
          // and so is the bare "*" produced by "*.*".
          foreach(string x in entry.Tail.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
          {
            string item;

            // For a mask like "*.png", TextFromFilter finds no '(' and only trims, so the whole
            // mask is collected.
            item = TextFromFilter(x);

            if(item != @"*")
            {
              if(!extensions.Contains(item))
              {
                extensions.Add(item);
              }
            }
          }
        }
      }

      if(extensions.Count != 0)
      {
        // The list is sorted with the default comparer, so the combined entry lists masks in
        // culture-sensitive order.
        extensions.Sort();
        this.AddFilter(0, text, extensions, true);
      }
    }

    /// <summary>
    /// Returns an enumerator that iterates through the collection.
    /// </summary>
    /// <returns>
    /// A <see cref="IEnumerator" /> that can be used to iterate through the collection.
    /// </returns>
    public IEnumerator<string> GetEnumerator()
    {
      for(int i = 0; i < this._entries.Count; i++)
      {
        yield return this[i];
      }
    }

    /// <summary>
    /// Removes the specified name.
    /// </summary>
    /// <param name="name">The name.</param>
    public void Remove(string name)
    {
      name = TextFromFilter(name);

      // Iterates backwards so that RemoveAt does not shift entries that have not been visited yet.
      for(int i = this._entries.Count; i > 0; i--)
      {
        // This is a prefix match ignoring case. Removing "Image" also removes "Images" or "Image
        // Files".
        if(this._entries[i - 1].Head.StartsWith(name, StringComparison.OrdinalIgnoreCase))
        {
          this._entries.RemoveAt(i - 1);
        }
      }
    }

    /// <summary>
    /// Returns the <see cref="System.String" /> that represents this instance.
    /// </summary>
    /// <returns>
    /// A <see cref="System.String" /> that represents this instance.
    /// </returns>
    public override string ToString()
    {
      return this.Filter;
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
      return this.GetEnumerator();
    }

    private static string ExtensionFromFilter(string filter)
    {
      int separator;

      separator = filter.LastIndexOf('.');
      if(separator != -1)
      {
        filter = filter.Substring(separator + 1);
      }

      return filter.Trim();
    }

    private static string TextFromFilter(string filter)
    {
      int expand;

      expand = filter.IndexOf('(');
      if(expand != -1)
      {
        // Assumes a space before '('. "Text (x)" gives "Text". If '(' is at index 0, expand - 1 is
        // -1 and Substring throws.
        filter = filter.Substring(0, expand - 1);
      }

      return filter.Trim();
    }

    private void AddFilter(int index, string text, IEnumerable<string> extensions, bool expand)
    {
      string masks;

      StringBuilder masksBuilder;

      masksBuilder = StringBuilderCache.Acquire();

      foreach(string extension in extensions)
      {
        if(masksBuilder.Length != 0)
        {
          masksBuilder.Append(';');
        }

        // Indexing at 0 throws on an empty extension string. A leading dot is accepted, so "png"
        // and ".png" both give "*.png"; a mask such as "*.png" (a file type's, or one collected by
        // AddCombined) is kept as it is.
        masksBuilder.Append(extension.StartsWith("*.") ? string.Empty : extension[0] == '.' ? "*" : "*.");
        masksBuilder.Append(extension);
      }

      masks = StringBuilderCache.ToStringAndRelease(masksBuilder);
      // The shown mask list is cut to 50 characters by the Truncate extension, while the stored
      // masks stay complete.
      text += expand ? (" (" + masks.Truncate(50) + ")") : string.Empty;

      this.AddFilter(index, text, masks);
    }

    private void AddFilter(int index, string text, string masks)
    {
      // Removing by prefix before inserting keeps names unique. Re-adding a filter replaces the
      // old entry instead of duplicating it.
      this.Remove(text);

      // Clamps the index so that Insert never throws when the index is past the end, since the
      // Remove above may have shrunk the list.
      if(index > this._entries.Count)
      {
        index = this._entries.Count;
      }

      this._entries.Insert(index, new PairedKey<string, string>(text, masks));
    }

    private void ParseFilter(int index, string filter)
    {
      string[] filterParts;

      // formatted as Name|*.ext;*.ext
      filterParts = filter.Split(_separator, StringSplitOptions.RemoveEmptyEntries);

      for(int i = 0; i < filterParts.Length; i += 2)
      {
        string text;
        string[] masks;
        string[] extensions;

        text = TextFromFilter(filterParts[i]);
        // An odd number of parts makes i + 1 past the end, which throws IndexOutOfRangeException.
        masks = filterParts[i + 1].Split(_semicolonSeparator, StringSplitOptions.RemoveEmptyEntries);

        extensions = new string[masks.Length];

        for(int j = 0; j < extensions.Length; j++)
        {
          // Keeps only the text after the last dot, so "*.tar.gz" becomes "gz", and AddFilter
          // rebuilds it as "*.gz".
          extensions[j] = ExtensionFromFilter(masks[j]);
        }

        this.AddFilter(index, text, extensions, true);
        // Consecutive pairs are inserted in their original order, starting at the requested index.
        index++;
      }
    }
    #endregion Methods
  }
}
