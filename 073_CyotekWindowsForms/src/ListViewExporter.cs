/*
 * Exports a ListView to a delimited text file, by default comma-separated with a header row.
 * SaveToFile passes WriteStream to TempFile.SaveFile, which calls it with a file name. WriteStream
 * optionally writes one header row from the column headers, then one row per item. ColumnIndexes
 * selects which columns go out and in what order. One StringBuilder is shared by all rows and must
 * be emptied before each is built.
 */
using System.IO;
using System.Text;
using System.Windows.Forms;
using Cyotek.IO;
using Cyotek.Text;

namespace Cyotek.Windows.Forms
{
  internal sealed class ListViewExporter
  {
    #region Fields

    private readonly System.Windows.Forms.ListView _listView;

    #endregion Fields

    #region Constructors

    /// <summary>
    /// The mapping is kept as given, not copied.
    /// </summary>
    public ListViewExporter(System.Windows.Forms.ListView listView, int[] mapping)
    {
      _listView = listView;
      this.ColumnIndexes = mapping;
      this.Separator = ',';
      this.IncludeHeader = true;
    }

    #endregion Constructors

    #region Properties

    /// <summary>
    /// Each entry indexes both Columns, for the header, and SubItems, for rows; an entry at or
    /// beyond an item's subitem count makes that row throw.
    /// </summary>
    public int[] ColumnIndexes { get; set; }

    public char Separator { get; set; }

    public bool IncludeHeader { get; set; }

    #endregion Properties

    #region Public Methods

    public void SaveToFile(string fileName)
    {
      TempFile.SaveFile(fileName, this.WriteStream);
    }

    #endregion Public Methods

    #region Private Methods

    /// <summary>
    /// A separator goes before every field but the first; with ColumnIndexes {2, 0} and ',' a row
    /// reads as subitem 2, a comma, then subitem 0.
    /// </summary>
    private void Write(StreamWriter writer, StringBuilder builder, ListViewItem item)
    {
      int index;

      index = 0;
      while (index < this.ColumnIndexes.Length)
      {
        if (index > 0)
        {
          builder.Append(this.Separator);
        }

        // ToXsvString is given the separator so a value containing it can still be read back as
        // one field.
        builder.Append(item.SubItems[this.ColumnIndexes[index]].Text.ToXsvString(this.Separator));

        index++;
      }
      // The builder must be empty on entry, since its whole content is written as the row.
      writer.WriteLine(builder.ToString());
    }

    private void WriteColumns(StreamWriter writer, StringBuilder builder)
    {
      ListView.ColumnHeaderCollection columns;
      int index;

      columns = _listView.Columns;
      index = 0;

      while (index < this.ColumnIndexes.Length)
      {
        if (index > 0)
        {
          builder.Append(this.Separator);
        }

        // Header text goes through the same escaping as the item rows.
        builder.Append(columns[this.ColumnIndexes[index]].Text.ToXsvString(this.Separator));

        index++;
      }

      writer.WriteLine(builder.ToString());
    }

    private void WriteStream(string fileName)
    {
      using (FileStream fileStream = System.IO.File.Create(fileName))
      {
        using (StreamWriter writer = new StreamWriter(fileStream, CyotekEncoding.UTF8WithoutBom))
        {
          StringBuilder stringBuilder;

          // Built once and reused for every row.
          stringBuilder = new StringBuilder(2048);

          if (this.IncludeHeader)
          {
            // Written first, while the builder is still empty, so no reset is needed here.
            this.WriteColumns(writer, stringBuilder);
          }

          for (int index = 0; index < _listView.Items.Count; index++)
          {
            ListViewItem item;

            // Without this reset each row would also carry the text of every row before it.
            stringBuilder.Length = 0;
            item = _listView.Items[index];

            this.Write(writer, stringBuilder, item);
          }
        }
      }
    }

    #endregion Private Methods
  }
}
