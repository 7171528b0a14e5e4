/*
 * Loads a project saved as a binary NBT tag document into an existing SpriterProject object. The
 * public Read methods load an NbtDocument. LoadFrom checks the root tag, then ApplyProject copies
 * each section into the project in a fixed order: folders, options, sprite images, effects,
 * templates, the canvas image, the last export result, addin settings and custom fields. Relative
 * paths in the document are resolved against the directory of the project's file name. Pixel data
 * is stored as gzip-compressed byte arrays, either as 32-bit colours or as 8-bit indices with a
 * separate palette. CanRead reads only the first tag's type and name to recognise the format.
 */
using System;
using System.Drawing;
using System.IO;
using System.IO.Compression;
using Cyotek.Data.Nbt;
using Cyotek.Data.Nbt.Serialization;
using Cyotek.Drawing;
using Cyotek.Text;

namespace Cyotek.Spriter.Serialization
{
  /// <summary>
  /// Holds no fields; every helper is static and writes only into the project and objects passed to
  /// it, so one instance can serve any number of reads.
  /// </summary>
  public sealed class NbtProjectReader : IProjectReader
  {
    #region Instance Methods

    /// <summary>
    /// Fills an existing ImageData from a compound that holds colour depth, size and compressed
    /// pixel entries. A missing depth falls back to 32 and a missing size gives 0x0. Only 8-bit and
    /// 32-bit depths are handled; any other value throws InvalidDataException.
    /// </summary>
    internal static void ApplyImageData(TagCompound compound, ImageData imageData)
    {
      ColorDepth colorDepth;

      // All three pixel fields are cleared first, so a 32-bit result never keeps an earlier
      // palette or index array, and an 8-bit result never keeps old colour data.
      imageData.IndexedPixelData = null;
      imageData.RawPixelData = null;
      imageData.Palette = null;
      imageData.ColorDepth = (ColorDepth)compound.GetIntValue(SpriterProject.PropertyImageColorDepth, 32);
      imageData.Size = new Size(compound.GetIntValue(SpriterProject.PropertyImagePixelWidth, 0), compound.GetIntValue(SpriterProject.PropertyImagePixelHeight, 0));

      colorDepth = imageData.ColorDepth;

      switch (colorDepth)
      {
        case ColorDepth.Depth8Bit:
          ApplyIndexedImageData(compound, imageData);
          break;
        case ColorDepth.Depth32Bit:
          ApplyArgbImageData(compound, imageData);
          break;
        default:
          throw new InvalidDataException(string.Format(Resources.ERROR_UNKNOWN_COLOR_DEPTH, imageData.ColorDepth));
      }
    }

    /// <summary>
    /// Passes no entry name, so GetRawPixelData falls back to the default image data entry and
    /// decodes it into one colour per four bytes.
    /// </summary>
    private static void ApplyArgbImageData(TagCompound compound, ImageData imageData)
    {
      imageData.RawPixelData = GetRawPixelData(compound);
    }

    /// <summary>
    /// The palette and the pixel indices come from two separate entries. The palette is decoded
    /// four bytes per colour, while the indices are kept as the unzipped bytes without conversion.
    /// </summary>
    private static void ApplyIndexedImageData(TagCompound compound, ImageData imageData)
    {
      imageData.Palette = new ArgbColorPalette(GetRawPixelData(compound, SpriterProject.PropertyImageRawPaletteData));
      imageData.IndexedPixelData = GetIndexedPixelData(compound, SpriterProject.PropertyImageRawData);
    }

    /// <summary>
    /// The order of steps matters. Sprite images are loaded before effects because ApplyEffect
    /// looks images up by id in the effect's project image collection. Sizes are recalculated and
    /// watch folders scanned only after every image and effect is in place.
    /// </summary>
    private static void ApplyProject(TagCompound compound, SpriterProject project, string  fileName)
    {
      TagCompound canvasCompound;

      project.Comments = compound.GetStringValue(XmlSpriterProject.PropertyComments, string.Empty);
      project.CanvasSize = GetSize(compound, XmlSpriterProject.PropertyCanvasSize);
      project.MaximumSpriteSize = GetSize(compound, XmlSpriterProject.PropertyMaximumSpriteSize);
      ApplyFolders(compound, project.Folders, project, fileName);
      ApplyExportOptions(compound, project.ExportOptions, project, fileName);
      ApplySpriteOptions(compound, project.SpriteOptions, project, fileName);
      ApplyCssOptions(compound, project.CssOptions, project, fileName);
      ApplySpriteImages(compound, project.Images, project, fileName);
      ApplyEffects(compound, project.Effects, project, fileName);
      ApplyCssTemplates(compound, project.CssTemplates, project, fileName);
      ApplyHtmlTemplates(compound, project.HtmlTemplates, project, fileName);

      // The canvas image is optional. Without its compound, OutputImage becomes null rather than
      // keeping whatever image was there before.
      canvasCompound = compound.GetCompound(XmlSpriterProject.PropertyCanvasImage);

      project.OutputImage = canvasCompound != null ? GetImageData(canvasCompound) : null;

      {
        // A fresh ExportResult is created only when the document holds one. Otherwise any previous
        // result is dropped by setting it to null.
        TagCompound exportResultCompound = compound.GetCompound(XmlSpriterProject.PropertyLastExportResult);

        if (exportResultCompound != null)
        {
          project.LastExportResult = new ExportResult();
          ReadExportResult(exportResultCompound, project.LastExportResult, project, fileName);
        }
        else
        {
          project.LastExportResult = null;
        }
      }

      ApplyAddinSettings(compound, project.AddinSettings, project, fileName);
      ApplyCustomFields(compound, project.CustomFields, project, fileName);

      project.RecalculateSpriteSizes();
      project.ScanWatchFolders();

      #region Backwards Compatibility

      // Version 1 files may carry no templates at all. Any empty collection gets clones of the
      // defaults, so the shared default instances are never placed in the project.
      if (project.FileVersion == 1)
      {
        if (project.CssTemplates.Count == 0)
        {
          CopyTemplates(TemplateCollection.CssDefault, project.CssTemplates);
        }

        if (project.HtmlTemplates.Count == 0)
        {
          CopyTemplates(TemplateCollection.HtmlDefault, project.HtmlTemplates);
        }
      }

      #endregion
    }

    /// <summary>
    /// Rebuilds the folder list from a list of string tags and silently skips any other tag type.
    /// Each stored path is made absolute against the directory containing fileName.
    /// </summary>
    private static void ApplyFolders(TagCompound compound, FolderCollection folders, SpriterProject project, string fileName)
    {
      folders.Clear();

      {
        TagList folderList;

        folderList = compound.GetList(SpriterProject.PropertyFolders);

        if (folderList != null)
        {
          foreach (Tag tag in folderList.Value)
          {
            TagString tagString;

            tagString = tag as TagString;

            if (tagString != null)
            {
              folders.Add(Cyotek.IO.Path.GetAbsolutePath(Path.GetDirectoryName(fileName), tagString.Value));
            }
          }
        }
      }
    }

    /// <summary>
    /// Missing keys give false, empty or 0, except CreateBackups, which defaults to true, and
    /// BackupHistorySize, which defaults to 3. The CSS, image and HTML file names are resolved
    /// against the project file's directory.
    /// </summary>
    private static void ApplyExportOptions(TagCompound compound, ExportOptions exportOptions, SpriterProject project, string fileName)
    {
      string rootPath;
      
      rootPath = Path.GetDirectoryName(fileName);

      exportOptions.ExportCss = compound.GetBooleanValue(XmlExportOptions.PropertyCssEnabled, false);
      exportOptions.CssFileName = Cyotek.IO.Path.GetAbsoluteFileName(rootPath, compound.GetStringValue(XmlExportOptions.PropertyCssFileName, string.Empty));
      exportOptions.ExportSpriteSheet = compound.GetBooleanValue(XmlExportOptions.PropertyExportImage, false);
      exportOptions.ExportSprites = compound.GetBooleanValue(XmlExportOptions.PropertyExportSprites, false);
      exportOptions.ImageFileName = Cyotek.IO.Path.GetAbsoluteFileName(rootPath, compound.GetStringValue(XmlExportOptions.PropertyImageFileName, string.Empty));
      exportOptions.ImageFormat = (SpriteImageFormat)compound.GetIntValue(XmlExportOptions.PropertyImageFormat, 0);
      exportOptions.ExportHtml = compound.GetBooleanValue(XmlExportOptions.PropertyHtmlEnabled, false);
      exportOptions.HtmlFileName = Cyotek.IO.Path.GetAbsoluteFileName(rootPath, compound.GetStringValue(XmlExportOptions.PropertyHtmlFileName, string.Empty));
      exportOptions.CreateBackups = compound.GetBooleanValue(XmlExportOptions.PropertyCreateBackups, true);
      exportOptions.BackupHistorySize = compound.GetIntValue(XmlExportOptions.PropertyBackupHistorySize, 3);
      exportOptions.OptimizationProfileName = compound.GetStringValue(XmlExportOptions.PropertyOptimizationProfileName, string.Empty);
      // This is a project-level setting, but it is read here alongside the export options.
      project.EmbeddedImageMode = (EmbeddedImageMode)compound.GetIntValue(SpriterProject.PropertyEmbeddedImageMode, 0);
    }

    /// <summary>
    /// The minimum size is read as a width/height pair, and padding as four separate keys that all
    /// share the padding property name as a prefix.
    /// </summary>
    private static void ApplySpriteOptions(TagCompound compound, SpriteOptions options, SpriterProject project, string fileName)
    {
      options.MinimumSize = GetSize(compound, XmlSpriteOptions.PropertyMinimumSize);

      {
        options.PackingMethod = (SpritePackingMethod)compound.GetIntValue(XmlSpriteOptions.PropertyPackingMethod, 0);
        options.Orientation = (Orientation)compound.GetIntValue(XmlSpriteOptions.PropertyOrientation, 0);
        options.MaximumSize = compound.GetIntValue(XmlSpriteOptions.PropertyMaximumSize, 0);
        options.Padding = LoadPadding(compound, XmlSpriteOptions.PropertyPadding);
        // The background colour is stored as text and converted with ColorHelpers. A missing key
        // passes an empty string to it.
        options.BackgroundColor = ColorHelpers.FromString(compound.GetStringValue(XmlSpriteOptions.PropertyBackgroundColor, string.Empty));
        options.ForcePowerOfTwo = compound.GetBooleanValue(XmlSpriteOptions.PropertyForcePowerOfTwo, false);
        options.SortImages = compound.GetBooleanValue(XmlSpriteOptions.PropertySortImages, true);
      }
    }

    /// <summary>
    /// Missing keys give empty strings, except ClassQualifier, which falls back to
    /// XmlCssOptions.DefaultQualifierString, and InvertPositions, which defaults to true.
    /// </summary>
    private static void ApplyCssOptions(TagCompound compound, CssOptions options, SpriterProject project, string fileName)
    {
      options.OverwriteMode = (OverwriteMode)compound.GetIntValue(SpriterProject.PropertyCssOverwriteMode, 0);
      options.Prefix = compound.GetStringValue(XmlCssOptions.PropertyQualifier, string.Empty);
      options.Suffix = compound.GetStringValue(XmlCssOptions.PropertyQualifierSuffix, string.Empty);
      options.ClassPrefix = compound.GetStringValue(XmlCssOptions.PropertyClassPrefix, string.Empty);
      options.ClassSuffix = compound.GetStringValue(XmlCssOptions.PropertyClassSuffix, string.Empty);
      options.ClassQualifier = compound.GetStringValue(XmlCssOptions.PropertyQualifierString, XmlCssOptions.DefaultQualifierString);
      options.InvertPositions = compound.GetBooleanValue(XmlCssOptions.PropertyInvertPositions, true);
    }

    /// <summary>
    /// Clears the collection, then builds one SpriteImage for each compound in the list and keeps
    /// the stored order. Entries of any other tag type are skipped.
    /// </summary>
    private static void ApplySpriteImages(TagCompound compound, SpriteImageCollection images, SpriterProject project, string fileName)
    {
      images.Clear();

      {
        TagList imagesList;

        imagesList = compound.GetList(SpriterProject.PropertyImages);

        if (imagesList != null)
        {
          foreach (Tag tag in imagesList.Value)
          {
            TagCompound tagCompound;

            tagCompound = tag as TagCompound;

            if (tagCompound != null)
            {
              SpriteImage image;

              image = new SpriteImage();
              ApplySpriteImage(tagCompound, image, project, fileName);

              images.Add(image);
            }
          }
        }
      }
    }

    /// <summary>
    /// The document stores exclusion flags, so they are negated here. For example, a missing
    /// exclude key reads as false, which makes IsIncluded true. A missing id gives Guid.Empty, and
    /// Image stays null when the compound carries no pixel data.
    /// </summary>
    private static void ApplySpriteImage(TagCompound compound, SpriteImage image, SpriterProject project, string fileName)
    {
      image.Id = compound.GetGuidValue(SpriteImage.PropertyId, Guid.Empty);
      image.IsIncluded = !compound.GetBooleanValue(SpriterProject.PropertyExcludeImage, false);
      image.IsLocked = compound.GetBooleanValue(SpriterProject.PropertyLocked, false);
      image.IncludeDerivedImages = !compound.GetBooleanValue(SpriteImage.PropertyExcludeNested, false);
      image.ClassName = compound.GetStringValue(SpriteImage.PropertyClassName, string.Empty);
      image.SetFileName(Cyotek.IO.Path.GetAbsolutePath(Path.GetDirectoryName(fileName), compound.GetStringValue(SpriteImage.PropertyFileName, string.Empty)));
      image.Bounds = GetBounds(compound);
      image.Image = GetImageData(compound);
      ApplyCustomFieldValues(compound, image.CustomFieldValues, project, fileName);
    }

    /// <summary>
    /// Each compound entry adds one name/value pair, and missing parts become empty strings.
    /// Entries of any other tag type are ignored.
    /// </summary>
    private static void ApplyCustomFieldValues(TagCompound compound, CustomFieldValueCollection values, SpriterProject project, string fileName)
    {
      values.Clear();

      {
        TagList valueList;

        valueList = compound.GetList(XmlCustomFieldValueCollection.PropertyValues);

        if (valueList != null)
        {
          foreach (Tag tag in valueList.Value)
          {
            TagCompound tagCompound;

            tagCompound = tag as TagCompound;

            if (tagCompound != null)
            {
              string name;
              string value;

              name = tagCompound.GetStringValue(XmlCustomFieldValue.PropertyName, string.Empty);
              value = tagCompound.GetStringValue(XmlCustomFieldValue.PropertyValue, string.Empty);

              values.Add(name, value);
            }
          }
        }
      }
    }

    /// <summary>
    /// Each effect is given the collection's Project before ApplyEffect runs, because ApplyEffect
    /// resolves image ids through effect.Project.Images.
    /// </summary>
    private static void ApplyEffects(TagCompound compound, EffectCollection effects, SpriterProject project, string fileName)
    {
      effects.Clear();

      {
        TagList effectList;

        effectList = compound.GetList(XmlSpriterProject.PropertyEffects);

        if (effectList != null)
        {
          foreach (Tag tag in effectList.Value)
          {
            TagCompound tagCompound;

            tagCompound = tag as TagCompound;

            if (tagCompound != null)
            {
              Effect effect;

              effect = new Effect()
              {
                Project = effects.Project
              };

              ApplyEffect(tagCompound, effect, project, fileName);
              effects.Add(effect);
            }
          }
        }
      }
    }

    /// <summary>
    /// Reads the effect's scalar properties, then its list of per-image entries, and finally its
    /// JSON settings. Images go into effect.Images only when the effect does not apply to all
    /// images. Any stored rendered pixels are handed to project.AddImage together with their
    /// bounds.
    /// </summary>
    private static void ApplyEffect(TagCompound compound, Effect effect, SpriterProject project, string fileName)
    {
      TagList imageEffects;

      effect.Images.Clear();
      effect.Id = compound.GetGuidValue(XmlEffect.PropertyId, Guid.Empty);
      effect.DefinitionName = compound.GetStringValue(XmlEffect.PropertyDefinitionName, string.Empty);
      effect.ClassPrefix = compound.GetStringValue(XmlEffect.PropertyClassPrefix, string.Empty);
      effect.ClassSuffix = compound.GetStringValue(XmlEffect.PropertyClassSuffix, string.Empty);
      effect.ApplyToCopies = compound.GetBooleanValue(XmlEffect.PropertyApplyToCopies, false);
      effect.ApplyToAllImages = compound.GetBooleanValue(XmlEffect.PropertyApplyToAllImages, false);
      effect.Enabled = compound.GetBooleanValue(XmlEffect.PropertyEnabled, true);
      imageEffects = compound.GetList(XmlEffect.PropertyImageEffects);

      if (imageEffects != null)
      {
        foreach (Tag tag in imageEffects.Value)
        {
          TagCompound tagCompound;

          tagCompound = tag as TagCompound;

          if (tagCompound != null)
          {
            Guid guid;
            SpriteImage image;
            ImageData imageData;

            // Each per-image entry reuses the effect id key to hold the id of the sprite image it
            // belongs to.
            guid = tagCompound.GetGuidValue(XmlEffect.PropertyId, Guid.Empty);
            image = effect.Project.Images[guid];

            if (!effect.ApplyToAllImages)
            {
              effect.Images.Add(image);
            }

            // Rendered pixels are optional per entry. GetImageData returns null when the keys are
            // absent, and then nothing is registered with the project.
            imageData = GetImageData(tagCompound);

            if (imageData != null)
            {
              project.AddImage(image, effect, imageData, GetBounds(tagCompound));
            }
          }
        }
      }

      {
        string text;

        // No default is passed here, and IsNullOrWhiteSpace covers both a null and a blank result.
        // Settings are parsed only when the effect's definition declares a settings type;
        // otherwise Settings is left untouched.
        text = compound.GetStringValue(XmlEffect.PropertySettings);

        if (!string.IsNullOrWhiteSpace(text) && effect.Definition != null && effect.Definition.SettingsType != null)
        {
          effect.Settings = Json.Parse(text, effect.Definition.SettingsType, JsonOptions.None);
        }
      }
    }

    /// <summary>
    /// CSS and HTML templates share one loader and differ only in the list name they read.
    /// </summary>
    private static void ApplyCssTemplates(TagCompound compound, CssTemplateCollection templates, SpriterProject project, string fileName)
    {
      ApplyTemplates(compound, XmlCssOptions.CollectionCss, templates, project, fileName);
    }

    private static void ApplyHtmlTemplates(TagCompound compound, HtmlTemplateCollection templates, SpriterProject project, string fileName)
    {
      ApplyTemplates(compound, XmlCssOptions.CollectionTemplates, templates, project, fileName);
    }

    /// <summary>
    /// Clears the collection, then adds one Template for each compound in the named list. A missing
    /// repeat mode gives 0, and missing text gives an empty string.
    /// </summary>
    private static void ApplyTemplates(TagCompound compound, string collectionName, TemplateCollection templates, SpriterProject project, string fileName)
    {
      templates.Clear();

      {
        TagList templatesList = compound.GetList(collectionName);

        if (templatesList != null)
        {
          foreach (Tag tag in templatesList.Value)
          {
            TagCompound tagCompound;

            tagCompound = tag as TagCompound;

            if (tagCompound != null)
            {
              Template template;

              template = new Template()
              {
                RepeatMode = (TemplateRepeatMode)tagCompound.GetIntValue(XmlTemplate.PropertyRepeatMode, 0),
                Text = tagCompound.GetStringValue(XmlTemplate.PropertyValue, string.Empty),
              };

              templates.Add(template);
            }
          }
        }
      }
    }

    /// <summary>
    /// Addin settings are stored as a compound of named string tags: each tag's name becomes the
    /// key and its value the setting. Tags of any other type are skipped.
    /// </summary>
    private static void ApplyAddinSettings(TagCompound compound, AddinSettings settings, SpriterProject project, string fileName)
    {
      settings.Clear();

      {
        TagCompound addinCompound;

        addinCompound = compound.GetCompound(SpriterProject.PropertyAddinSettings);

        if (addinCompound != null)
        {
          foreach (Tag tag in addinCompound.Value)
          {
            TagString tagString;

            tagString = tag as TagString;

            if (tagString != null)
            {
              settings.Add(tag.Name, tagString.Value);
            }
          }
        }
      }
    }

    /// <summary>
    /// Rebuilds the custom field definitions. A missing name gives an empty string, and a missing
    /// type gives 0 cast to CustomFieldType.
    /// </summary>
    private static void ApplyCustomFields(TagCompound compound, CustomFieldCollection fields, SpriterProject project, string fileName)
    {
      fields.Clear();

      {
        TagList fieldsList;

        fieldsList = compound.GetList(SpriterProject.PropertyCustomFields);

        if (fieldsList != null)
        {
          foreach (Tag tag in fieldsList.Value)
          {
            TagCompound fieldCompound;

            fieldCompound = tag as TagCompound;

            if (fieldCompound != null)
            {
              CustomField field;

              field = new CustomField()
              {
                Name = fieldCompound.GetStringValue(XmlCustomField.PropertyName, string.Empty),
                Type = (CustomFieldType)fieldCompound.GetIntValue(XmlCustomField.PropertyType, 0)
              };

              fields.Add(field);
            }
          }
        }
      }
    }

    /// <summary>
    /// Fills an ExportFileResult only when its named sub-compound exists; otherwise the item keeps
    /// whatever values it already had. The stored file name is made absolute against the project
    /// directory.
    /// </summary>
    private static void ReadExportFileResult(TagCompound compound, string name, ExportFileResult item, SpriterProject project, string fileName)
    {
      TagCompound cssCompound;

      cssCompound = compound.GetCompound(name);

      if (cssCompound != null)
      {
        item.Success = cssCompound.GetBooleanValue(XmlExportFileResult.PropertySuccess, false);
        item.FileName = Cyotek.IO.Path.GetAbsoluteFileName(Path.GetDirectoryName(fileName), cssCompound.GetStringValue(XmlExportFileResult.PropertyFileName, string.Empty));
      }
    }

    /// <summary>
    /// The timestamp is stored as a long in DateTime.ToBinary form. A missing value reads as 0,
    /// which DateTime.FromBinary turns into DateTime.MinValue.
    /// </summary>
    private static void ReadExportResult(TagCompound compound, ExportResult result, SpriterProject project, string fileName)
    {
      TagList classesTagList;
      long timestamp;

      timestamp = compound.GetLongValue(XmlExportResult.PropertyTimestamp, 0);

      result.Timestamp = DateTime.FromBinary(timestamp);
      result.Success = compound.GetBooleanValue(XmlExportResult.PropertySuccess, false);
      ReadExportFileResult(compound, XmlExportResult.PropertySpriteResult, result.Sprite, project, fileName);
      ReadExportFileResult(compound, XmlExportResult.PropertyHtmlResult, result.Html, project, fileName);
      ReadExportFileResult(compound, XmlExportResult.PropertyCssResult, result.Css, project, fileName);
      classesTagList = compound.GetList(XmlExportResult.PropertyCssClasses);

      // The array matches the list length, so a non-string entry leaves null at its index instead
      // of shifting later names. A missing or empty list gives an empty array.
      if (classesTagList != null && classesTagList.Count > 0)
      {
        string[] classes;

        classes = new string[classesTagList.Count];

        for (int i = 0; i < classesTagList.Count; i++)
        {
          TagString textTagString;

          textTagString = classesTagList.Value[i] as TagString;

          if (textTagString != null)
          {
            classes[i] = textTagString.Value;
          }
        }

        result.Classes = classes;
      }
      else
      {
        result.Classes = Array.Empty<string>();
      }
    }

    /// <summary>
    /// Serves every compressed entry, palettes and 32-bit colour data included: it gunzips the
    /// stored byte array. A missing, null or zero-length entry gives an empty array instead of an
    /// error.
    /// </summary>
    private static byte[] GetIndexedPixelData(TagCompound compound, string property)
    {
      TagByteArray sourceArray;

      sourceArray = compound.GetByteArray(property);

      if (sourceArray != null && sourceArray.Value != null && sourceArray.Value.Length > 0)
      {
        return UnzipData(sourceArray.Value);
      }

      return Array.Empty<byte>();
    }

    /// <summary>
    /// Decodes four bytes per colour, passed to ArgbColor.FromArgb in stored order. Trailing bytes
    /// that do not fill a whole colour are ignored; for example, 10 bytes give 2 colours and the
    /// last 2 bytes are dropped. Empty data gives an empty array.
    /// </summary>
    private static ArgbColor[] GetRawPixelData(TagCompound compound, string entryName = null)
    {
      ArgbColor[] paletteEntries;
      byte[] data;
      int index;
      int p;

      data = GetIndexedPixelData(compound, entryName ?? SpriterProject.PropertyImageData);
      paletteEntries = new ArgbColor[data.Length / 4];
      index = 0;

      while (index < paletteEntries.Length)
      {
        p = index * 4;
        paletteEntries[index] = ArgbColor.FromArgb(data[p], data[p + 1], data[p + 2], data[p + 3]);

        index++;
      }

      return paletteEntries;
    }

    /// <summary>
    /// Returns null when ImageDataExists finds no usable pixel entries, so callers can treat null
    /// as "no image".
    /// </summary>
    private static ImageData GetImageData(TagCompound compound)
    {
      ImageData imageData;

      imageData = null;

      if (ImageDataExists(compound))
      {
        imageData = new ImageData();

        ApplyImageData(compound, imageData);
      }

      return imageData;
    }

    /// <summary>
    /// The root must exist and carry the project root name; otherwise an ArgumentException is
    /// thrown before the project is touched. Updates are locked for the whole load. The pending
    /// flag is cleared before the lock is disposed, and the project is then marked clean.
    /// </summary>
    private static void LoadFrom(SpriterProject project, NbtDocument document, string fileName)
    {
      TagCompound root;

      root = document.DocumentRoot;

      if (root == null || root.Name != SpriterProject.PropertyCollectionRoot)
      {
        throw new ArgumentException(Resources.ERROR_DOCUMENT_INVALID_ROOT, nameof(document));
      }

      using (IDeferredObservable lockUpdates = project.LockUpdates())
      {
        // FileVersion is read before ApplyProject because the compatibility branch at the end of
        // ApplyProject checks it.
        project.FileVersion = root.GetIntValue(nameof(project.FileVersion));

        ApplyProject(root, project, fileName);

        // FileName is set after all sections load. ApplyProject resolves paths from the fileName
        // argument, not from this property.
        project.FileName = fileName;

        lockUpdates.IsUpdatePending = false;
      }

      project.IsDirty = false;
    }

    /// <summary>
    /// Builds padding from four keys made by appending side suffixes to the given property name.
    /// Missing sides give 0.
    /// </summary>
    private static BoxPadding LoadPadding(TagCompound compound, string property)
    {
      return new BoxPadding(
        compound.GetIntValue(property + XmlSpriteOptions.PropertyPrefixLeft, 0),
        compound.GetIntValue(property + XmlSpriteOptions.PropertyPrefixTop, 0),
        compound.GetIntValue(property + XmlSpriteOptions.PropertyPrefixRight, 0),
        compound.GetIntValue(property + XmlSpriteOptions.PropertyPrefixBottom, 0));
    }

    /// <summary>
    /// Reads four integer keys into the rectangle constructor. Missing keys give 0, so an entry
    /// without bounds yields an empty rectangle.
    /// </summary>
    private static Rectangle GetBounds(TagCompound compound)
    {
      return new Rectangle(
        compound.GetIntValue(SpriterProject.PropertyImageLeft, 0),
        compound.GetIntValue(SpriterProject.PropertyImageTop, 0),
        compound.GetIntValue(SpriterProject.PropertyImageRight, 0),
        compound.GetIntValue(SpriterProject.PropertyImageBottom, 0));
    }

    /// <summary>
    /// Reads name plus the width and height suffixes, so a missing pair gives a 0x0 size.
    /// </summary>
    private static Size GetSize(TagCompound compound, string name)
    {
      return new Size(compound.GetIntValue(name + SpriteOptions.PropertyWidthSuffix, 0), compound.GetIntValue(name + SpriteOptions.PropertyHeightSuffix, 0));
    }

    /// <summary>
    /// Requires a colour depth and either the 32-bit data entry or both the palette and the index
    /// entries. A null compound counts as having no image.
    /// </summary>
    private static bool ImageDataExists(TagCompound compound)
    {
      return compound != null
             && compound.Contains(SpriterProject.PropertyImageColorDepth)
             && (compound.Contains(SpriterProject.PropertyImageData)
                 || (compound.Contains(SpriterProject.PropertyImageRawPaletteData)
                     && compound.Contains(SpriterProject.PropertyImageRawData)));
    }

    /// <summary>
    /// Adds a clone of each source template, so the two collections never share Template instances.
    /// </summary>
    private static void CopyTemplates(TemplateCollection source, TemplateCollection destination)
    {
      foreach (Template template in source)
      {
        destination.Add(template.Clone());
      }
    }

    /// <summary>
    /// Decompresses the whole gzip payload into memory. Data that is not valid gzip makes
    /// GZipStream throw, and the exception passes to the caller.
    /// </summary>
    private static byte[] UnzipData(byte[] data)
    {
      using (MemoryStream inputStream = new MemoryStream(data))
      {
        using (GZipStream stream = new GZipStream(inputStream, CompressionMode.Decompress))
        {
          using (MemoryStream outStream = new MemoryStream())
          {
            stream.CopyTo(outStream);
            return outStream.ToArray();
          }
        }
      }
    }

    #endregion

    #region IProjectReader Members

    /// <summary>
    /// Reads the first tag's type and name from the stream's current position and does not seek
    /// back afterwards. The result is true only for a compound with the project root name. A null
    /// or unreadable stream, or any exception while reading, gives false.
    /// </summary>
    public bool CanRead(Stream stream)
    {
      if (stream == null || !stream.CanRead)
      {
        return false;
      }

      try
      {
        BinaryTagReader reader;

        reader = new BinaryTagReader(stream);

        return reader.ReadTagType() == TagType.Compound && reader.ReadTagName() == SpriterProject.PropertyCollectionRoot;
      }
      catch
      {
        return false;
      }
    }

    /// <summary>
    /// Opens the file with read, write and delete sharing, so the check works while another process
    /// has the file open. An empty name, a missing file or any error gives false.
    /// </summary>
    public bool CanRead(string fileName)
    {
      if (string.IsNullOrEmpty(fileName))
      {
        return false;
      }

      try
      {
        if (File.Exists(fileName))
        {
          using (Stream stream = File.Open(fileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite | FileShare.Delete))
          {
            return this.CanRead(stream);
          }
        }

        return false;
      }
      catch
      {
        return false;
      }
    }

    /// <summary>
    /// Loads the whole document before anything is applied. fileName is used to resolve relative
    /// paths and becomes the project's FileName.
    /// </summary>
    public void Read(SpriterProject project, Stream stream, string fileName)
    {
      NbtDocument document;

      document = NbtDocument.LoadDocument(stream);

      LoadFrom(project, document, fileName);
    }

    /// <summary>
    /// Opens the file read-only, delegates to the stream overload, and closes the stream once
    /// loading finishes or throws.
    /// </summary>
    public void Read(SpriterProject project, string fileName)
    {
      using (Stream stream = new FileStream(fileName, FileMode.Open, FileAccess.Read))
      {
        this.Read(project, stream, fileName);
      }
    }

    #endregion
  }
}
