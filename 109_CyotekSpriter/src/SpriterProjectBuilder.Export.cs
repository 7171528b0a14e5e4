using System;
using System.Linq;

namespace Cyotek.Spriter
{
  public partial class SpriterProjectBuilder
  {
    #region Fields

    /// <summary>
    /// The options of the export under way; GetSpriteCss names the files from them.
    /// </summary>
    private ExportOptions _exportOptions;

    #endregion

    #region Methods

    /// <summary>
    /// Writes the sprite sheet, the single sprites (next to the sheet), the CSS and the HTML preview that
    /// the options ask for, records the outcome as the project's last export result and returns it.
    /// </summary>
    public ExportResult Export(ExportOptions options)
    {
      ExportResult result;

      result = new ExportResult();

      this.OnExporting(EventArgs.Empty);

      this._exportOptions = options;

      try
      {
        if (options.ExportSpriteSheet)
        {
          this.ExportSpriteSheet(options.ImageFileName, options.ImageFormat, true);
          result.Sprite.FileName = options.ImageFileName;
          result.Sprite.Success = true;
        }

        if (options.ExportSprites)
        {
          this.ExportSprites(System.IO.Path.GetDirectoryName(options.ImageFileName), options.ImageFormat);
        }

        if (options.ExportCss)
        {
          this.ExportCss(options.CssFileName, this._project.CssOptions.OverwriteMode);
          result.Css.FileName = options.CssFileName;
          result.Css.Success = true;
        }

        if (options.ExportHtml)
        {
          this.ExportHtml(options.HtmlFileName, options.ImageFileName);
          result.Html.FileName = options.HtmlFileName;
          result.Html.Success = true;
        }

        result.Classes = this._project.AllImages.Where(e => e.IsIncluded && !e.Bounds.IsEmpty).Select(e => this._project.GetClassName(e)).ToArray();
        result.Success = true;
      }
      catch (Exception ex)
      {
        ExceptionEventArgs eventArgs;

        eventArgs = new ExceptionEventArgs(ex);

        this.OnException(eventArgs);

        if (!eventArgs.ExceptionHandled)
        {
          throw;
        }
      }
      finally
      {
        this._exportOptions = null;
      }

      this._project.LastExportResult = result;

      this.OnExported(EventArgs.Empty);

      return result;
    }

    #endregion
  }
}
