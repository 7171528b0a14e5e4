/*
 * Serializes a SpriterProject to an XML document. The public Write overloads open a file or wrap a
 * stream in an indented UTF-8 XmlWriter, and the private Write emits the root element with version
 * and editor attributes before WriteProject writes each section in a fixed order. Each section
 * writer takes the writer, the section's object, the project and the target file name. The
 * directory of that file name is the base for turning stored paths into relative ones, and the
 * project's EmbeddedImageMode flags decide whether source images, effect results and the output
 * image are embedded. Pixel and palette bytes go through WriteColorArray and WriteGzip, which gzip
 * them and store the result as Z85 text in CDATA sections.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO.Compression;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Xml;
using Cyotek.Drawing;
using Cyotek.Packing;
using Cyotek.Text;
using Cyotek.Xml;
using Cyotek.IO;
using System.Xml.Serialization;

namespace Cyotek.Spriter.Serialization
{
  /// <summary>
  /// Provides the ability to write XML-based project files.
  /// </summary>
  public sealed class XmlProjectWriter : IProjectWriter
  {
    #region Public Methods

    /// <summary>
    /// Writes the specified project to disk.
    /// </summary>
    /// <param name="project">The project to write.</param>
    /// <param name="fileName">Name of the file to write the project to.</param>
    /// <exception cref="System.UnauthorizedAccessException">
    /// The caller does not have the required permission.-or-
    /// path represents a directory.-or-
    /// path specified a read-only file.
    /// </exception>
    /// <exception cref="DirectoryNotFoundException">
    /// The specified path is invalid (for example, it is on an unmapped drive).
    /// </exception>
    /// <exception cref="PathTooLongException">
    /// The specified path, file name, or both exceed the system-defined maximum length. For example, for
    /// Windows-based platforms, paths must be less than 248 characters, and file names must be less than 260 characters.
    /// </exception>
    /// <exception cref="ArgumentException">path is a zero-length string, contains only white space, or contains one or more invalid characters.</exception>
    /// <exception cref="ArgumentNullException">path is null.</exception>
    /// <exception cref="NotSupportedException"><paramref name="path" /> refers to a non-file device, such as "con:" or "com1:".</exception>
    public void Write(SpriterProject project, string fileName)
    {
      // File.Create truncates an existing file, so a failure part way through leaves a partial
      // project on disk; the stream is disposed when writing finishes or throws.
      using (System.IO.Stream stream = System.IO.File.Create(fileName))
      {
        // The file name is passed on because it is the base for every relative path written into
        // the project.
        this.Write(project, stream, fileName);
      }
    }

    /// <summary>
    /// Writes the specified project to disk.
    /// </summary>
    /// <param name="project">The project to write.</param>
    /// <param name="stream">A writable stream.</param>
    /// <param name="fileName">Name of the file being written to.</param>
    public void Write(SpriterProject project, System.IO.Stream stream, string fileName)
    {
      XmlWriterSettings settings;

      // The settings give indented output and UTF-8 without a byte order mark.
      settings = CreateSettings();

      // XmlWriterSettings leaves CloseOutput false by default, so disposing the XmlWriter flushes
      // it but leaves the caller's stream open.
      using (XmlWriter xmlWriter = XmlWriter.Create(stream, settings))
      {
        // fileName is never opened here; with a caller-supplied stream it must still name the
        // intended location, because its directory is the base for all relative paths.
        Write(project, xmlWriter, fileName);
      }
    }

    #endregion

    #region Private Methods

    /// <summary>
    /// Creates XmlWriterSettings suitable for Spriter projects.
    /// </summary>
    /// <returns>The settings to use with an <see cref="T:System.Xml.XmlWriter" />.</returns>
    private static XmlWriterSettings CreateSettings()
    {
      return new XmlWriterSettings
      {
        Indent = true,
        Encoding = new System.Text.UTF8Encoding(false)
      };
    }
    
    private static void Write(SpriterProject project, XmlWriter writer, string fileName)
    {
      // Passing true adds standalone="yes" to the XML declaration.
      writer.WriteStartDocument(true);

      {
        const string root = XmlProjectStrings.ProjectElement;
        Assembly entryAssembly;
        
        writer.WriteStartElement(root);

        // The format version is written first so a reader can check it before interpreting
        // anything else.
        writer.WriteAttributeString(XmlProjectStrings.ProjectVersionAttribute, XmlProjectStrings.CurrentVersion);

        // GetEntryAssembly can return null, for example when the code is hosted from unmanaged
        // code. In that case the editor and edition attributes are simply omitted.
        entryAssembly = Assembly.GetEntryAssembly();
        if (entryAssembly != null)
        {
          writer.WriteAttributeString(XmlProjectStrings.EditorAttribute, String.Concat(AssemblyHelpers.GetProductTitle(entryAssembly), " ", AssemblyHelpers.GetProductVersion(entryAssembly)));
          writer.WriteAttributeString(XmlProjectStrings.EditionAttribute, AssemblyHelpers.GetProductEdition(entryAssembly));
        }

        // All attributes of the root must be written before this call, because WriteProject starts
        // child content and XmlWriter rejects attributes after that.
        WriteProject(writer, project, fileName);
        
        writer.WriteEndElement();
        writer.WriteEndDocument();
      }
    }
    
    /// <summary>
    /// Writes a complete image element with width and height but no id attribute. It is used for
    /// the project's output image.
    /// </summary>
    internal static void WriteImageData(System.Xml.XmlWriter writer, ImageData imageData)
    {
      WriteImageData(writer, imageData, XmlProjectStrings.ImageElement, Guid.Empty, true);
    }

    /// <summary>
    /// A null imageData writes nothing. When elementName is null or empty, no element is opened, so
    /// the attributes and data land on whatever element the caller has open; the caller must not
    /// have written child content there yet.
    /// </summary>
    private static void WriteImageData(System.Xml.XmlWriter writer, Cyotek.Spriter.ImageData imageData, string elementName, Guid imageId, bool writeDimensions)
    {
      if (imageData!= null)
      {
        bool hasElement;

        hasElement = !String.IsNullOrEmpty(elementName);

        if (hasElement)
        {
          writer.WriteStartElement(elementName);
        }

        // Guid.Empty means no id attribute is written.
        if (imageId != Guid.Empty)
        {
          writer.WriteAttributeString(XmlProjectStrings.IdAttribute, imageId);
        }

        if (writeDimensions)
        {
          writer.WriteAttributeString(XmlProjectStrings.ImageWidthAttribute, imageData.Size.Width);
          writer.WriteAttributeString(XmlProjectStrings.ImageHeightAttribute, imageData.Size.Height);
        }

        // The color depth is stored as its enum name so a reader can choose between the palette
        // layout and the raw layout.
        writer.WriteAttributeString(XmlProjectStrings.BitDepthAttribute, imageData.ColorDepth.ToString());

        // Depths that sort at or below 8 bit are treated as indexed. They store a palette element
        // of ARGB colors plus a gzip element of one index byte per pixel, while deeper images
        // store their full ARGB pixels.
        if (imageData.ColorDepth <= ColorDepth.Depth8Bit)
        {
          WriteColorArray(writer, XmlProjectStrings.ImagePaletteDataElement, imageData.Palette.ToArray());
          WriteGzip(writer, XmlProjectStrings.ImageDataElement, imageData.IndexedPixelData);
        }
        else
        {
          // With a null element name, the compressed raw pixels become a CDATA section directly
          // inside the current element.
          WriteColorArray(writer, null, imageData.RawPixelData);
        }

        if (hasElement)
        {
          // image
          writer.WriteEndElement();
        }
      }
    }

    /// <summary>
    /// Output file paths are stored relative to the project file's directory so the project can be
    /// moved together with its outputs.
    /// </summary>
    private static void WriteExportOptions(XmlWriter writer, ExportOptions options, SpriterProject project, string fileName)
    {
      string path;

      path = System.IO.Path.GetDirectoryName(fileName);

      writer.WriteStartElement("exportSettings");

      {
        writer.WriteAttributeString("css", options.ExportCss);
        writer.WriteAttributeString("cssFileName", Cyotek.IO.Path.GetRelativeFileName(path, options.CssFileName));

        writer.WriteAttributeString("spriteSheet", options.ExportSpriteSheet);
        writer.WriteAttributeString("spriteSheets", options.ExportSprites);

        writer.WriteAttributeString("imageFileName", Cyotek.IO.Path.GetRelativeFileName(path, options.ImageFileName));
        writer.WriteAttributeString("imageFormat", options.ImageFormat.ToString());

        writer.WriteAttributeString("html", options.ExportHtml);
        writer.WriteAttributeString("htmlFileName", Cyotek.IO.Path.GetRelativeFileName(path, options.HtmlFileName));

        writer.WriteAttributeString("backups", options.CreateBackups);
        writer.WriteAttributeString("backupHistory", options.BackupHistorySize);

        // The embedded image mode is stored as its integer value. It is a flags value, tested
        // bitwise elsewhere in this class, so combined flags survive as one number.
        writer.WriteAttributeString("includeMode", (Int32)project.EmbeddedImageMode);

        writer.WriteAttributeString("optimization", options.OptimizationProfileName);
      }

      writer.WriteEndElement();
    }

    private static void WriteSpriteOptions(XmlWriter writer, SpriteOptions options, SpriterProject project, string fileName)
    {
      // sprite
      writer.WriteStartElement("spriteSettings");

      // Enum settings are stored as their integer values, so renaming enum members does not change
      // the file, but renumbering them would.
      writer.WriteAttributeString("algorithm", (Int32)options.PackingMethod);
      writer.WriteAttributeString("orientation", (Int32)options.Orientation);
      writer.WriteAttributeString(XmlProjectStrings.MaximumSizeElement, options.MaximumSize);
      writer.WriteAttributeString("background", ColorHelpers.ToColorString(options.BackgroundColor));
      writer.WriteAttributeString("forcePowerOfTwo", options.ForcePowerOfTwo);
      writer.WriteAttributeString("sortImages", options.SortImages);

      // Minimum size and padding are child elements and must come after every attribute call
      // above; XmlWriter throws if an attribute is written once element content has started.
      writer.WriteElementString(XmlProjectStrings.MinimumSizeElement, options.MinimumSize);
      writer.WriteElementString(XmlProjectStrings.PaddingElement, options.Padding);

      writer.WriteEndElement();
    }

    private static void WriteCssOptions(XmlWriter writer, CssOptions options, SpriterProject project, string fileName)
    {
      // css
      writer.WriteStartElement("cssSettings");

      // The overwrite mode is stored as an integer; the remaining CSS settings are plain
      // attributes.
      writer.WriteAttributeString("overwriteMode", (Int32)options.OverwriteMode);
      writer.WriteAttributeString("prefix", options.Prefix);
      writer.WriteAttributeString("suffix", options.Suffix);
      writer.WriteAttributeString("classPrefix", options.ClassPrefix);
      writer.WriteAttributeString("classSuffix", options.ClassSuffix);
      writer.WriteAttributeString("classQualifier", options.ClassQualifier);
      writer.WriteAttributeString("invertPositions", options.InvertPositions);

      writer.WriteEndElement();
    }

    private static void WriteImage(System.Xml.XmlWriter writer, SpriteImage image, SpriterProject project, string fileName)
    {
      // image
      writer.WriteStartElement(XmlProjectStrings.SpriteImageElement);

      // The id attribute lets effect entries refer back to this image by id.
      writer.WriteAttributeString(XmlProjectStrings.IdAttribute, image.Id);
      writer.WriteAttributeString(XmlProjectStrings.ClassNameAttribute, image.ClassName);
      // The source file path is stored relative to the project file's directory.
      writer.WriteAttributeString(XmlProjectStrings.ImageLocationAttribute, Cyotek.IO.Path.GetRelativeFileName(System.IO.Path.GetDirectoryName(fileName), image.FileName));

      // The bounds become x, y, width and height attributes on this element, so this call has to
      // precede any child content.
      WriteRectangle(writer, image.Bounds);

      writer.WriteAttributeString("included", !image.IsIncluded);
      writer.WriteAttributeString(XmlProjectStrings.IsLockedAttribute, image.IsLocked);
      writer.WriteAttributeString("includeDerived", !image.IncludeDerivedImages);

      // Source pixels are embedded only when the Source flag is set. They are written with no
      // wrapper element and no dimensions, because the bounds attributes above already carry the
      // size.
      if ((project.EmbeddedImageMode & EmbeddedImageMode.Source) != 0)
      { 
        WriteImageData(writer, image.Image, null, Guid.Empty, false);
      }

      // Custom values come last because they are child elements and would block any later
      // attribute.
      WriteCustomFieldValues(writer, image.CustomFieldValues, project, fileName);

      writer.WriteEndElement();
    }

    /// <summary>
    /// A collection with no entries writes no element at all, so readers must treat a missing
    /// element as empty.
    /// </summary>
    private static void WriteCustomFieldValues(XmlWriter writer, CustomFieldValueCollection values, SpriterProject project, string fileName)
    {
      int count; 

      count = values.Count;

      if (count > 0)
      {
        writer.WriteStartElement(XmlProjectStrings.CustomFieldValuesElement);

        foreach (KeyValuePair<string, string> item in values)
        {
          writer.WriteStartElement(XmlProjectStrings.CustomFieldValueElement);

          writer.WriteAttributeString(XmlProjectStrings.NameAttribute, item.Key);
          // WriteValue escapes the value as element text, so any string content is kept.
          writer.WriteValue(item.Value);

          writer.WriteEndElement();
        }

        writer.WriteEndElement();
      }
    }

    private static void WriteImages(System.Xml.XmlWriter writer, SpriteImageCollection images, SpriterProject project, string fileName)
    {
      // The images element is written even when the collection is empty.
      writer.WriteStartElement(XmlProjectStrings.SpriteImagesElement);

      foreach (SpriteImage item in images)
      {
        WriteImage(writer, item, project, fileName);
      }

      writer.WriteEndElement();
    }

    private static void WriteEffect(XmlWriter writer, Effect effect, SpriterProject project, string fileName)
    {
      // Each effect element holds its settings as attributes, then the list of affected images,
      // then optional custom settings.
      writer.WriteStartElement(XmlProjectStrings.EffectElement);

      writer.WriteAttributeString(XmlProjectStrings.IdAttribute, effect.Id);
      writer.WriteAttributeString(XmlProjectStrings.EffectNameAttribute, effect.DefinitionName);
      writer.WriteAttributeString(XmlProjectStrings.EffectClassPrefixAttribute, effect.ClassPrefix);
      writer.WriteAttributeString(XmlProjectStrings.EffectClassSuffixAttribute, effect.ClassSuffix);
      writer.WriteAttributeString(XmlProjectStrings.EffectApplyToCopiesAttribute, effect.ApplyToCopies);
      writer.WriteAttributeString(XmlProjectStrings.ApplyToAllImages, effect.ApplyToAllImages);
      writer.WriteAttributeString(XmlProjectStrings.EnabledAttribute, effect.Enabled);

      writer.WriteStartElement(XmlProjectStrings.SpriteImagesElement);

      // Project images are scanned in project order. An image is listed if this effect's Images
      // has its id, or if the project's EffectImages has an entry under that id.
      foreach (SpriteImage image in project.Images)
      {
        if (effect.Images.ContainsKey(image.Id) || project.Effects.EffectImages.ContainsKey(image.Id))
        {
          writer.WriteStartElement(XmlProjectStrings.SpriteImageElement);
          writer.WriteAttributeString(XmlProjectStrings.IdAttribute, image.Id);

          // embed the result
          if ((project.EmbeddedImageMode & EmbeddedImageMode.Effects) != 0)
          {
            // Effect output images are matched by both effect id and source image id. The match
            // supplies the bounds attributes and, with the Effects flag, the rendered pixels on
            // the same element.
            foreach (SpriteImage item in project.Effects.EffectImages)
            {
              if (item.Effect.Id == effect.Id && item.Source.Id == image.Id)
              {
                WriteRectangle(writer, item.Bounds);

                if ((project.EmbeddedImageMode & EmbeddedImageMode.Effects) != 0)
                {
                  WriteImageData(writer, item.Image, null, Guid.Empty, false);
                }
              }
            }
          }

          writer.WriteEndElement();
        }
      }

      writer.WriteEndElement();

      if (effect.Settings != null)
      {
        XmlSerializer xs;

        // The serializer is built from the runtime type of the settings, so derived settings
        // classes are written with all their own members. The settings object appears as its own
        // root element inside the custom settings element.
        xs = new XmlSerializer(effect.Settings.GetType());

        writer.WriteStartElement(XmlProjectStrings.CustomSettingsElement);

        xs.Serialize(writer, effect.Settings);

        writer.WriteEndElement();
      }

      writer.WriteEndElement();
    }

    private static void WriteEffects(XmlWriter writer, EffectCollection effects, SpriterProject project, string fileName)
    {
      writer.WriteStartElement(XmlProjectStrings.EffectsElement);

      foreach (Effect effect in effects)
      {
        WriteEffect(writer, effect, project, fileName);
      }

      writer.WriteEndElement();
    }

    /// <summary>
    /// Each template becomes one element with an integer repeat mode attribute and its text as
    /// escaped element content.
    /// </summary>
    private static void WriteCustomCssTemplate(XmlWriter writer, Template template, SpriterProject project, string fileName)
    {
      writer.WriteStartElement(XmlProjectStrings.CustomTemplateElement);

      writer.WriteAttributeString(XmlProjectStrings.TemplateRepeatModeAttribute, (Int32)template.RepeatMode);

      writer.WriteValue(template.Text);

      writer.WriteEndElement();
    }

    private static void WriteCustomCssTemplateCollection(XmlWriter writer, CssTemplateCollection collection, SpriterProject project, string fileName)
    {
      writer.WriteStartElement(XmlProjectStrings.CustomCssTemplatesElement);

      foreach (Template template in collection)
      {
        WriteCustomCssTemplate(writer, template, project, fileName);
      }

      writer.WriteEndElement();
    }

    private static void WriteCustomHtmlTemplateCollection(XmlWriter writer, HtmlTemplateCollection collection, SpriterProject project, string fileName)
    {
      writer.WriteStartElement(XmlProjectStrings.CustomHtmlTemplatesElement);

      foreach (Template template in collection)
      {
        // HTML templates reuse the CSS template writer, so both collections share one element
        // layout and differ only in their container element.
        WriteCustomCssTemplate(writer, template, project, fileName);
      }

      writer.WriteEndElement();
    }

    private static void WriteExportFileResult(XmlWriter writer, ExportFileResult fileResult, SpriterProject project, string fileName)
    {
      // The element name is the lower-cased enum name of the file type; a value named Css, for
      // example, produces a css element.
      writer.WriteStartElement(fileResult.FileType.ToString().ToLowerInvariant());

      {
        writer.WriteAttributeString(XmlProjectStrings.ExportFileResultSuccessAttribute, fileResult.Success);

        // The file name attribute is left out when no file name was recorded, and otherwise is
        // stored relative to the project file's directory.
        if (!String.IsNullOrEmpty(fileResult.FileName))
        {
          writer.WriteAttributeString(XmlProjectStrings.ExportFileNameAttribute, Cyotek.IO.Path.GetRelativeFileName(System.IO.Path.GetDirectoryName(fileName), fileResult.FileName));
        }
      }

      writer.WriteEndElement();
    }

    private static void WriteExportResult(XmlWriter writer, ExportResult exportResult, SpriterProject project, string fileName)
    {
      // A project that has never been exported has no result, and then no results element is
      // written.
      if (exportResult != null)
      {
        writer.WriteStartElement(XmlProjectStrings.ExportResultsElement);

        writer.WriteAttributeString(XmlProjectStrings.ExportResultsSuccessAttribute, exportResult.Success);
        writer.WriteAttributeString(XmlProjectStrings.ExportResultsTimestampAttribute, exportResult.Timestamp);

        // The three file results are always written in the order sprite, CSS, HTML.
        WriteExportFileResult(writer, exportResult.Sprite, project, fileName);
        WriteExportFileResult(writer, exportResult.Css, project, fileName);
        WriteExportFileResult(writer, exportResult.Html, project, fileName);

        // A null class list leaves the classes element out entirely, whereas an empty list writes
        // an empty one.
        if (exportResult.Classes != null)
        {
          writer.WriteStartElement(XmlProjectStrings.ExportClassesElement);

          foreach (string value in exportResult.Classes)
          {
            writer.WriteStartElement(XmlProjectStrings.ExportClassElement);
            writer.WriteAttributeString(XmlProjectStrings.NameAttribute, value);
            writer.WriteEndElement();
          }

          writer.WriteEndElement();
        }

        writer.WriteEndElement();
      }
    }

    /// <summary>
    /// Only attributes are written here, so callers must invoke it while the current element still
    /// accepts attributes.
    /// </summary>
    private static void WriteRectangle(XmlWriter writer, Rectangle rectangle)
    {
      writer.WriteAttributeString(XmlProjectStrings.RectangleXAttribute, rectangle.X);
      writer.WriteAttributeString(XmlProjectStrings.RectangleYAttribute, rectangle.Y);
      writer.WriteAttributeString(XmlProjectStrings.RectangleWidthAttribute, rectangle.Width);
      writer.WriteAttributeString(XmlProjectStrings.RectangleHeightAttribute, rectangle.Height);
    }

    private static void WriteAddinSettings(XmlWriter writer, AddinSettings settings, SpriterProject project, String fileName)
    {
      // Each setting key is used directly as an element name, so it must be a valid XML name or
      // WriteElementString throws.
      writer.WriteStartElement("addinSettings");

      foreach (KeyValuePair<string, string> item in settings)
      {
        writer.WriteElementString(item.Key, item.Value);
      }

      writer.WriteEndElement();
    }

    /// <summary>
    /// Persistence is delegated to the key itself through IXmlPersistance, which receives the file
    /// name and the writer.
    /// </summary>
    private static void WriteSettingsKey(XmlWriter writer, SettingsKey key, SpriterProject project, String fileName)
    {
      ((IXmlPersistance)key).Write(fileName, writer);
    }
    
    private static void WriteCustomFields(XmlWriter writer, CustomFieldCollection customFields, SpriterProject project, string fileName)
    {
      // Null or empty collections write nothing, so readers must treat a missing element as having
      // no fields.
      if (customFields != null && customFields.Count > 0)
      {
        writer.WriteStartElement(XmlProjectStrings.CustomFieldsElement);

        foreach (CustomField customField in customFields)
        {
          WriteCustomField(writer, customField, project, fileName);
        }

        writer.WriteEndElement();
      }
    }
    
    /// <summary>
    /// Each field stores its name and its type as the type's ToString text; field values are stored
    /// separately on each image.
    /// </summary>
    private static void WriteCustomField(XmlWriter writer, CustomField customField, SpriterProject project, String fileName)
    {
      writer.WriteStartElement(XmlProjectStrings.CustomFieldElement);

      // set name
      writer.WriteAttributeString(XmlProjectStrings.NameAttribute, customField.Name);

      // set type
      writer.WriteAttributeString(XmlProjectStrings.CustomFieldType, customField.Type.ToString());

      writer.WriteEndElement();
    }

    private static void WriteFolders(XmlWriter writer, FolderCollection folders, SpriterProject project, string fileName)
    {
      writer.WriteStartElement(XmlProjectStrings.MetaFoldersElement);

      foreach (string value in folders)
      {
        // Folder paths are stored relative to the project file's directory, using the
        // directory-specific relative path helper.
        writer.WriteElementString(XmlProjectStrings.FolderElement, Cyotek.IO.Path.GetRelativeDirectoryName(System.IO.Path.GetDirectoryName(fileName), value));
      }

      writer.WriteEndElement();
    }

    /// <summary>
    /// The calls below fix the order of the project's child elements. Each section writer opens and
    /// closes its own element, so the sections can be reordered without breaking nesting.
    /// </summary>
    private static void WriteProject(XmlWriter writer, SpriterProject project, String fileName)
    {
      writer.WriteElementString(XmlProjectStrings.CommentsElement, project.Comments);

      writer.WriteElementString(XmlProjectStrings.CanvasSizeElement, project.CanvasSize);
      writer.WriteElementString(XmlProjectStrings.MaximumSpriteSizeElement, project.MaximumSpriteSize);

      WriteFolders(writer, project.Folders, project, fileName);
      WriteExportOptions(writer, project.ExportOptions, project, fileName);
      WriteSpriteOptions(writer, project.SpriteOptions, project, fileName);
      WriteCssOptions(writer, project.CssOptions, project, fileName);
      WriteImages(writer, project.Images, project, fileName);
      WriteEffects(writer, project.Effects, project, fileName);
      WriteCustomCssTemplateCollection(writer, project.CssTemplates, project, fileName);
      WriteCustomHtmlTemplateCollection(writer, project.HtmlTemplates, project, fileName);
      WriteExportResult(writer, project.LastExportResult, project, fileName);
      WriteAddinSettings(writer, project.AddinSettings, project, fileName);
      WriteCustomFields(writer, project.CustomFields, project, fileName);

      // The output image is embedded only when one exists and the Output flag is set in
      // EmbeddedImageMode.
      if (project.OutputImage != null)
      {
        Boolean embedIt;

        embedIt = (project.EmbeddedImageMode & EmbeddedImageMode.Output) != 0;

        if (embedIt)
        {
          WriteImageData(writer, project.OutputImage);
        }
      }
    }

    private static void WriteGzip(System.Xml.XmlWriter writer, string elementName, Byte[] values)
    {
      String base85;

      using (System.IO.MemoryStream ms = new System.IO.MemoryStream())
      {
        // The GZipStream is disposed before ToArray because disposal writes the final compressed
        // block and the gzip trailer. MemoryStream.ToArray still works after the stream has been
        // closed.
        using (GZipStream deflateStream = new GZipStream(ms, CompressionMode.Compress))
        {
          deflateStream.Write(values, 0, values.Length);
        }

        // Z85 turns each 4-byte group into 5 printable characters, which keeps binary data safe
        // inside XML text.
        base85 = Z85Encoding.GetString(ms.ToArray(), Z85Options.AutoPad);
      }

      // An empty or null element name writes the CDATA into the element that is currently open.
      if (!String.IsNullOrEmpty(elementName))
      {
        writer.WriteStartElement(elementName);
        {
          writer.WriteCData(base85);
        }
        writer.WriteEndElement();
      }
      else
      {
        writer.WriteCData(base85);
      }
    }

    private static void WriteColorArray(System.Xml.XmlWriter writer, String elementName, Cyotek.Drawing.ArgbColor[] values)
    {
      Byte[] result;
      Int32 index;

      // Each color takes four bytes, so for example 3 colors give a 12-byte buffer.
      result = new Byte[values.Length * 4];

      for (index = 0; index < values.Length; index++)
      {
        Cyotek.Drawing.ArgbColor color = values[index];
        Int32 offset = index * 4;

        // The byte order is A, R, G, B. A color at index 1 with A=255, R=16, G=32, B=48 fills
        // offsets 4 to 7 with 255, 16, 32, 48.
        result[offset] = color.A;
        result[offset + 1] = color.R;
        result[offset + 2] = color.G;
        result[offset + 3] = color.B;
      }

      // The packed bytes are compressed and encoded the same way as indexed pixel data.
      WriteGzip(writer, elementName, result);
    }
    #endregion
  }
}
