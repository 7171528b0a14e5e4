/*
 * Builds sprite sheets from a Spriter project: it runs image effects, lays the included images out
 * on a canvas, and writes the sheet, single sprites, CSS and an HTML preview to disk. The builder
 * subscribes to the project's RebuildRequested event and re-runs effects and layout through Apply,
 * using the _isApplying flag to block re-entrant rebuilds. ProcessEffects clears earlier effect
 * output, generates or rewrites images, and then calls ApplyLayout, which sets each image's Bounds
 * and the project's CanvasSize. The export methods read those bounds, so layout must run before an
 * export. Every file write goes through WriteExportedFile, which raises cancellable before and
 * after events and can run an external optimizer.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using Cyotek.ApplicationServices.ResourceManager;
using Cyotek.Drawing;
using Cyotek.Packing;
using Cyotek.PostProcessingRunner;
using Cyotek.Web.Css;
using Path = Cyotek.IO.Path;

namespace Cyotek.Spriter
{
  public partial class SpriterProjectBuilder : IDisposable
  {
    #region Fields

    /// <summary>
    /// Each of these objects is used only as an identity key in the EventHandlerList, one per
    /// event, so all six events share a single lazily created list.
    /// </summary>
    private static readonly object EventException = new object();

    private static readonly object EventExported = new object();

    private static readonly object EventExportedFile = new object();

    private static readonly object EventExporting = new object();

    private static readonly object EventExportingFile = new object();

    private static readonly object EventResolveToolName = new object();

    /// <summary>
    /// The project this builder lays out and exports. Layout results such as image Bounds,
    /// CanvasSize and MaximumSpriteSize are written back into it.
    /// </summary>
    private readonly SpriterProject _project;

    /// <summary>
    /// Created on the first handler add through the Events property and otherwise left null. The
    /// remove accessors use a null-conditional call, so removing a handler before any was added
    /// does not create the list.
    /// </summary>
    private EventHandlerList _eventHandlerList;

    /// <summary>
    /// Re-entrancy guard, set only for the duration of Apply. It stops project rebuild requests
    /// raised during effects or layout from starting a nested Apply.
    /// </summary>
    private bool _isApplying;

    #endregion

    #region Constructors

    /// <summary>
    /// Subscribes to the project's rebuild requests, so the builder reacts to project changes until
    /// Dispose detaches it. A null project fails here with a NullReferenceException.
    /// </summary>
    public SpriterProjectBuilder(SpriterProject project)
    {
      this._project = project;
      this._project.RebuildRequested += this.Project_RebuildRequested;
    }

    #endregion

    #region Events

    [Category("Action")]
    public event EventHandler<ExceptionEventArgs> Exception
    {
      add => this.Events.AddHandler(SpriterProjectBuilder.EventException, value);
      remove => this._eventHandlerList?.RemoveHandler(SpriterProjectBuilder.EventException, value);
    }

    [Category("Action")]
    public event EventHandler Exported
    {
      add => this.Events.AddHandler(SpriterProjectBuilder.EventExported, value);
      remove => this._eventHandlerList?.RemoveHandler(SpriterProjectBuilder.EventExported, value);
    }

    [Category("Action")]
    public event EventHandler<ExportFileEventArgs> ExportedFile
    {
      add => this.Events.AddHandler(SpriterProjectBuilder.EventExportedFile, value);
      remove => this._eventHandlerList?.RemoveHandler(SpriterProjectBuilder.EventExportedFile, value);
    }

    [Category("Action")]
    public event EventHandler Exporting
    {
      add => this.Events.AddHandler(SpriterProjectBuilder.EventExporting, value);
      remove => this._eventHandlerList?.RemoveHandler(SpriterProjectBuilder.EventExporting, value);
    }

    [Category("Action")]
    public event EventHandler<ExportingFileEventArgs> ExportingFile
    {
      add => this.Events.AddHandler(SpriterProjectBuilder.EventExportingFile, value);
      remove => this._eventHandlerList?.RemoveHandler(SpriterProjectBuilder.EventExportingFile, value);
    }

    [Category("Action")]
    public event EventHandler<ResolveToolNameEventArgs> ResolveToolName
    {
      add => this.Events.AddHandler(SpriterProjectBuilder.EventResolveToolName, value);
      remove => this._eventHandlerList?.RemoveHandler(SpriterProjectBuilder.EventResolveToolName, value);
    }

    #endregion

    #region Properties

    /// <summary>
    /// True when at least one image in AllImages is marked IsIncluded. ApplyLayout checks the
    /// project's own CanExport instead of this property.
    /// </summary>
    public bool CanExport => this._project.AllImages.Any(e => e.IsIncluded);

    protected EventHandlerList Events => this._eventHandlerList ?? (this._eventHandlerList = new EventHandlerList());

    #endregion

    #region Methods

    public void Apply()
    {
      this.Apply(ResourceType.All);
    }

    public void Apply(ResourceType type)
    {
      this.Apply(type, null, null);
    }

    /// <summary>
    /// Effects run when the type contains the Effect flag, and only when no particular effect is
    /// named. Layout runs for SpriteSheet and also whenever effects are requested, because effect
    /// output changes image sizes. For example, type Effect with a non-null affectedEffect skips
    /// ApplyEffects but still calls ApplyLayout. A call made while already applying returns at
    /// once. The finally block clears the flag even when effects or layout throw.
    /// </summary>
    public void Apply(ResourceType type, SpriteImage affectedSpriteImage, Effect affectedEffect)
    {
      if (this._isApplying)
      {
        return;
      }

      try
      {
        bool performEffects;
        bool performLayout;

        performEffects = ((type & ResourceType.Effect) == ResourceType.Effect);
        performLayout = performEffects || ((type & ResourceType.SpriteSheet) == ResourceType.SpriteSheet);
        this._isApplying = true;

        if (performEffects && affectedEffect == null)
        {
          this.ApplyEffects();
        }

        if (performLayout)
        {
          this.ApplyLayout();
        }
      }
      finally
      {
        this._isApplying = false;
      }
    }

    public bool ApplyEffects()
    {
      return this.ProcessEffects(this._project.Effects);
    }

    /// <summary>
    /// Chooses a packer from the packing method, or falls back to the sequential
    /// InternalCalculateSize, then stores the resulting canvas size on the project. Errors are
    /// passed to the project's layout-exception event and rethrown unless a handler marks them
    /// handled. LayoutCompleted is raised in every case, even when the project has nothing to
    /// export.
    /// </summary>
    public virtual void ApplyLayout()
    {
      Size preferredSize;
      int width;
      int height;
      SpritePackingMethod packingMethod;

      try
      {
        if (this._project.CanExport)
        {
          SpritePacker packer;
          BoxPadding padding;

          this._project.OnLayoutStarting(EventArgs.Empty);
          preferredSize = Size.Empty;
          padding = this._project.SpriteOptions.Padding;
          packingMethod = this._project.SpriteOptions.PackingMethod;

          // Simple maps to CygonRectanglePacker, Fast to SimpleRectanglePacker and Complex to
          // ArevaloRectanglePacker. Any other method leaves packer null, which selects the
          // sequential layout below.
          packer = packingMethod == SpritePackingMethod.Simple ? new SpritePacker(typeof(CygonRectanglePacker), this._project) : packingMethod == SpritePackingMethod.Fast ? new SpritePacker(typeof(SimpleRectanglePacker), this._project) : packingMethod == SpritePackingMethod.Complex ? new SpritePacker(typeof(ArevaloRectanglePacker), this._project) : null;
          // Stored on the project before packing because GetFormattedTemplateText later reads
          // MaximumSpriteSize for the ImageWidth and ImageHeight placeholders.
          this._project.MaximumSpriteSize = this._project.GetMaximumSpriteSize();

          if (packer != null)
          {
            Size maximumSize;
            Size minimumSize;
            Orientation orientation;
            int minimumLength;

            maximumSize = this._project.MaximumSpriteSize;
            minimumSize = this._project.GetMinimumSpriteSize();
            orientation = this._project.SpriteOptions.Orientation;

            // The preferred packing area is square. Its side is the largest sprite's extent along
            // the fixed axis plus padding, raised to SpriteOptions.MaximumSize when that is
            // larger. For example, a widest sprite of 64 with padding.Horizontal 4 and MaximumSize
            // 0 gives a vertical preferred size of 68x68. Any orientation other than these two
            // throws, and that exception then goes through the layout-exception handling.
            switch (orientation)
            {
              case Orientation.Vertical:
                minimumLength = minimumSize.Height;
                width = Math.Max(maximumSize.Width + padding.Horizontal, this._project.SpriteOptions.MaximumSize);
                height = width;
                break;
              case Orientation.Horizontal:
                minimumLength = minimumSize.Width;
                height = Math.Max(maximumSize.Height + padding.Vertical, this._project.SpriteOptions.MaximumSize);
                width = height;
                break;
              default:
                throw new InvalidOperationException(Strings.InvalidOrientation);
            }

            // A zero side, for example when there are no sprite sizes and MaximumSize is 0, cannot
            // be packed, so the sequential layout is used instead.
            if (width != 0 && height != 0)
            {
              packer.PreferredSize = new Size(width, height);
              packer.MinimumLength = minimumLength;
              packer.ForceToPowerOfTwo = this._project.SpriteOptions.ForcePowerOfTwo;
              packer.MinimumSize = this._project.SpriteOptions.MinimumSize;
              // Complex packing always sorts its input. The other methods sort only when
              // SortImages is set.
              packer.Sort = this._project.SpriteOptions.PackingMethod == SpritePackingMethod.Complex || this._project.SpriteOptions.SortImages;
              packer.Padding = padding;
              packer.Orientation = this._project.SpriteOptions.Orientation;

              // Packing runs while project updates are locked. The pending-update flag is cleared
              // before the using block disposes the lock, and the canvas size is assigned only
              // after the lock is released.
              using (IDeferredObservable deferred = this._project.LockUpdates())
              {
                preferredSize = packer.Pack();

                deferred.IsUpdatePending = false;
              }
            }
            else
            {
              this.InternalCalculateSize();
            }
          }
          else
          {
            this.InternalCalculateSize();
          }

          // Reached after either fallback, or when Pack returns an empty size. The canvas is then
          // sized to the furthest right and bottom edges of the included images plus padding. For
          // example, with bounds ending at Right 130 and Bottom 40 and padding.Horizontal and
          // padding.Vertical of 4, the canvas is 134x44. It stays empty if no image is included.
          if (preferredSize.IsEmpty)
          {
            SpriteImage[] bounds;

            bounds = this._project.AllImages.Where(e => e.IsIncluded).ToArray();

            if (bounds.Any())
            {
              preferredSize = new Size(bounds.Max(e => e.Bounds.Right + padding.Horizontal), bounds.Max(e => e.Bounds.Bottom + padding.Vertical));
            }
          }

          this._project.CanvasSize = preferredSize;
        }
      }
      catch (Exception ex)
      {
        LayoutEventArgs eventArgs;

        eventArgs = new LayoutEventArgs(ex);

        this._project.OnLayoutException(eventArgs);

        if (!eventArgs.ExceptionHandled)
        {
          throw;
        }
      }
      finally
      {
        this._project.OnLayoutCompleted(EventArgs.Empty);
      }
    }

    /// <summary>
    /// Only detaches the rebuild handler. After this, project changes no longer trigger Apply.
    /// </summary>
    public void Dispose()
    {
      this._project.RebuildRequested -= this.Project_RebuildRequested;
    }

    public ExportResult Export()
    {
      return this.Export(this._project.ExportOptions);
    }

    /// <summary>
    /// Writes the generated CSS. When overwriting is requested or the file does not exist yet, the
    /// text replaces the file. Otherwise the new rules are merged into the existing stylesheet.
    /// Optimization is never applied to CSS.
    /// </summary>
    public virtual void ExportCss(string fileName, OverwriteMode overwriteMode)
    {
      this.WriteExportedFile(fileName, false, () =>
      {
        string css;

        css = this.GetSpriteCss();

        if (overwriteMode == OverwriteMode.Overwrite || !File.Exists(fileName))
        {
          File.WriteAllText(fileName, css, Encoding.UTF8);
        }
        else
        {
          CssDocument document;
          CssDocument existing;
          int index;

          document = new CssDocument(css);
          existing = CssDocument.CreateFromFile(fileName);
          index = -1;

          // Existing rules whose selectors name any class from the previous export are treated as
          // this tool's earlier output and removed. The position of the first such rule is
          // remembered so the new rules take its place. For example, if the rules for .a and .b
          // sat at token indexes 5 and 6, both are removed and the new rules are inserted at index
          // 5.
          if (this._project.LastExportResult?.Classes.Any() == true)
          {
            List<Token> existingTokens;

            existingTokens = existing.Tokens.Where(e => e.Type == TokenType.Rule && ((Selector)e).Names.Any(selected => this._project.LastExportResult.Classes.Contains(selected))).ToList();

            if (existingTokens.Any())
            {
              index = existing.Tokens.IndexOf(existingTokens.First());
              existing.Tokens.RemoveRange(existingTokens);
            }
          }

          // Without a match, every new token is appended at the end. When replacing in place, only
          // rule tokens are inserted, so other token types from the generated CSS are left out.
          if (index == -1)
          {
            existing.Tokens.AddRange(document.Tokens);
          }
          else
          {
            existing.Tokens.InsertRange(index, document.Tokens.Where(e => e.Type == TokenType.Rule));
          }

          css = existing.GetCss();

          File.WriteAllText(fileName, css, Encoding.UTF8);
        }
      });
    }

    public virtual void ExportHtml(string fileName, string imageFileName)
    {
      // The HTML file's own name is passed as the base name, so the relative paths in the preview
      // are computed from the HTML file's folder.
      this.WriteExportedFile(fileName, false, () => File.WriteAllText(fileName, this.GetPreviewHtml(fileName, imageFileName)));
    }

    /// <summary>
    /// Writes each included image as its own file, named from its class name with invalid file-name
    /// characters removed. Images whose cleaned name is empty are skipped. The folder must already
    /// exist, and an unmapped format throws before any file is written. Each file is passed to the
    /// optimizer when a profile is set.
    /// </summary>
    public virtual void ExportSprites(string path, SpriteImageFormat imageFormat)
    {
      if (string.IsNullOrEmpty(path))
      {
        throw new ArgumentNullException(nameof(path));
      }

      if (!Directory.Exists(path))
      {
        throw new DirectoryNotFoundException();
      }

      FreeImageFileFormat freeImageFormat;

      freeImageFormat = GetFreeImageFormat(imageFormat);

      foreach (SpriteImage image in this._project.AllImages.Where(e => e.IsIncluded))
      {
        string name;

        name = Cyotek.IO.File.RemoveInvalidCharacters(this._project.GetClassName(image));

        if (!string.IsNullOrEmpty(name))
        {
          string fileName;

          fileName = System.IO.Path.Combine(path, name) + '.' + FileFormat.GetExtension(imageFormat);

          this.WriteExportedFile(fileName, true, () =>
                                                 {
                                                   using (Bitmap bitmap = (Bitmap)image.GetImage())
                                                   {
                                                     FreeImage.Save(bitmap, fileName, freeImageFormat);
                                                   }
                                                 });
        }
      }
    }

    /// <summary>
    /// Composites the sheet from the current Bounds and CanvasSize, so layout should be up to date
    /// before calling this.
    /// </summary>
    public void ExportSpriteSheet(string fileName, SpriteImageFormat imageFormat, bool optimize)
    {
      this.WriteExportedFile(fileName, optimize, () =>
                                                 {
                                                   using (Bitmap spriteImage = this.GetSpriteImage())
                                                   {
                                                     FreeImage.Save(spriteImage, fileName, this.GetFreeImageFormat(imageFormat));
                                                   }
                                                 });
    }

    /// <overloads>Gets an HTML preview.</overloads>
    /// <summary>Gets an HTML preview of the content of a SpriteImage.</summary>
    /// <param name="image">The SpriteImage to get the preview of.</param>
    /// <returns>The generated HTML.</returns>
    public virtual string GetPreviewHtml(SpriteImage image)
    {
      // Renders only the templates whose repeat mode is PerImage, each with empty file names. In
      // GetFormattedTemplateText this means no relative paths are computed.
      StringBuilder builder;

      builder = new StringBuilder();

      foreach (Template template in this._project.HtmlTemplates.Where(e => e.RepeatMode == TemplateRepeatMode.PerImage))
      {
        builder.Append(this.GetFormattedTemplateText(template, image, string.Empty, string.Empty));
      }

      return builder.ToString();
    }

    /// <summary>Generates an HTML string of the list of stored objects.</summary>
    /// <param name="imageFileName">Name of the image file.</param>
    /// <returns>The generated HTML.</returns>
    public string GetPreviewHtml(string imageFileName)
    {
      return this.GetPreviewHtml(string.Empty, imageFileName);
    }

    /// <summary>Generates an HTML string of the list of stored objects.</summary>
    /// <param name="baseFileName">The target filename key.</param>
    /// <param name="imageFileName">Name of the image file.</param>
    /// <returns>The generated HTML.</returns>
    public virtual string GetPreviewHtml(string baseFileName, string imageFileName)
    {
      // Two passes of placeholder replacement. First, each Once template is formatted with the
      // general placeholders. Then the joined result has {Css} replaced by the generated
      // stylesheet and {Images} by the per-image HTML of every included image with non-empty
      // bounds.
      StringBuilder builder;
      StringBuilder imageBuilder;
      string css;

      builder = new StringBuilder();
      imageBuilder = new StringBuilder();
      css = this.GetSpriteCss(baseFileName, imageFileName);

      foreach (Template template in this._project.HtmlTemplates.Where(e => e.RepeatMode == TemplateRepeatMode.Once))
      {
        builder.AppendLine(this.GetFormattedTemplateText(template, null, imageFileName, baseFileName));
      }

      foreach (SpriteImage image in this._project.AllImages.Where(e => e.IsIncluded && !e.Bounds.IsEmpty))
      {
        imageBuilder.AppendLine(this.GetPreviewHtml(image));
      }

      Dictionary<string, string> replacements = new Dictionary<string, string>
                                                {
                                                  { "Css", css },
                                                  { "Images", imageBuilder.ToString() }
                                                };

      return StringExtensions.MailMerge(builder.ToString(), replacements, '{', '}');
    }

    public string GetSpriteCss()
    {
      // Uses the options of the export currently in progress when _exportOptions is set, and
      // otherwise the project's saved export options.
      ExportOptions options = this._exportOptions ?? this._project.ExportOptions;

      return this.GetSpriteCss(options.CssFileName, options.ImageFileName);
    }

    public string GetSpriteCss(IEnumerable<Template> templates)
    {
      return this.GetSpriteCss(templates, this._project.ExportOptions.CssFileName, this._project.ExportOptions.ImageFileName);
    }

    public string GetSpriteCss(string cssFileName, string spriteImageFileName)
    {
      return this.GetSpriteCss(this._project.CssTemplates, cssFileName, spriteImageFileName);
    }

    /// <summary>
    /// Raises CssExporting, then renders each template. A Once template produces one line, and a
    /// PerImage template produces one line per included image with non-empty bounds. Templates with
    /// any other repeat mode produce nothing. The text returned is whatever the CssExported
    /// handlers leave in the event arguments, so a handler can rewrite the final CSS.
    /// </summary>
    public virtual string GetSpriteCss(IEnumerable<Template> templates, string cssFileName, string spriteImageFileName)
    {
      StringBuilder builder;
      CssEventArgs cssEventArgs;

      this._project.OnCssExporting(EventArgs.Empty);
      builder = new StringBuilder();

      foreach (Template template in templates)
      {
        switch (template.RepeatMode)
        {
          case TemplateRepeatMode.Once:
            builder.AppendLine(this.GetFormattedTemplateText(template, null, spriteImageFileName, cssFileName));
            break;
          case TemplateRepeatMode.PerImage:
            foreach (SpriteImage image in this._project.AllImages.Where(e => e.IsIncluded && !e.Bounds.IsEmpty))
            {
              builder.AppendLine(this.GetFormattedTemplateText(template, image, spriteImageFileName, cssFileName));
            }

            break;
        }
      }

      cssEventArgs = new CssEventArgs(builder.ToString());

      this._project.OnCssExported(cssEventArgs);

      return cssEventArgs.Css;
    }

    /// <summary>Gets the composited sprite image.</summary>
    /// <returns>The composited image</returns>
    public virtual Bitmap GetSpriteImage()
    {
      // Returns null when the canvas has a zero dimension or no image is included. Otherwise it
      // fills the canvas with the background colour and draws each included image at its Bounds,
      // scaled to the rectangle's size. Images whose GetImage returns null are skipped. The caller
      // owns the returned bitmap.
      Bitmap resultImage;
      List<SpriteImage> images;

      resultImage = null;
      images = new List<SpriteImage>();

      foreach (SpriteImage image in this._project.AllImages)
      {
        if (image.IsIncluded)
        {
          images.Add(image);
        }
      }

      if (this._project.CanvasSize.Width != 0 && this._project.CanvasSize.Height != 0 && images.Count > 0)
      {
        resultImage = new Bitmap(this._project.CanvasSize.Width, this._project.CanvasSize.Height);

        using (Graphics graphics = Graphics.FromImage(resultImage))
        {
          using (Brush brush = new SolidBrush(this._project.SpriteOptions.BackgroundColor))
          {
            graphics.FillRectangle(brush, new Rectangle(Point.Empty, this._project.CanvasSize));
          }

          foreach (SpriteImage image in images)
          {
            using (Image source = image.GetImage())
            {
              if (source != null)
              {
                graphics.DrawImage(source, image.Bounds);
              }
            }
          }
        }
      }

      return resultImage;
    }

    /// <summary>Applies the effects to all images in the current document.</summary>
    /// <param name="effects">The effects.</param>
    /// <returns><c>true</c> if any effects were successfully executed; otherwise <c>false</c>.</returns>
    public virtual bool ProcessEffects(IEnumerable<Effect> effects)
    {
      bool success;

      success = false;

      // Every base image's WorkFile is reset before the effects run. ProcessEffect therefore
      // allocates a fresh temp file for in-place results, and references to results from an
      // earlier run are dropped.
      foreach (SpriteImage image in this._project.Images)
      {
        image.WorkFile = null;
      }

      foreach (Effect effect in effects)
      {
        // Earlier output of each effect is removed first. A removal alone counts as success, so
        // that layout is redone after a disabled effect's copies have gone.
        if (this.RemoveEffectImages(effect))
        {
          success = true;
        }

        // This parses as (Enabled && ApplyEffectImages) || !ApplyToCopies, so disabled effects are
        // never run. An effect that does not apply to copies counts as success whether or not it
        // ran.
        if (effect.Enabled && ApplyEffectImages(effect) || !effect.ApplyToCopies)
        {
          success = true;
        }
      }

      // Layout is redone and EffectsApplied is raised only when something changed. With no
      // effects, or none that produced or removed output, this returns false and the layout is
      // left alone.
      if (success)
      {
        this.ApplyLayout();

        this._project.OnEffectsApplied(EventArgs.Empty);
      }

      return success;
    }

    /// <summary>
    /// A Transform effect runs once per source image, taking either all project images or only the
    /// effect's own image list, filtered to images with IncludeDerivedImages set. Any other effect
    /// type runs once with a null source and so creates a new image. Returns true when at least one
    /// run produced a bitmap. An effect without a definition does nothing.
    /// </summary>
    protected bool ApplyEffectImages(Effect effect)
    {
      bool success;

      success = false;

      if (effect.Definition != null)
      {
        if ((effect.Definition.EffectType & EffectType.Transform) != 0)
        {
          IEnumerable<SpriteImage> images;

          images = (effect.ApplyToAllImages ? this._project.Images : effect.Images).Where(e => e.IncludeDerivedImages);

          foreach (SpriteImage image in images)
          {
            if (this.ProcessEffect(effect, image))
            {
              success = true;
            }
          }
        }
        else
        {
          if (this.ProcessEffect(effect, null))
          {
            success = true;
          }
        }
      }

      return success;
    }

    /// <summary>Formats the text of a template, optionally for a single SpriteImage.</summary>
    /// <param name="template">The template.</param>
    /// <param name="image">The image.</param>
    /// <param name="spriteImageFileName">Name of the sprite image file.</param>
    /// <param name="cssFileName">Name of the CSS file.</param>
    /// <returns>The formatted template text.</returns>
    protected virtual string GetFormattedTemplateText(Template template, SpriteImage image, string spriteImageFileName, string cssFileName)
    {
      string imageRelativePath;
      string cssRelativePath;
      Dictionary<string, string> replacements;

      // Relative paths are computed from the CSS file's folder, and only when both names are
      // present. Otherwise the names pass through unchanged, so empty names stay empty.
      if (!string.IsNullOrEmpty(cssFileName) && !string.IsNullOrEmpty(spriteImageFileName))
      {
        imageRelativePath = Path.GetRelativeFileName(System.IO.Path.GetDirectoryName(cssFileName), spriteImageFileName);
        cssRelativePath = Path.GetRelativeFileName(System.IO.Path.GetDirectoryName(cssFileName), cssFileName);
      }
      else
      {
        imageRelativePath = spriteImageFileName;
        cssRelativePath = cssFileName;
      }

      // Placeholders that do not depend on any one image. The canvas values come from the minimum
      // sprite size with floors of 150 by 100. The unit placeholders are "px" except for zero,
      // where they are empty. For example, a width of 0 renders as "0" instead of "0px".
      replacements = new Dictionary<string, string>
                     {
                       { "ImageRelativeFileName", imageRelativePath },
                       { "ImageFileName", spriteImageFileName },
                       { "CssRelativeFileName", cssRelativePath },
                       { "CssFileName", cssFileName },
                       { "GeneratedDate", DateTime.UtcNow.ToString("F") },
                       { "ProductTitle", AssemblyHelpers.GetProductTitle(typeof(SpriterProject).Assembly) },
                       { "ProductVersion", AssemblyHelpers.GetProductVersion(typeof(SpriterProject).Assembly).ToString() },
                       { "ProjectFileName", System.IO.Path.GetFileName(this._project.FileName) },
                       { "ProjectFilePath", this._project.FileName },
                       { "ProjectName", System.IO.Path.GetFileNameWithoutExtension(this._project.FileName) },
                       { "CanvasHeight", this.GetCanvasHeight().ToString(CultureInfo.InvariantCulture) },
                       { "CanvasWidth", this.GetCanvasWidth().ToString(CultureInfo.InvariantCulture) },
                       { "ImageWidth", this._project.MaximumSpriteSize.Width.ToString(CultureInfo.InvariantCulture) },
                       { "UnitImageWidth", GetUnit(this._project.MaximumSpriteSize.Width) },
                       { "ImageHeight", this._project.MaximumSpriteSize.Height.ToString(CultureInfo.InvariantCulture) },
                       { "UnitImageHeight", GetUnit(this._project.MaximumSpriteSize.Height) }
                     };

      if (image != null)
      {
        replacements.Add("ClassName", this._project.GetClassName(image, false));
        replacements.Add("StyleName", this._project.GetClassName(image, true));
        // With InvertPositions set, the offset is negated. For example, Left 16 yields PositionX
        // "-16", and because the unit is chosen from the non-negated value, UnitPositionX is still
        // "px". The result is "-16px" when the template joins them.
        replacements.Add("PositionX", (!this._project.CssOptions.InvertPositions ? image.Bounds.Left : -image.Bounds.Left).ToString(CultureInfo.InvariantCulture));
        replacements.Add("UnitPositionX", GetUnit(image.Bounds.Left));
        replacements.Add("PositionY", (!this._project.CssOptions.InvertPositions ? image.Bounds.Top : -image.Bounds.Top).ToString(CultureInfo.InvariantCulture));
        replacements.Add("UnitPositionY", GetUnit(image.Bounds.Top));
        replacements.Add("ImageWidthLiteral", image.Bounds.Width.ToString(CultureInfo.InvariantCulture));
        replacements.Add("UnitWidth", GetUnit(image.Bounds.Width));
        replacements.Add("ImageHeightLiteral", image.Bounds.Height.ToString(CultureInfo.InvariantCulture));
        replacements.Add("UnitHeight", GetUnit(image.Bounds.Height));
        replacements.Add("SourceFileName", System.IO.Path.GetFileName(image.FileName));
        replacements.Add("ImageFilePath", image.FileName);
        replacements.Add("ImageDirectoryPath", System.IO.Path.GetDirectoryName(image.FileName));
      }

      // Placeholders are written as {Name}. Per-image names such as ClassName are available only
      // when an image is given.
      return StringExtensions.MailMerge(template.Text, replacements, '{', '}');
    }

    /// <summary>
    /// Each On method fetches the delegate stored under its key and invokes it if present. Reading
    /// Events creates the handler list if it does not exist yet.
    /// </summary>
    protected virtual void OnException(ExceptionEventArgs e)
    {
      EventHandler<ExceptionEventArgs> handler;

      handler = (EventHandler<ExceptionEventArgs>)this.Events[SpriterProjectBuilder.EventException];
      handler?.Invoke(this, e);
    }

    protected virtual void OnExported(EventArgs e)
    {
      EventHandler handler;

      handler = (EventHandler)this.Events[SpriterProjectBuilder.EventExported];
      handler?.Invoke(this, e);
    }

    protected virtual void OnExportedFile(ExportFileEventArgs e)
    {
      EventHandler<ExportFileEventArgs> handler;

      handler = (EventHandler<ExportFileEventArgs>)this.Events[SpriterProjectBuilder.EventExportedFile];
      handler?.Invoke(this, e);
    }

    protected virtual void OnExporting(EventArgs e)
    {
      EventHandler handler;

      handler = (EventHandler)this.Events[SpriterProjectBuilder.EventExporting];
      handler?.Invoke(this, e);
    }

    protected virtual void OnExportingFile(ExportingFileEventArgs e)
    {
      EventHandler<ExportingFileEventArgs> handler;

      handler = (EventHandler<ExportingFileEventArgs>)this.Events[SpriterProjectBuilder.EventExportingFile];
      handler?.Invoke(this, e);
    }

    protected virtual void OnResolveToolName(ResolveToolNameEventArgs e)
    {
      EventHandler<ResolveToolNameEventArgs> handler;

      handler = (EventHandler<ResolveToolNameEventArgs>)this.Events[SpriterProjectBuilder.EventResolveToolName];
      handler?.Invoke(this, e);
    }

    /// <summary>
    /// Removes every generated image whose Source is the given image and reports whether any were
    /// removed.
    /// </summary>
    protected bool RemoveEffectImages(SpriteImage image)
    {
      SpriteImage[] existingImages;

      existingImages = this._project.Effects.EffectImages.Where(e => e.Source == image).ToArray();
      this._project.Effects.EffectImages.RemoveRange(existingImages);

      return existingImages.Any();
    }

    /// <summary>
    /// Matches generated images by effect Id rather than by reference, and reports whether any were
    /// removed.
    /// </summary>
    protected bool RemoveEffectImages(Effect effect)
    {
      SpriteImage[] existingImages;

      existingImages = this._project.Effects.EffectImages.Where(e => e.Effect.Id == effect.Id).ToArray();
      this._project.Effects.EffectImages.RemoveRange(existingImages);

      return existingImages.Any();
    }

    /// <summary>
    /// Common path for every file export. ExportingFile handlers can cancel, and then nothing is
    /// written and ExportedFile is not raised. Otherwise the target folder is created if needed,
    /// the save action runs, the optimizer runs if requested, and ExportedFile is raised. If save
    /// or the optimizer throws, ExportedFile is not raised.
    /// </summary>
    protected virtual void WriteExportedFile(string fileName, bool optimize, Action save)
    {
      if (string.IsNullOrEmpty(fileName))
      {
        throw new ArgumentNullException(nameof(fileName));
      }

      if (save == null)
      {
        throw new ArgumentNullException(nameof(save));
      }

      ExportingFileEventArgs eventArgs;

      eventArgs = new ExportingFileEventArgs(fileName);

      this.OnExportingFile(eventArgs);

      if (!eventArgs.Cancel)
      {
        System.IO.Directory.CreateDirectory(System.IO.Path.GetDirectoryName(System.IO.Path.GetFullPath(fileName)));
        save();

        if (optimize)
        {
          this.OptimizeAndExportFile(fileName);
        }

        this.OnExportedFile(new ExportFileEventArgs(fileName));
      }
    }

    /// <summary>
    /// Sequential layout used when no packer applies. Unlocked included images are placed in rows
    /// for Vertical or columns for Horizontal, starting at the top-left padding and wrapping when
    /// the next image would pass SpriteOptions.MaximumSize. A MaximumSize of 0 or less never wraps.
    /// Images whose GetImage returns null get empty bounds.
    /// </summary>
    private void InternalCalculateSize()
    {
      Point position;
      BoxPadding padding;
      Size maximumSize;
      int heightFactor;

      SpriteOptions options;

      options = this._project.SpriteOptions;

      position = Point.Empty;
      this._project.Images.ResetBounds();
      heightFactor = 0;
      padding = options.Padding;
      position = new Point(padding.Left, padding.Top);
      maximumSize = Size.Empty;

      List<SpriteImage> images;

      images = this._project.AllImages.Where(e => e.IsIncluded && !e.IsLocked).ToList();

      // Sorting uses RectangleSizeComparer.Default, which changes the order in which images are
      // placed.
      if (options.SortImages)
      {
        images.Sort(RectangleSizeComparer.Default);
      }

      foreach (SpriteImage spriteImage in images)
      {
        Rectangle bounds;

        using (Image image = spriteImage.GetImage())
        {
          if (image != null)
          {
            Size imageSize;

            imageSize = image.Size;

            if (options.Orientation == Orientation.Vertical)
            {
              if (imageSize.Height > maximumSize.Height)
              {
                maximumSize = new Size(maximumSize.Width, imageSize.Height);
              }

              // Vertical example with padding 2 on every side and MaximumSize 100, placing 40x30,
              // 40x20 and 40x10 images. The first goes at (2,2) because 2+40+2 is 44. The second
              // goes at (44,2), giving 86. The third would reach 86+40+2, which is 128 and over
              // 100, so it wraps to (2, 2+30+2), which is (2,34).
              if (position.X + imageSize.Width + padding.Right > options.MaximumSize && options.MaximumSize > 0)
              {
                // heightFactor holds the tallest image in the current row, so the next row starts
                // below that image plus the bottom padding.
                position = new Point(padding.Left, position.Y + heightFactor + padding.Bottom);
                heightFactor = 0;
              }

              if (imageSize.Height > heightFactor)
              {
                heightFactor = imageSize.Height;
              }
            }
            else
            {
              if (imageSize.Width > maximumSize.Width)
              {
                maximumSize = new Size(imageSize.Width, maximumSize.Height);
              }

              if (position.Y + imageSize.Height + padding.Bottom > options.MaximumSize && options.MaximumSize > 0)
              {
                // In horizontal mode, heightFactor holds the widest image in the current column,
                // and the next column starts to its right.
                position = new Point(position.X + heightFactor + padding.Right, padding.Top);
                heightFactor = 0;
              }

              if (imageSize.Width > heightFactor)
              {
                heightFactor = imageSize.Width;
              }
            }

            bounds = new Rectangle(position, image.Size);

            if (options.Orientation == Orientation.Vertical)
            {
              // The next position advances along the row or column by the image size plus the
              // leading padding.
              position = new Point(bounds.Right + padding.Left, bounds.Top);
            }
            else
            {
              position = new Point(bounds.Left, bounds.Bottom + padding.Top);
            }
          }
          else
          {
            bounds = Rectangle.Empty;
          }
        }

        spriteImage.Bounds = bounds;
      }
    }

    /// <summary>
    /// Maps the project's image format enum onto FreeImage's. Most names match, while some pairs
    /// differ, such as Jpg to Jpeg, Lbm to Iff and Tga to Targa. Any value not listed throws
    /// ArgumentOutOfRangeException.
    /// </summary>
    private FreeImageFileFormat GetFreeImageFormat(SpriteImageFormat format)
    {
      FreeImageFileFormat imageFormat;

      switch (format)
      {
        case SpriteImageFormat.Unknown:
          imageFormat = FreeImageFileFormat.Unknown;
          break;
        case SpriteImageFormat.Bmp:
          imageFormat = FreeImageFileFormat.Bmp;
          break;
        case SpriteImageFormat.Cut:
          imageFormat = FreeImageFileFormat.Cut;
          break;
        case SpriteImageFormat.Dds:
          imageFormat = FreeImageFileFormat.Dds;
          break;
        case SpriteImageFormat.Exr:
          imageFormat = FreeImageFileFormat.Exr;
          break;
        case SpriteImageFormat.Faxg3:
          imageFormat = FreeImageFileFormat.Faxg3;
          break;
        case SpriteImageFormat.Gif:
          imageFormat = FreeImageFileFormat.Gif;
          break;
        case SpriteImageFormat.Hdr:
          imageFormat = FreeImageFileFormat.Hdr;
          break;
        case SpriteImageFormat.Ico:
          imageFormat = FreeImageFileFormat.Ico;
          break;
        case SpriteImageFormat.Jp2:
          imageFormat = FreeImageFileFormat.Jp2;
          break;
        case SpriteImageFormat.Jpg:
          imageFormat = FreeImageFileFormat.Jpeg;
          break;
        case SpriteImageFormat.Jng:
          imageFormat = FreeImageFileFormat.Jng;
          break;
        case SpriteImageFormat.J2K:
          imageFormat = FreeImageFileFormat.J2K;
          break;
        case SpriteImageFormat.Koa:
          imageFormat = FreeImageFileFormat.Koa;
          break;
        case SpriteImageFormat.Lbm:
          imageFormat = FreeImageFileFormat.Iff;
          break;
        case SpriteImageFormat.Mng:
          imageFormat = FreeImageFileFormat.Mng;
          break;
        case SpriteImageFormat.Pbma:
          imageFormat = FreeImageFileFormat.Pbm;
          break;
        case SpriteImageFormat.Pbmb:
          imageFormat = FreeImageFileFormat.PbmRaw;
          break;
        case SpriteImageFormat.Pcd:
          imageFormat = FreeImageFileFormat.Pcd;
          break;
        case SpriteImageFormat.Pcx:
          imageFormat = FreeImageFileFormat.Pcx;
          break;
        case SpriteImageFormat.Pfm:
          imageFormat = FreeImageFileFormat.Pfm;
          break;
        case SpriteImageFormat.Pgma:
          imageFormat = FreeImageFileFormat.Pgm;
          break;
        case SpriteImageFormat.Pgmb:
          imageFormat = FreeImageFileFormat.PgmRaw;
          break;
        case SpriteImageFormat.Pict:
          imageFormat = FreeImageFileFormat.Pict;
          break;
        case SpriteImageFormat.Png:
          imageFormat = FreeImageFileFormat.Png;
          break;
        case SpriteImageFormat.Ppma:
          imageFormat = FreeImageFileFormat.Ppm;
          break;
        case SpriteImageFormat.Ppmb:
          imageFormat = FreeImageFileFormat.PpmRaw;
          break;
        case SpriteImageFormat.Psd:
          imageFormat = FreeImageFileFormat.Psd;
          break;
        case SpriteImageFormat.Ras:
          imageFormat = FreeImageFileFormat.Ras;
          break;
        case SpriteImageFormat.Raw:
          imageFormat = FreeImageFileFormat.Raw;
          break;
        case SpriteImageFormat.Sgi:
          imageFormat = FreeImageFileFormat.Sgi;
          break;
        case SpriteImageFormat.Tga:
          imageFormat = FreeImageFileFormat.Targa;
          break;
        case SpriteImageFormat.Tiff:
          imageFormat = FreeImageFileFormat.Tiff;
          break;
        case SpriteImageFormat.Wbmp:
          imageFormat = FreeImageFileFormat.Wbmp;
          break;
        case SpriteImageFormat.Webp:
          imageFormat = FreeImageFileFormat.Webp;
          break;
        case SpriteImageFormat.Xbm:
          imageFormat = FreeImageFileFormat.Xbm;
          break;
        case SpriteImageFormat.Xpm:
          imageFormat = FreeImageFileFormat.Xpm;
          break;
        default:
          throw new ArgumentOutOfRangeException(nameof(format), format, null);
      }

      return imageFormat;
    }

    private int GetCanvasHeight()
    {
      int minHeight;

      minHeight = this._project.GetMinimumSpriteSize().Height;

      if (minHeight < 100)
      {
        minHeight = 100;
      }

      return minHeight;
    }

    private int GetCanvasWidth()
    {
      int minWidth;

      minWidth = this._project.GetMinimumSpriteSize().Width;

      if (minWidth < 150)
      {
        minWidth = 150;
      }

      return minWidth;
    }

    private string GetStyleName(SpriteImage image)
    {
      return this._project.GetClassName(image, true);
    }

    private static string GetUnit(int value)
    {
      return value != 0 ? "px" : string.Empty;
    }

    /// <summary>
    /// Runs one effect on one source, or on none for generating effects, and raises
    /// EffectProcessing before and EffectProcessed after. The processed event is raised from
    /// finally, so it is raised even when an error is rethrown. Returns true only when the
    /// definition produced a bitmap. Exceptions go to the project's effect-exception event and are
    /// rethrown unless a handler marks them handled.
    /// </summary>
    private bool ProcessEffect(Effect effect, SpriteImage source)
    {
      bool success;

      this._project.OnEffectProcessing(new ProcessEffectEventArgs(effect, source));

      success = false;

      try
      {
        using (Image bitmap = effect.Definition.ProcessImage(source, effect.Settings))
        {
          if (bitmap != null)
          {
            // Copy mode, or a generating effect, adds a new effect image. When the project embeds
            // effect images, the bitmap data is also stored on it, before the using block disposes
            // the bitmap.
            if (effect.ApplyToCopies || source == null)
            {
              SpriteImage image;

              image = this._project.AddEffectImage(source, effect, bitmap);

              if ((this._project.EmbeddedImageMode & EmbeddedImageMode.Effects) == EmbeddedImageMode.Effects)
              {
                image.Image = new ImageData(bitmap);
              }
            }
            else
            {
              // In-place mode writes the result as PNG to a temp work file allocated once per
              // source and per ProcessEffects run. The source's Size is updated so that layout
              // uses the new dimensions.
              if (source.WorkFile == null)
              {
                source.WorkFile = this._project.GetTempFile();
              }

              source.Size = bitmap.Size;

              bitmap.Save(source.WorkFile.FileName, System.Drawing.Imaging.ImageFormat.Png);
            }

            success = true;
          }
        }
      }
      catch (Exception ex)
      {
        EffectExceptionEventArgs eventArgs;

        eventArgs = new EffectExceptionEventArgs(ex, effect, source);

        this._project.OnEffectException(eventArgs);

        if (!eventArgs.ExceptionHandled)
        {
          throw;
        }
      }
      finally
      {
        this._project.OnEffectProcessed(new ProcessEffectEventArgs(effect, source));
      }

      return success;
    }

    /// <summary>
    /// Forwards project rebuild requests to Apply, unless a rebuild is already running.
    /// </summary>
    private void Project_RebuildRequested(object sender, ResourceTypeEventArgs e)
    {
      if (!this._isApplying)
      {
        this.Apply(e.ResourceType, e.AffectedImage, e.AffectedEffect);
      }
    }

    /// <summary>
    /// Looks up the optimization profile named in the project's export options, then lets
    /// ResolveToolName handlers supply or veto the tool. The optimizer runs on the file only when a
    /// profile is found, the request is not cancelled, and a non-empty tool name remains.
    /// </summary>
    private void OptimizeAndExportFile(string fileName)
    {
      if (!string.IsNullOrEmpty(this._project.ExportOptions.OptimizationProfileName))
      {
        OptimizationProfile profile;

        profile = PresetManager.GetPreset<OptimizationProfile>(PresetNames.OptimisationProfiles, this._project.ExportOptions.OptimizationProfileName);

        if (profile != null)
        {
          ResolveToolNameEventArgs eventArgs;

          eventArgs = new ResolveToolNameEventArgs(profile.Tool);

          this.OnResolveToolName(eventArgs);

          if (!eventArgs.Cancel && !string.IsNullOrEmpty(eventArgs.ToolName))
          {
            OptimizationProfileRunner.Run(profile, eventArgs.ToolName, fileName);
          }
        }
      }
    }

    #endregion
  }
}
