/*
 * Turns list view columns and LinkInfo properties into display strings. GetTitle gives the header
 * text for a column, and GetValue gives the cell text for one link in that column. Many fields
 * show an empty string rather than a default value: zero HTTP status, zero length, no skip reason,
 * no relationship and missing timestamps. Any column not listed gets an empty string from both
 * methods.
 */
using System;
using System.Globalization;
using Cyotek.Net.Http;

namespace Cyotek.Web.Crawler.Ui
{
  /// <summary>
  /// Provides support methods for converting properties of a <see cref="LinkInfo"/> instance to string representations.
  /// </summary>
  public static class LinkInfoTextSupport
  {
    #region Methods

    /// <summary>
    /// Maps each column to a fixed caption; for example, ContentLength is headed "Size".
    /// </summary>
    public static string GetTitle(LinkInfoListViewColumn column)
    {
      string text;

      switch (column)
      {
        case LinkInfoListViewColumn.Uri:
          text = "URL";
          break;

        case LinkInfoListViewColumn.Title:
          text = "Title";
          break;

        case LinkInfoListViewColumn.Description:
          text = "Description";
          break;

        case LinkInfoListViewColumn.HttpStatus:
          text = "HTTP Status";
          break;

        case LinkInfoListViewColumn.HttpStatusDescription:
          text = "HTTP Status Description";
          break;

        case LinkInfoListViewColumn.ContentType:
          text = "Content type";
          break;

        case LinkInfoListViewColumn.Error:
          text = "Error";
          break;

        case LinkInfoListViewColumn.SkipReason:
          text = "Skip Reason";
          break;

        case LinkInfoListViewColumn.ContentLength:
          text = "Size";
          break;

        case LinkInfoListViewColumn.Source:
          text = "Source";
          break;

        case LinkInfoListViewColumn.Status:
          text = "Status";
          break;

        case LinkInfoListViewColumn.LastModified:
          text = "Last Modified";
          break;

        case LinkInfoListViewColumn.Distance:
          text = "Distance";
          break;

        case LinkInfoListViewColumn.ScanIndex:
          text = "Scan Index";
          break;

        case LinkInfoListViewColumn.LastDownloaded:
          text = "Last Downloaded";
          break;

        case LinkInfoListViewColumn.Excluded:
          text = "Excluded";
          break;

        case LinkInfoListViewColumn.RedirectsTo:
          text = "Redirects To";
          break;

        case LinkInfoListViewColumn.Id:
          text = "Id";
          break;

        case LinkInfoListViewColumn.Level:
          text = "Level";
          break;

        case LinkInfoListViewColumn.Relationship:
          text = "Relationship";
          break;

        case LinkInfoListViewColumn.LocalFile:
          text = "Local File";
          break;

        // Unlisted columns get an empty header rather than an exception.
        default:
          text = string.Empty;
          break;
      }

      return text;
    }

    /// <summary>
    /// Reads the property matching the column and formats it; several cases pass a property through
    /// directly, so the result may be null.
    /// </summary>
    public static string GetValue(LinkInfo link, LinkInfoListViewColumn column)
    {
      string value;

      switch (column)
      {
        case LinkInfoListViewColumn.Uri:
          value = UriHelpers.ToRawString(link.Uri);
          break;

        case LinkInfoListViewColumn.Title:
          value = link.DocumentTitle;
          break;

        case LinkInfoListViewColumn.Description:
          value = link.Description;
          break;

        case LinkInfoListViewColumn.HttpStatus:
          // A zero status is shown blank instead of "0". Otherwise the numeric code is written
          // with invariant culture, so 404 becomes "404".
          value = link.HttpStatus != 0 ? ((int)link.HttpStatus).ToString(CultureInfo.InvariantCulture) : string.Empty;
          break;

        case LinkInfoListViewColumn.HttpStatusDescription:
          // This uses the same zero test as the HttpStatus column, so both cells are blank or both
          // are filled.
          value = link.HttpStatus != 0 ? HttpClient.GetStatusDesription(link.HttpStatus) : string.Empty;
          break;

        case LinkInfoListViewColumn.ContentType:
          value = link.ContentType;
          break;

        case LinkInfoListViewColumn.Error:
          value = link.ErrorText;
          break;

        case LinkInfoListViewColumn.SkipReason:
          value = link.SkipReason != SkipReason.None ? link.SkipReason.GetEnumDescription() : string.Empty;
          break;

        case LinkInfoListViewColumn.ContentLength:
          // FileSize handles the formatting, and zero length gives a blank cell.
          value = link.ContentLength != 0 ? new FileSize(link.ContentLength).ToString() : string.Empty;
          break;

        case LinkInfoListViewColumn.Source:
          // For HTML sources, the tag enum name is upper-cased and " Element" is appended, so a
          // tag named Img gives "IMG Element". Interning lets every row with the same tag share
          // one string instance.
          value = link.Source == UriSource.Html
            ? string.Intern($"{link.SourceTag.ToString().ToUpperInvariant()} Element")
            : link.Source.GetEnumDescription();
          break;

        case LinkInfoListViewColumn.Status:
          // An Ignored skip reason overrides Action and reads "Not Downloaded".
          value = link.SkipReason == SkipReason.Ignored ? "Not Downloaded" : link.Action.GetEnumDescription();
          break;

        case LinkInfoListViewColumn.LastModified:
          // The "G" format follows the current culture, unlike the numeric columns that use
          // invariant culture.
          value = link.LastModifiedTimestamp.HasValue ? link.LastModifiedTimestamp.Value.ToString("G") : string.Empty;
          break;

        case LinkInfoListViewColumn.LastDownloaded:
          value = link.LastDownloaded.HasValue ? link.LastDownloaded.Value.ToString("G") : string.Empty;
          break;

        case LinkInfoListViewColumn.Distance:
          value = link.Distance.ToString(CultureInfo.InvariantCulture);
          break;

        case LinkInfoListViewColumn.Excluded:
          value = link.Excluded.ToYesNoString();
          break;

        case LinkInfoListViewColumn.ScanIndex:
          value = link.ScanIndex.ToString(CultureInfo.InvariantCulture);
          break;

        case LinkInfoListViewColumn.RedirectsTo:
          // A link marked as a redirect whose RedirectsTo is null yields null rather than an empty
          // string.
          value = link.IsRedirect ? link.RedirectsTo?.Uri.ToRawString() : string.Empty;
          break;

        case LinkInfoListViewColumn.Id:
          value = link.Id.ToString();
          break;

        case LinkInfoListViewColumn.Relationship:
          value = link.Relationship != HostRelationship.None ? link.Relationship.GetEnumDescription() : string.Empty;
          break;

        case LinkInfoListViewColumn.Level:
          // Level and Id use the default ToString, so their formatting follows the current culture
          // or the type's own rules.
          value = link.Level.ToString();
          break;

        case LinkInfoListViewColumn.LocalFile:
          // The path is shown relative to the base folder taken from the owning crawler's
          // settings.
          value = Cyotek.IO.Path.GetRelativeFileName(link.Owner.Settings.GetBaseFolder(), link.LocalFileName);
          break;

        // Unknown columns yield an empty cell, which matches the empty header from GetTitle.
        default:
          value = string.Empty;
          break;
      }

      return value;
    }

    #endregion
  }
}
