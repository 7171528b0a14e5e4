/*
 * Collects the outcome of a whole export: an overall success flag, the time the result was
 * created, the generated class names, and one ExportFileResult each for the HTML, sprite and CSS
 * files. The three file results are created up front, so they are non-null unless replaced.
 */
using System;
using System.ComponentModel;

namespace Cyotek.Spriter
{
  [TypeConverter(typeof(ExpandableObjectConverter))]
  public class ExportResult
  {
    #region Private Members

    private string[] _classes;
    private ExportFileResult _css;
    private ExportFileResult _html;
    private ExportFileResult _sprite;
    private bool _success;
    private DateTime _timestamp;

    #endregion

    #region Constructors

    public ExportResult()
    {
      // The timestamp is taken in UTC when the result is constructed, not when the export
      // finishes.
      this.Timestamp = DateTime.UtcNow;
      this.Html = new ExportFileResult(FileType.Html);
      this.Sprite = new ExportFileResult(FileType.Sprite);
      this.Css = new ExportFileResult(FileType.Css);
    }

    #endregion

    #region Public Properties

    /// <summary>
    /// Classes stays null until the exporter assigns it.
    /// </summary>
    public string[] Classes
    {
      get { return this._classes; }
      set { this._classes = value; }
    }

    public ExportFileResult Css
    {
      get { return this._css; }
      set { this._css = value; }
    }

    public ExportFileResult Html
    {
      get { return this._html; }
      set { this._html = value; }
    }

    public ExportFileResult Sprite
    {
      get { return this._sprite; }
      set { this._sprite = value; }
    }

    /// <summary>
    /// Success starts false and is separate from the Success flags of the three file results.
    /// </summary>
    public bool Success
    {
      get { return this._success; }
      set { this._success = value; }
    }

    public DateTime Timestamp
    {
      get { return this._timestamp; }
      set { this._timestamp = value; }
    }

    #endregion
  }
}
