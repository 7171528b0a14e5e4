/*
 * Writes a link collection to a delimited text file, one line per link and one field per chosen
 * column, with an optional header row of column titles. The constructors fix the column list and
 * link collection, and the public properties set the separator and whether a header is written
 * before ExportToCsv runs. Every field, header or value, goes through ToXsvString with the current
 * separator.
 */
#region +Using Directives

using System;
using System.IO;
using System.Text;

#endregion

namespace Cyotek.Web.Crawler.Ui
{
  public sealed class LinkMapExporter
  {
    #region Fields

    /// <summary>
    /// Column order the one-argument constructor uses; header titles and row fields follow it.
    /// </summary>
    private static readonly LinkInfoListViewColumn[] _defaultColumns =
    {
      LinkInfoListViewColumn.Uri,
      LinkInfoListViewColumn.HttpStatus,
      LinkInfoListViewColumn.HttpStatusDescription,
      LinkInfoListViewColumn.ContentType,
      LinkInfoListViewColumn.ContentLength,
      LinkInfoListViewColumn.Error,
      LinkInfoListViewColumn.Title,
      LinkInfoListViewColumn.Description,
      LinkInfoListViewColumn.Source,
      LinkInfoListViewColumn.SkipReason,
      LinkInfoListViewColumn.ScanIndex,
      LinkInfoListViewColumn.RedirectsTo,
      LinkInfoListViewColumn.LastModified,
      LinkInfoListViewColumn.LastDownloaded,
      LinkInfoListViewColumn.Excluded
    };

    private readonly LinkInfoListViewColumn[] _columns;

    private readonly LinkInfoCollection _linkMap;

    #endregion

    #region Properties

    public bool WriteHeaderRow { get; set; }

    public char SeparatorChar { get; set; }
    #endregion

    #region Constructors

    /// <summary>
    /// The separator starts as a comma and the header row is on. The columns array is kept as the
    /// given reference.
    /// </summary>
    public LinkMapExporter(LinkInfoCollection linkMap, LinkInfoListViewColumn[] columns)
    {
      _linkMap = linkMap;
      this.SeparatorChar = ',';
      _columns = columns;
      this.WriteHeaderRow = true;
    }

    public LinkMapExporter(LinkInfoCollection linkMap)
      : this(linkMap, _defaultColumns)
    {
    }

    #endregion

    #region Instance Methods

    public void ExportToCsv(string fileName)
    {
      // All writing happens in the callback passed to TempFile.SaveFile, into a UTF-8 stream on
      // the path that callback receives.
      Cyotek.IO.TempFile.SaveFile(fileName, x => { using (FileStream fs = File.Create(x))
       using (StreamWriter writer = new StreamWriter(fs, Encoding.UTF8))
       {
         int i;
         StringBuilder line;

         line = new StringBuilder(2048);

         // write header row
         if (this.WriteHeaderRow)
         {
           for (i = 0; i < _columns.Length; i++)
           {
             // The separator goes before every field but the first, so three fields a, b, c give
             // "a,b,c" with no trailing separator.
             if (i > 0)
             {
               line.Append(this.SeparatorChar);
             }

             line.Append(LinkInfoTextSupport.GetTitle(_columns[i]).ToXsvString(this.SeparatorChar));
           }

           writer.WriteLine(line.ToString());
         }

         // If the collection is empty, the output holds only the header row, or nothing when
         // WriteHeaderRow is false.
         foreach (LinkInfo link in _linkMap)
         {
           // Setting Length to zero clears the previous row so one builder can be reused.
           line.Length = 0;

           for (i = 0; i < _columns.Length; i++)
           {
             if (i > 0)
             {
               line.Append(this.SeparatorChar);
             }

             string value;

             value = LinkInfoTextSupport.GetValue(link, _columns[i]);
             line.Append(value.ToXsvString(this.SeparatorChar));
           }

           writer.WriteLine(line.ToString());
         }
       } });
    }

    #endregion
  }
}
