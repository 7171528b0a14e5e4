/*
 * Serializes a sprite project into a gzip-compressed binary tag document, as an implementation of
 * IProjectWriter. The public Write overloads open a "Project" compound, write a FileVersion header
 * and then call the private overload taking a SpriterProject and file name, which walks the
 * project's settings, folders, images, effects, templates, last export result, add-in settings and
 * custom fields. Each collection gets its own helper, which writes a typed list or compound tag
 * and closes it. File and folder paths are stored relative to the directory of the target file
 * name, and booleans become bytes of 1 or 0. Pixel and palette data are gzip-compressed again on
 * their own before being stored as byte-array tags.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.IO.Compression;
using Cyotek.Data.Nbt;
using Cyotek.Data.Nbt.Serialization;
using Cyotek.Drawing;
using IOPath = Cyotek.IO.Path;

namespace Cyotek.Spriter.Serialization
{
  public sealed class NbtProjectWriter : IProjectWriter
  {
    #region Instance Methods

    /// <summary>
    /// Width and Height are written only when includeColor is true, which only the output image
    /// uses. Sprite and effect images pass false because their Bounds, written into the same
    /// compound just before, already supplies Width and Height tags. Depths above 8 bits store the
    /// raw pixels; depths of 8 or fewer store a palette plus per-pixel indexes.
    /// </summary>
    private static void Write(BinaryTagWriter writer, ImageData value, bool includeColor)
    {
      if (includeColor)
      {
        writer.WriteTag("Width", value.Size.Width);
        writer.WriteTag("Height", value.Size.Height);
      }

      writer.WriteTag("ColorDepth", (int)value.ColorDepth);

      if ((int)value.ColorDepth > 8)
      {
        // A null name passed here becomes "RawPixelData" only if the ArgbColor[] overload is the
        // one chosen.
        WriteDirect(writer, null, value.RawPixelData);
      }
      else
      {
        WriteDirect(writer, "Palette", value.Palette.ToArray());
        WriteDirect(writer, "PixelData", value.IndexedPixelData);
      }
    }

    /// <summary>
    /// Paths are made relative to the project file's folder, so the project can move together with
    /// its outputs, and an unresolvable path is stored as an empty string. EmbeddedImageMode is
    /// read from the project rather than from the export options, but is stored alongside them.
    /// </summary>
    private static void WriteExport(BinaryTagWriter writer, ExportOptions options, SpriterProject project, string fileName)
    {
      string path;

      path = System.IO.Path.GetDirectoryName(fileName);

      writer.WriteTag("ExportCss", (byte)(options.ExportCss ? 1 : 0));
      writer.WriteTag("CssFileNameRelative", IOPath.GetRelativeFileName(path, options.CssFileName) ?? string.Empty);
      writer.WriteTag("ExportSpriteSheet", (byte)(options.ExportSpriteSheet ? 1 : 0));
      writer.WriteTag("ExportSprites", (byte)(options.ExportSprites ? 1 : 0));
      writer.WriteTag("ImageFileNameRelative", IOPath.GetRelativeFileName(path, options.ImageFileName) ?? string.Empty);
      writer.WriteTag("ImageFormat", (int)options.ImageFormat);
      writer.WriteTag("ExportHtml", (byte)(options.ExportHtml ? 1 : 0));
      writer.WriteTag("HtmlFileNameRelative", IOPath.GetRelativeFileName(path, options.HtmlFileName) ?? string.Empty);
      writer.WriteTag("CreateBackups", (byte)(options.CreateBackups ? 1 : 0));
      writer.WriteTag("BackupHistorySize", options.BackupHistorySize);
      writer.WriteTag("OptimizationProfileName", options.OptimizationProfileName ?? string.Empty);
      writer.WriteTag("EmbeddedImageMode", (int)project.EmbeddedImageMode);
    }

    private static void WriteSpriteOptions(BinaryTagWriter writer, SpriteOptions options, SpriterProject project, string fileName)
    {
      writer.WriteTag("PackingMethod", (int)options.PackingMethod);
      writer.WriteTag("Orientation", (int)options.Orientation);
      writer.WriteTag("MaximumSize", options.MaximumSize);
      // The color is stored as text through ColorHelpers rather than as a number.
      writer.WriteTag("BackgroundColor", ColorHelpers.ToColorString(options.BackgroundColor));
      writer.WriteTag("ForcePowerOfTwo", (byte)(options.ForcePowerOfTwo ? 1 : 0));
      writer.WriteTag("SortImages", (byte)(options.SortImages ? 1 : 0));
      // The prefixed helpers expand names, so this yields the tags MinimumSizeWidth and
      // MinimumSizeHeight, and the next line yields PaddingLeft, PaddingTop, PaddingRight and
      // PaddingBottom.
      WriteSize(writer, "MinimumSize", options.MinimumSize);
      WritePadding(writer, "Padding", options.Padding);
    }

    private static void WriteCssOptions(BinaryTagWriter writer, CssOptions options, SpriterProject project, string fileName)
    {
      // Each text option below is written as an empty string when it is null or empty, so a reader
      // always finds all five tags.
      writer.WriteTag("OverwriteMode", (int)options.OverwriteMode);

      if (string.IsNullOrEmpty(options.Prefix))
      {
        writer.WriteTag("Prefix", string.Empty);
      }
      else
      {
        writer.WriteTag("Prefix", options.Prefix);
      }

      if (string.IsNullOrEmpty(options.Suffix))
      {
        writer.WriteTag("Suffix", string.Empty);
      }
      else
      {
        writer.WriteTag("Suffix", options.Suffix);
      }

      if (string.IsNullOrEmpty(options.ClassPrefix))
      {
        writer.WriteTag("ClassPrefix", string.Empty);
      }
      else
      {
        writer.WriteTag("ClassPrefix", options.ClassPrefix);
      }

      if (string.IsNullOrEmpty(options.ClassSuffix))
      {
        writer.WriteTag("ClassSuffix", string.Empty);
      }
      else
      {
        writer.WriteTag("ClassSuffix", options.ClassSuffix);
      }

      if (string.IsNullOrEmpty(options.ClassQualifier))
      {
        writer.WriteTag("ClassQualifier", string.Empty);
      }
      else
      {
        writer.WriteTag("ClassQualifier", options.ClassQualifier);
      }

      writer.WriteTag("InvertPositions", (byte)(options.InvertPositions ? 1 : 0));
    }

    /// <summary>
    /// Writes one element of the Images list as an unnamed compound, with the Guid stored as its
    /// 16-byte array form. Source pixels are embedded only when the project's EmbeddedImageMode
    /// includes the Source flag and the image has been loaded.
    /// </summary>
    private static void WriteSpriteImage(BinaryTagWriter writer, SpriteImage image, SpriterProject project, string fileName)
    {
      writer.WriteStartTag(TagType.Compound);
      writer.WriteTag("Unique", image.Id.ToByteArray());
      writer.WriteTag("FileName", IOPath.GetRelativeFileName(Path.GetDirectoryName(fileName), image.FileName) ?? string.Empty);
      writer.WriteTag("ClassName", image.ClassName ?? string.Empty);
      writer.WriteTag("Include", (byte)(!image.IsIncluded ? 1 : 0));
      writer.WriteTag("Locked", (byte)(image.IsLocked ? 1 : 0));
      writer.WriteTag("IncludeDerivedImages", (byte)(!image.IncludeDerivedImages ? 1 : 0));
      Write(writer, image.Bounds);

      if ((project.EmbeddedImageMode & EmbeddedImageMode.Source) != 0 && image.Image != null)
      {
        Write(writer, image.Image, includeColor: false);
      }

      WriteCustomFieldValues(writer, image.CustomFieldValues, project, fileName);
      writer.WriteEndTag();
    }

    /// <summary>
    /// An empty collection writes no CustomFieldValues tag at all, so readers must treat its
    /// absence as no values. A null value is stored as an empty string.
    /// </summary>
    private static void WriteCustomFieldValues(BinaryTagWriter writer, CustomFieldValueCollection source, SpriterProject project, string fileName)
    {
      int count;

      count = source.Count;

      if (count > 0)
      {
        writer.WriteStartTag(TagType.List);
        writer.WriteTag("CustomFieldValues");
        writer.WriteStartArray(TagType.Compound, source.Count);

        foreach (KeyValuePair<string, string> pair in source)
        {
          writer.WriteStartTag(TagType.Compound);

          writer.WriteTag("Name", pair.Key);
          writer.WriteTag("Value", pair.Value ?? string.Empty);

          writer.WriteEndTag();
        }

        writer.WriteEndTag();
      }
    }

    /// <summary>
    /// The list header declares images.Count up front, so exactly that many compounds must follow
    /// it.
    /// </summary>
    private static void Write(BinaryTagWriter writer, SpriteImageCollection images, SpriterProject project, string fileName)
    {
      writer.WriteStartTag("Images", TagType.List, TagType.Compound, images.Count);

      foreach (SpriteImage image in images)
      {
        WriteSpriteImage(writer, image, project, fileName);
      }

      writer.WriteEndTag();
    }

    /// <summary>
    /// Writes one effect compound. The list header needs its element count before any element is
    /// written, so the images are counted first, using the same test as the filter in the second
    /// loop; if the two conditions drift apart, the declared count and the written elements will
    /// disagree. For example, with five project images of which two appear in either dictionary,
    /// the header declares 2 and two compounds follow.
    /// </summary>
    private static void Write(BinaryTagWriter writer, Effect effect, SpriterProject project, string fileName)
    {
      int imageCount;

      imageCount = 0;

      // count images that have effect data
      foreach (SpriteImage image in project.Images)
      {
        if (effect.Images.ContainsKey(image.Id) || project.Effects.EffectImages.ContainsKey(image.Id))
        {
          imageCount++;
        }
      }

      writer.WriteStartTag(TagType.Compound);
      writer.WriteTag("Unique", effect.Id.ToByteArray());
      writer.WriteTag("DefinitionName", effect.DefinitionName ?? string.Empty);
      writer.WriteTag("ClassPrefix", effect.ClassPrefix ?? string.Empty);
      writer.WriteTag("ClassSuffix", effect.ClassSuffix ?? string.Empty);
      writer.WriteTag("ApplyToCopies", (byte)(effect.ApplyToCopies ? 1 : 0));
      writer.WriteTag("ApplyToAllImages", (byte)(effect.ApplyToAllImages ? 1 : 0));
      writer.WriteTag("Enabled", (byte)(effect.Enabled ? 1 : 0));

      writer.WriteStartTag("MissingImages", TagType.List, TagType.Compound, imageCount);

      // write out content
      foreach (SpriteImage image in project.Images)
      {
        // ignore images without effect data
        if (!effect.Images.ContainsKey(image.Id) && !project.Effects.EffectImages.ContainsKey(image.Id))
        {
          continue;
        }

        writer.WriteStartTag(TagType.Compound);
        writer.WriteTag("Unique", image.Id.ToByteArray());

        // Bounds and pixels of generated effect images are embedded only under the Effects flag;
        // otherwise each element holds just the Unique id.
        if ((project.EmbeddedImageMode & EmbeddedImageMode.Effects) != 0)
        {
          foreach (SpriteImage sourceImage in project.Effects.EffectImages)
          {
            if (sourceImage.Effect.Id == effect.Id && sourceImage.Source.Id == image.Id)
            {
              Write(writer, sourceImage.Bounds);

              if (sourceImage.Image != null)
              {
                Write(writer, sourceImage.Image, includeColor: false);
              }
            }
          }
        }

        writer.WriteEndTag(); // image
      }

      writer.WriteEndTag(); // images

      if (effect.Settings != null)
      {
        // Settings are stored as a single JSON string tag, and the tag is left out when there are
        // no settings.
        writer.WriteTag("Settings", Text.Json.Format(effect.Settings));
      }

      writer.WriteEndTag(); // effect
    }

    private static void Write(BinaryTagWriter writer, EffectCollection effects, SpriterProject project, string fileName)
    {
      writer.WriteStartTag("Effects", TagType.List, TagType.Compound, effects.Count);

      foreach (Effect effect in effects)
      {
        Write(writer, effect, project, fileName);
      }

      writer.WriteEndTag();
    }

    /// <summary>
    /// CSS and HTML templates share this layout and differ only in the name of the enclosing list.
    /// </summary>
    private static void Write(BinaryTagWriter writer, Template value, SpriterProject project, string fileName)
    {
      writer.WriteStartTag(TagType.Compound);
      {
        writer.WriteTag("RepeatMode", (int)value.RepeatMode);
        writer.WriteTag("Text", value.Text ?? string.Empty);
      }
      writer.WriteEndTag();
    }

    private static void Write(BinaryTagWriter writer, CssTemplateCollection value, SpriterProject project, string fileName)
    {
      writer.WriteStartTag("Templates", TagType.List, TagType.Compound, value.Count);
      {
        foreach (Template template in value)
        {
          Write(writer, template, project, fileName);
        }
      }
      writer.WriteEndTag();
    }

    private static void Write(BinaryTagWriter writer, HtmlTemplateCollection value, SpriterProject project, string fileName)
    {
      writer.WriteStartTag("HtmlTemplates", TagType.List, TagType.Compound, value.Count);
      {
        foreach (Template template in value)
        {
          Write(writer, template, project, fileName);
        }
      }
      writer.WriteEndTag();
    }

    private static void Write(BinaryTagWriter writer, ExportFileResult result, SpriterProject project, string fileName)
    {
      // The tag name comes from the lowercased FileType name, so Sprite, Css and Html results each
      // land under a different key inside LastExportResult.
      writer.WriteStartTag(result.FileType.ToString().ToLowerInvariant(), TagType.Compound);
      writer.WriteTag("Success", (byte)(result.Success ? 1 : 0));

      // FileName is left out entirely when the export produced no file name.
      if (!string.IsNullOrEmpty(result.FileName))
      {
        writer.WriteTag("FileName", IOPath.GetRelativeFileName(Path.GetDirectoryName(fileName), result.FileName) ?? string.Empty);
      }

      writer.WriteEndTag();
    }

    /// <summary>
    /// A null result writes nothing, so LastExportResult is optional in the file. ToBinary packs
    /// the timestamp, including its DateTimeKind, into one long.
    /// </summary>
    private static void Write(BinaryTagWriter writer, ExportResult value, SpriterProject project, string fileName)
    {
      if (value != null)
      {
        writer.WriteStartTag("LastExportResult", TagType.Compound);

        writer.WriteTag("Success", (byte)(value.Success ? 1 : 0));
        writer.WriteTag("Timestamp", value.Timestamp.ToBinary());

        Write(writer, value.Sprite, project, fileName);
        Write(writer, value.Css, project, fileName);
        Write(writer, value.Html, project, fileName);

        // The Classes list is written only when there is at least one class name.
        if (value.Classes != null && value.Classes.Length > 0)
        {
          writer.WriteStartTag("Classes", TagType.List, TagType.String, value.Classes.Length);

          foreach (string className in value.Classes)
          {
            writer.WriteTag(className ?? string.Empty);
          }
          
          writer.WriteEndTag();
        }

        writer.WriteEndTag();  // LastExportResult
      }
    }

    private static void Write(BinaryTagWriter writer, AddinSettings value, SpriterProject project, string fileName)
    {
      // Each setting key becomes a tag name as it is, and a null value is written as an empty
      // string.
      writer.WriteStartTag("AddinSettings", TagType.Compound);
      foreach(KeyValuePair<string, string> setting in value)
      {
        writer.WriteTag(setting.Key, setting.Value ?? string.Empty);
      }

      writer.WriteEndTag();
    }

    private static void Write(BinaryTagWriter writer, CustomFieldCollection value, SpriterProject project, string fileName)
    {
      // Null or empty collections write no CustomFields tag. The Type enum is stored as its
      // integer value.
      if (value != null && value.Count > 0)
      {
        writer.WriteStartTag("CustomFields", TagType.List, TagType.Compound, value.Count);

        foreach (CustomField customField in value)
        {
          writer.WriteStartTag(TagType.Compound);

          writer.WriteTag("Name", customField.Name);
          writer.WriteTag("Type", (int)customField.Type);

          writer.WriteEndTag();
        }

        writer.WriteEndTag();
      }
    }

    private static void Write(BinaryTagWriter writer, FolderCollection folders, SpriterProject project, string fileName)
    {
      int count;

      count = folders.Count;

      // Folders are stored relative to the project file's directory, and the tag is omitted when
      // there are none.
      if (count > 0)
      {
        writer.WriteStartTag("Folders", TagType.List, TagType.String, folders.Count);

        foreach (string value in folders)
        {
          writer.WriteTag(IOPath.GetRelativeDirectoryName(Path.GetDirectoryName(fileName), value) ?? string.Empty);
        }

        writer.WriteEndTag();
      }
    }

    /// <summary>
    /// Writes the project body in a fixed order of tags. The output image is embedded only when
    /// EmbeddedImageMode includes Output and an output image exists.
    /// </summary>
    private static void Write(BinaryTagWriter writer, SpriterProject project, string fileName)
    {
      writer.WriteTag("Comments", project.Comments ?? string.Empty);
      WriteSize(writer, "CanvasSize", project.CanvasSize);
      WriteSize(writer, "MaximumSpriteSize", project.MaximumSpriteSize);
      Write(writer, project.Folders, project, fileName);
      WriteExport(writer, project.ExportOptions, project, fileName);
      WriteSpriteOptions(writer, project.SpriteOptions, project, fileName);
      WriteCssOptions(writer, project.CssOptions, project, fileName);
      Write(writer, project.Images, project, fileName);
      Write(writer, project.Effects, project, fileName);
      Write(writer, project.CssTemplates, project, fileName);
      Write(writer, project.HtmlTemplates, project, fileName);
      Write(writer, project.LastExportResult, project, fileName);
      Write(writer, project.AddinSettings, project, fileName);
      Write(writer, project.CustomFields, project, fileName);

      if ((project.EmbeddedImageMode & EmbeddedImageMode.Output) != 0 && project.OutputImage != null)
      {
        writer.WriteStartTag("OutputImage", TagType.Compound);
        Write(writer, project.OutputImage, includeColor: true);
        writer.WriteEndTag();
      }
    }

    /// <summary>
    /// The inner GZipStream must be disposed before ToArray, because disposal writes the final
    /// compressed block and the gzip footer; reading the buffer earlier would give a truncated
    /// stream.
    /// </summary>
    private static void WriteDirect(BinaryTagWriter writer, string name, byte[] value)
    {
      byte[] buffer;

      using (MemoryStream memory = new MemoryStream())
      {
        using (System.IO.Compression.GZipStream sstream = new System.IO.Compression.GZipStream(memory, System.IO.Compression.CompressionMode.Compress))
        {
          sstream.Write(value, 0, value.Length);
        }

        buffer = memory.ToArray();
      }

      writer.WriteTag(name, buffer);
    }

    private static void WriteDirect(BinaryTagWriter writer, string name, ArgbColor[] value)
    {
      byte[] buffer;

      // yes, this is just BGRA inverted in a single array
      buffer = new byte[value.Length * 4];

      for (int i = 0; i < value.Length; i++)
      {
        ArgbColor color;

        color = value[i];

        buffer[i * 4 + 0] = color.A;
        buffer[i * 4 + 1] = color.R;
        buffer[i * 4 + 2] = color.G;
        buffer[i * 4 + 3] = color.B;
      }

      WriteDirect(writer, name ?? "RawPixelData", buffer);
    }

    /// <summary>
    /// The header is written first inside the Project compound, so a reader can check the format
    /// version before reading the rest.
    /// </summary>
    private static void WriteHeader(BinaryTagWriter writer)
    {
      // file format version
      writer.WriteTag(nameof(SpriterProject.FileVersion), 2);
    }

    private static void WritePadding(BinaryTagWriter writer, string name, BoxPadding padding)
    {
      writer.WriteTag(name + "Left", padding.Left);
      writer.WriteTag(name + "Top", padding.Top);
      writer.WriteTag(name + "Right", padding.Right);
      writer.WriteTag(name + "Bottom", padding.Bottom);
    }

    /// <summary>
    /// The tags carry no prefix, so they sit directly in the enclosing compound next to that
    /// compound's other tags.
    /// </summary>
    private static void Write(BinaryTagWriter writer, Rectangle value)
    {
      writer.WriteTag("X", value.X);
      writer.WriteTag("Y", value.Y);
      writer.WriteTag("Width", value.Width);
      writer.WriteTag("Height", value.Height);
    }

    private static void WriteSize(BinaryTagWriter writer, string name, Size value)
    {
      writer.WriteTag(name + "Width", value.Width);
      writer.WriteTag(name + "Height", value.Height);
    }

    #endregion

    #region IProjectWriter

    /// <summary>
    /// File.Create replaces any existing file. leaveOpen lets the GZipStream be closed first,
    /// writing its footer, before the outer using closes the file.
    /// </summary>
    public void Write(SpriterProject project, string fileName)
    {
      using (Stream baseStream = File.Create(fileName))
      {
        using (GZipStream stream = new GZipStream(baseStream, System.IO.Compression.CompressionMode.Compress, leaveOpen: true))
        {
          this.Write(project, stream, fileName);
        }
      }
    }

    /// <summary>
    /// Writes the whole document to a stream that the caller supplies and keeps. It flushes but
    /// does not close the stream, and compresses only if the caller passes a compressing stream, as
    /// the file-name overload does. The file name is used only as the base for relative paths and
    /// is never opened here.
    /// </summary>
    public void Write(SpriterProject project, Stream stream, string fileName)
    {
      BinaryTagWriter writer;

      writer = new BinaryTagWriter(stream);

      writer.WriteStartDocument();
      writer.WriteStartTag("Project", TagType.Compound);

      WriteHeader(writer);
      Write(writer, project, fileName);

      writer.WriteEndTag();
      writer.WriteEndDocument();
      writer.Flush();
    }

    #endregion
  }
}
