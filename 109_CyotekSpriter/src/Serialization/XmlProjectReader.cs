/*
 * Loads a saved sprite project from XML into an existing SpriterProject object, replacing its
 * settings, images, effects, templates, custom fields and last export results. Read opens the
 * input and hands an XmlReader to ReadWorker, which holds the project's update lock, works out the
 * file version from the root element and calls ReadProjectProperties. That method loads the root
 * subtree into an XmlDocument and fills each part of the project in a fixed order through the
 * private ReadXFromXmlNode helpers. Embedded bitmaps are stored as Z85 text inside CDATA, which is
 * decoded, gzip-decompressed and split into palette colours, index bytes or 32-bit pixels.
 * Relative paths in the file are resolved against the directory of the fileName that is passed in.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Diagnostics.Contracts;
using System.Drawing;
using System.IO;
using System.IO.Compression;
using System.Xml;
using System.Xml.Serialization;
using Cyotek.Drawing;
using Cyotek.IO;
using Cyotek.Text;
using Cyotek.Xml;

namespace Cyotek.Spriter.Serialization
{
  [ContractVerification(true)]
  public sealed partial class XmlProjectReader : IProjectReader
  {
    #region Public Methods

    /// <summary>
    /// The reader settings leave CloseInput at its default of false, so disposing the reader does
    /// not close the stream and the caller still owns it. fileName is used only to resolve relative
    /// paths and is stored as the project's file name; it is never opened here.
    /// </summary>
    [ContractVerification(true)]
    public void Read(SpriterProject project, Stream stream, string fileName)
    {
      XmlReaderSettings settings;

      settings = new XmlReaderSettings
      {
        ConformanceLevel = ConformanceLevel.Document
      };

      using (XmlReader reader = XmlReader.Create(stream, settings))
      {
        ReadWorker(project, reader, fileName);
      }
    }

    /// <summary>
    /// Opens the file read-only and shares its name with the stream overload, so paths in the
    /// project resolve relative to the file's own folder.
    /// </summary>
    [ContractVerification(true)]
    public void Read(SpriterProject project, string fileName)
    {
      using (Stream stream = new FileStream(fileName, FileMode.Open, FileAccess.Read))
      {
        this.Read(project, stream, fileName);
      }
    }

    #endregion Public Methods

    #region Internal Methods

    /// <summary>
    /// Rebuilds imageData from one image element. First it clears all three pixel fields, so data
    /// from an earlier load cannot survive into the new one. The colour depth falls back to 32-bit
    /// when the attribute is absent. 8-bit images get a palette plus one index byte per pixel,
    /// 32-bit images get colours read straight from the node's own CDATA, and any other depth
    /// throws InvalidDataException.
    /// </summary>
    [ContractVerification(true)]
    internal static void ReadDataFromXmlNode(XmlNode node, ImageData imageData)
    {
      ColorDepth colorDepth;

      imageData.IndexedPixelData = null;
      imageData.RawPixelData = null;
      imageData.Palette = null;
      imageData.ColorDepth = node.AttributeAsEnum("colorDepth", ColorDepth.Depth32Bit);
      imageData.Size = new Size(node.AttributeAsInteger("width"), node.AttributeAsInteger("height"));

      colorDepth = imageData.ColorDepth;

      if (colorDepth == ColorDepth.Depth8Bit)
      {
        ReadIndexedDataFromXmlNode(node, imageData);
      }
      else if (colorDepth == ColorDepth.Depth32Bit)
      {
        ReadRgbaDataFromXmlNode(node, imageData);
      }
      else
      {
        throw new InvalidDataException(string.Format(CoreResources.ReadDataFromXmlNode_NotSupported, imageData.ColorDepth));
      }
    }

    /// <summary>
    /// Adds a clone of each source template, so the project holds its own instances rather than the
    /// entries of the default collections.
    /// </summary>
    private static void CopyTemplate(TemplateCollection src, TemplateCollection dest)
    {
      foreach (Template template in src)
      {
        dest.Add(template.Clone());
      }
    }

    /// <summary>
    /// The input is gzip data, already decoded from Z85 text. The whole output is buffered in
    /// memory and returned as one array.
    /// </summary>
    private static byte[] DecompressBytes(byte[] bytes)
    {
      byte[] buffer;

      using (MemoryStream ms = new MemoryStream(bytes))
      {
        using (GZipStream stream = new GZipStream(ms, CompressionMode.Decompress))
        {
          using (MemoryStream destination = new MemoryStream())
          {
            stream.CopyTo(destination);

            buffer = destination.ToArray();
          }
        }
      }

      return buffer;
    }

    /// <summary>
    /// A null or empty xpath means the base node itself is the target. This lets the 32-bit path
    /// read the CDATA that sits directly under an image element.
    /// </summary>
    private static XmlNode GetElement(XmlNode baseNode, string xpath)
    {
      XmlNode result;

      if (string.IsNullOrEmpty(xpath))
      {
        result = baseNode;
      }
      else
      {
        result = baseNode.SelectSingleNode(xpath);
      }

      return result;
    }

    /// <summary>
    /// Unlike ReadDataFromXmlNode, a missing colorDepth defaults to None here. Only an explicit
    /// 32-bit depth whose first child is CDATA counts as inline pixel data.
    /// </summary>
    private static bool HasImageData(XmlNode node)
    {
      bool result;
      ColorDepth colorDepth;

      colorDepth = node.AttributeAsEnum("colorDepth", ColorDepth.None);

      if (colorDepth == ColorDepth.Depth32Bit)
      {
        result = node.HasChildNodes && node.FirstChild.NodeType == XmlNodeType.CDATA;
      }
      else
      {
        result = false;
      }

      return result;
    }

    /// <summary>
    /// Checks only that colorPalette and data children exist; the colorDepth attribute is not
    /// looked at.
    /// </summary>
    private static bool HasIndexImagePixelData(XmlNode node)
    {
      return (node.HasChildNodes && node.SelectSingleNode("colorPalette") != null) && node.SelectSingleNode("data") != null;
    }

    /// <summary>
    /// Null-tolerant, so callers can pass the result of a SelectSingleNode that found nothing and
    /// simply get no image.
    /// </summary>
    private static bool HasRawPixelData(XmlNode node)
    {
      return node != null && (HasImageData(node) || HasIndexImagePixelData(node));
    }

    /// <summary>
    /// The palette and the index bytes come from two separate CDATA blocks, each decoded in the
    /// same way.
    /// </summary>
    private static void ReadIndexedDataFromXmlNode(XmlNode node, ImageData imageData)
    {
      imageData.Palette = new ArgbColorPalette(ReadPaletteDataFromXmlNode(node, "colorPalette"));
      imageData.IndexedPixelData = ReadIndexPaletteDataFromXmlNode(node, "data");
    }

    private static void ReadRgbaDataFromXmlNode(XmlNode node, ImageData imageData)
    {
      imageData.RawPixelData = ReadPaletteDataFromXmlNode(node, null);
    }

    /// <summary>
    /// When cssSettings is missing, every property keeps its current value. When it is present, a
    /// missing classQualifier becomes "." and a missing invertPositions becomes true.
    /// </summary>
    private static void ReadCssDataFromXmlNode(XmlNode node, CssOptions item, SpriterProject project, string fileName)
    {
      XmlNode element = node.SelectSingleNode("cssSettings");

      if (element != null)
      {
        item.OverwriteMode = (OverwriteMode)element.AttributeAsInteger("overwriteMode");
        item.Prefix = element.AttributeAsString("prefix");
        item.Suffix = element.AttributeAsString("suffix");
        item.ClassPrefix = element.AttributeAsString("classPrefix");
        item.ClassSuffix = element.AttributeAsString("classSuffix");
        item.ClassQualifier = element.AttributeAsString("classQualifier", ".");
        item.InvertPositions = element.AttributeAsBoolean("invertPositions", true);
      }
    }

    /// <summary>
    /// File names are stored relative to the project file and are made absolute against its
    /// directory. The image format is parsed by name, ignoring case, with Png as the default. An
    /// unknown name makes Enum.Parse throw ArgumentException.
    /// </summary>
    private static void ReadExportOptionsFromXmlNode(XmlNode node, ExportOptions item, SpriterProject project, string fileName)
    {
      XmlNode element = node.SelectSingleNode("exportSettings");

      if (element != null)
      {
        string dir;

        dir = System.IO.Path.GetDirectoryName(fileName);

        item.ExportCss = element.AttributeAsBoolean("css");
        item.CssFileName = Cyotek.IO.Path.GetAbsoluteFileName(dir, element.AttributeAsString("cssFileName"));
        item.ExportSpriteSheet = element.AttributeAsBoolean("spriteSheet");
        item.ExportSprites = element.AttributeAsBoolean("spriteSheets");
        item.ImageFileName = Cyotek.IO.Path.GetAbsoluteFileName(dir, element.AttributeAsString("imageFileName"));
        item.ImageFormat = (SpriteImageFormat)Enum.Parse(typeof(SpriteImageFormat), element.AttributeAsString("imageFormat", "Png"), true);
        item.ExportHtml = element.AttributeAsBoolean("html");
        item.HtmlFileName = Cyotek.IO.Path.GetAbsoluteFileName(dir, element.AttributeAsString("htmlFileName"));
        item.CreateBackups = element.AttributeAsBoolean("backups", true);
        item.BackupHistorySize = element.AttributeAsInteger("backupHistory", 3);
        item.OptimizationProfileName = element.AttributeAsString("optimization");
      }

      // The embedded image mode is read from the same exportSettings element and defaults to None.
      project.EmbeddedImageMode = element.AttributeAsEnum("includeMode", EmbeddedImageMode.None);
    }

    /// <summary>
    /// The collection is cleared even when folderWatch is absent, so a file with no watch folders
    /// ends up with none. Each path's text is made absolute against the project's directory.
    /// </summary>
    private static void ReadFolderWatchDataFromXmlNode(XmlNode node, FolderCollection item, SpriterProject project, string fileName)
    {
      XmlNode element;
      XmlNodeList nodeList;

      element = node.SelectSingleNode("folderWatch");

      item.Clear();

      if (element != null)
      {
        nodeList = element.SelectNodes("path");

        if (nodeList != null)
        {

          foreach (XmlNode child in nodeList)
          {
            item.Add(Cyotek.IO.Path.GetAbsolutePath(System.IO.Path.GetDirectoryName(fileName), child.AsString()));
          }
        }
      }
    }

    /// <summary>
    /// The included and includeDerived attributes are both negated as they are read. For example,
    /// included="true" gives IsIncluded false, and an absent attribute gives true, assuming the
    /// helper's default is false. The image's own pixel data, if any, is assigned through the
    /// callback, or null is assigned when there is none.
    /// </summary>
    private static void ReadItemDataFromXmlNode(XmlNode node, SpriteImage item, SpriterProject project, string fileName)
    {
      item.Id = node.AttributeAsGuid("id");
      item.IsIncluded = !node.AttributeAsBoolean("included");
      item.IsLocked = node.AttributeAsBoolean("locked");
      item.IncludeDerivedImages = !node.AttributeAsBoolean("includeDerived");
      item.ClassName = node.AttributeAsString("className");
      item.SetFileName(Cyotek.IO.Path.GetAbsolutePath(System.IO.Path.GetDirectoryName(fileName), node.AttributeAsString("path")));
      item.Bounds = ReadRectangleFromXmlNode(node);
      ReadCustomFieldsFromXmlNode(node, item.CustomFieldValues, project, fileName);
      ReadImageDataFromXmlNode(node, project, null, x => item.Image = x);
    }

    /// <summary>
    /// Each customFieldValue becomes a name/text pair. The collection is cleared first, so values
    /// from earlier reads are dropped.
    /// </summary>
    private static void ReadCustomFieldsFromXmlNode(XmlNode node, CustomFieldValueCollection item, SpriterProject project, string fileName)
    {
      XmlNode element;
      XmlNodeList nodeList;

      element = node.SelectSingleNode("customFieldValues");

      item.Clear();

      if (element != null)
      {
        nodeList = element.SelectNodes("customFieldValue");

        if (nodeList != null)
        {

          foreach (XmlNode child in nodeList)
          {
            item.Add(child.AttributeAsString("name"), child.AsString());
          }
        }
      }
    }

    /// <summary>
    /// A new SpriteImage is built and fully read for each image element before it is added, in
    /// document order.
    /// </summary>
    private static void ReadImagesFromXmlNode(XmlNode node, SpriteImageCollection item, SpriterProject project, string fileName)
    {
      XmlNode element;
      XmlNodeList nodeList;

      element = node.SelectSingleNode("images");

      item.Clear();

      if (element != null)
      {
        nodeList = element.SelectNodes("image");

        if (nodeList != null)
        {

          foreach (XmlNode child in nodeList)
          {
            SpriteImage image;

            image = new SpriteImage();

            ReadItemDataFromXmlNode(child, image, project, fileName);

            item.Add(image);
          }
        }
      }
    }

    /// <summary>
    /// Project is set on each new Effect before its data is read, because ReadItemDataFromXmlNode
    /// looks up referenced images through item.Project.Images.
    /// </summary>
    private static void ReadItemsFromXmlNode(XmlNode node, EffectCollection item, SpriterProject project, string fileName)
    {
      XmlNode element;
      XmlNodeList nodeList;

      element = node.SelectSingleNode("effects");

      item.Clear();

      if (element != null)
      {
        nodeList = element.SelectNodes("effect");

        if (nodeList != null)
        {

          foreach (XmlNode child in nodeList)
          {
            Effect value;

            value = new Effect()
            {
              Project = item.Project
            };

            ReadItemDataFromXmlNode(child, value, project, fileName);
            item.Add(value);
          }
        }
      }
    }

    /// <summary>
    /// Each images/image child names a project image by id. That lookup depends on project.Images
    /// having been filled first, which is why ReadProjectProperties reads images before effects.
    /// The image is added to the effect's own list only when the effect does not already apply to
    /// all images. Any pixel data stored with the reference is passed to SetEffectImage together
    /// with that child's rectangle.
    /// </summary>
    private static void ReadItemDataFromXmlNode(XmlNode node, Effect item, SpriterProject project, string fileName)
    {
      XmlNodeList nodeList;

      item.Images.Clear();
      item.Id = node.AttributeAsGuid("id");
      item.DefinitionName = node.AttributeAsString("definitionName");
      item.ClassPrefix = node.AttributeAsString("classPrefix");
      item.ClassSuffix = node.AttributeAsString("classSuffix");
      item.ApplyToCopies = node.AttributeAsBoolean("applyToCopies");
      item.ApplyToAllImages = node.AttributeAsBoolean("applyToAllImages");
      item.Enabled = node.AttributeAsBoolean("enabled", true);
      nodeList = node.SelectNodes("images/image");

      if (nodeList != null)
      {
        foreach (XmlNode child in nodeList)
        {
          Guid imageId;
          SpriteImage image;
          ImageData imageData;

          imageId = child.AttributeAsGuid("id");

          image = item.Project.Images[imageId];

          if (!item.ApplyToAllImages)
          {
            item.Images.Add(image);
          }

          imageData = ReadImageDataFromXmlNode(child, project, null, null);

          if (imageData != null)
          {
            project.SetEffectImage(image, item, imageData, ReadRectangleFromXmlNode(child));
          }
        }
      }

      {
        // Settings are restored only when the effect has a definition that declares a settings
        // type. The settings element's inner content is copied to a memory stream and deserialized
        // as that type.
        XmlNode element;

        element = node.SelectSingleNode("settings");

        if (element != null && item.Definition != null && item.Definition.SettingsType != null)
        {
          XmlSerializer serializer;

          serializer = new XmlSerializer(item.Definition.SettingsType);

          using (MemoryStream ms = new MemoryStream())
          {
            // Disposing the writer flushes it before the read, and the seek back to zero is needed
            // because writing leaves the stream positioned at its end.
            using (XmlWriter writer = XmlWriter.Create(ms))
            {
              element.WriteContentTo(writer);
            }

            ms.Seek(0, SeekOrigin.Begin);

            item.Settings = serializer.Deserialize(ms);
          }
        }
      }
    }

    /// <summary>
    /// The two template overloads differ only in the container element they pass on; a missing
    /// container leaves the collection empty.
    /// </summary>
    private static void ReadItemsFromXmlNode(XmlNode node, CssTemplateCollection item, SpriterProject project, string fileName)
    {
      ReadTemplateCollectionFromXmlNode(node.SelectSingleNode("cssTemplates"), item, project, fileName);
    }

    private static void ReadItemsFromXmlNode(XmlNode node, HtmlTemplateCollection item, SpriterProject project, string fileName)
    {
      ReadTemplateCollectionFromXmlNode(node.SelectSingleNode("htmlTemplates"), item, project, fileName);
    }

    /// <summary>
    /// Every child of addinSettings is stored under its node name with its text as the value. The
    /// collection is cleared first.
    /// </summary>
    private static void ReadAddinDataFromXmlNode(XmlNode node, AddinSettings item, SpriterProject project, string fileName)
    {
      XmlNode root;

      item.Clear();

      root = node.SelectSingleNode("addinSettings");

      if (root != null)
      {
        foreach (XmlNode childNode in root.ChildNodes)
        {
          item.Add(childNode.Name, childNode.AsString());
        }
      }
    }

    /// <summary>
    /// A custom field's type is parsed from the type attribute as a CustomFieldType enum value.
    /// </summary>
    private static void ReadItemsFromXmlNode(XmlNode node, CustomFieldCollection item, SpriterProject project, string fileName)
    {
      XmlNode element;
      XmlNodeList nodeList;

      element = node.SelectSingleNode("customFields");

      item.Clear();

      if (element != null)
      {
        nodeList = element.SelectNodes("customField");

        if (nodeList != null)
        {

          foreach (XmlNode child in nodeList)
          {
            CustomField value;

            value = new CustomField();
            value.Name = child.AttributeAsString("name");
            value.Type = child.AttributeAsEnum<CustomFieldType>("type");

            item.Add(value);
          }
        }
      }
    }

    /// <summary>
    /// Fills one file result from the child at path. When that child is missing, the result is left
    /// unchanged.
    /// </summary>
    private static void ReadOperationResultFromXmlNode(XmlNode node, string path, ExportFileResult result, SpriterProject project, string fileName)
    {
      XmlNode element;

      element = node.SelectSingleNode(path);

      if (element != null)
      {
        result.Success = element.AttributeAsBoolean("success");

        result.FileName = Cyotek.IO.Path.GetAbsoluteFileName(System.IO.Path.GetDirectoryName(fileName), element.AttributeAsString("path"));
      }
    }

    /// <summary>
    /// A missing timestamp becomes the default DateTime value. Classes is never left null: with no
    /// class entries it becomes an empty array.
    /// </summary>
    private static void ReadOperationResultFromXmlNode(XmlNode node, ExportResult item, SpriterProject project, string fileName)
    {
      XmlNodeList filenameNodes;

      item.Timestamp = node.AttributeAsDate("timestamp") ?? default;
      item.Success = node.AttributeAsBoolean("success");
      ReadOperationResultFromXmlNode(node, "sprite", item.Sprite, project, fileName);
      ReadOperationResultFromXmlNode(node, "html", item.Html, project, fileName);
      ReadOperationResultFromXmlNode(node, "css", item.Css, project, fileName);

      filenameNodes = node.SelectNodes("classes/class");

      if (filenameNodes != null && filenameNodes.Count > 0)
      {
        string[] files;

        files = new string[filenameNodes.Count];

        for (int i = 0; i < filenameNodes.Count; i++)
        {
          files[i] = filenameNodes[i].AttributeAsString("name");
        }

        item.Classes = files;
      }
      else
      {
        item.Classes = Array.Empty<string>();
      }
    }

    /// <summary>
    /// The reader is positioned on the root start element. Only its subtree is loaded, and an empty
    /// document throws ArgumentException.
    /// </summary>
    [ContractVerification(true)]
    private static void ReadProjectProperties(XmlReader reader, SpriterProject project, string fileName)
    {
      XmlDocument document;

      document = new XmlDocument();
      document.Load(reader.ReadSubtree());

      {
        XmlNode root;

        root = document.DocumentElement;

        if (root == null)
        {
          throw new ArgumentException(CoreResources.ReadProjectProperties_InvalidData, "reader");
        }

        // comments, canvasSize and maximumSpriteSize are read with no null check on the selected
        // node.
        project.Comments = root.SelectSingleNode("comments").AsString();

        project.CanvasSize = root.SelectSingleNode("canvasSize").AsSize();

        project.MaximumSpriteSize = root.SelectSingleNode("maximumSpriteSize").AsSize();

        ReadFolderWatchDataFromXmlNode(root, project.Folders, project, fileName);

        ReadExportOptionsFromXmlNode(root, project.ExportOptions, project, fileName);

        ReadSpriteOptionsFromXmlNode(root, project.SpriteOptions, project, fileName);

        ReadCssDataFromXmlNode(root, project.CssOptions, project, fileName);

        // Images must be read before effects, because effect entries resolve their images by id
        // from project.Images.
        ReadImagesFromXmlNode(root, project.Images, project, fileName);

        ReadItemsFromXmlNode(root, project.Effects, project, fileName);

        ReadItemsFromXmlNode(root, project.CssTemplates, project, fileName);

        ReadItemsFromXmlNode(root, project.HtmlTemplates, project, fileName);

        // The output image reads from the outputImage child. If there is no pixel data, null is
        // assigned to project.OutputImage.
        ReadImageDataFromXmlNode(root, project, "outputImage", x => project.OutputImage = x);

        {
          XmlNode exportResultsNode;

          exportResultsNode = root.SelectSingleNode("lastExportResults");

          // An absent lastExportResults element clears any earlier result instead of keeping it.
          if (exportResultsNode != null)
          {
            project.LastExportResult = new ExportResult();

            ReadOperationResultFromXmlNode(exportResultsNode, project.LastExportResult, project, fileName);
          }
          else
          {
            project.LastExportResult = null;
          }
        }

        ReadAddinDataFromXmlNode(root, project.AddinSettings, project, fileName);

        ReadItemsFromXmlNode(root, project.CustomFields, project, fileName);
      }

      // These steps run after all properties are loaded, so sprite sizes and the watch-folder scan
      // see the final images and folders.
      project.RecalculateSpriteSizes();

      project.ScanWatchFolders();

      // For version 1 files only, an empty CSS or HTML template collection is filled from the
      // default templates.
      if (project.FileVersion == 1)
      {
        if (project.CssTemplates.Count == 0)
        {
          CopyTemplate(TemplateCollection.CssDefault, project.CssTemplates);
        }

        if (project.HtmlTemplates.Count == 0)
        {
          CopyTemplate(TemplateCollection.HtmlDefault, project.HtmlTemplates);
        }
      }
    }

    /// <summary>
    /// Returns the decoded image or null and also passes that same value to action when one is
    /// given. This lets callers assign a property inline and still clear it when no data is
    /// present.
    /// </summary>
    [ContractVerification(true)]
    private static ImageData ReadImageDataFromXmlNode(XmlNode node, SpriterProject project, string xpath, Action<ImageData> action)
    {
      ImageData imageData;
      XmlNode element;

      element = GetElement(node, xpath);

      if (HasRawPixelData(element))
      {
        imageData = new ImageData();
        ReadDataFromXmlNode(element, imageData);
      }
      else
      {
        imageData = null;
      }

      if (action != null)
      {
        action(imageData);
      }

      return imageData;
    }

    /// <summary>
    /// Yields an empty array when the node is missing or does not begin with CDATA. Otherwise the
    /// trimmed text is decoded strictly as undecorated Z85 and then gunzipped.
    /// </summary>
    private static byte[] ReadIndexPaletteDataFromXmlNode(XmlNode node, string xpath)
    {
      XmlNode element;

      element = GetElement(node, xpath);

      {
        XmlNode data;

        data = element;

        if (data == null || !data.HasChildNodes || data.FirstChild.NodeType != XmlNodeType.CDATA)
        {
          return Array.Empty<byte>();
        }

        return DecompressBytes(Z85Encoding.GetBytes(data.FirstChild.Value.Trim(), Z85Options.UndecoratedStrict));
      }
    }

    /// <summary>
    /// Each group of four bytes becomes one colour, passed to FromArgb in stored order. Leftover
    /// bytes are dropped: 10 bytes give 2 colours and the last 2 bytes are ignored, and an empty
    /// input gives an empty array.
    /// </summary>
    private static ArgbColor[] ReadPaletteDataFromXmlNode(XmlNode node, string xpath)
    {
      ArgbColor[] result;
      byte[] bytes;
      int index;
      int offset;

      bytes = ReadIndexPaletteDataFromXmlNode(node, xpath);
      result = new ArgbColor[bytes.Length / 4];
      index = 0;

      while (index < result.Length)
      {
        offset = index * 4;
        result[index] = ArgbColor.FromArgb(bytes[offset], bytes[offset + 1], bytes[offset + 2], bytes[offset + 3]);

        index++;
      }

      return result;
    }

    /// <summary>
    /// Reads x, y, width and height from attributes on the node itself.
    /// </summary>
    private static Rectangle ReadRectangleFromXmlNode(XmlNode node)
    {
      return new Rectangle(node.AttributeAsInteger("x"),
                           node.AttributeAsInteger("y"),
                           node.AttributeAsInteger("width"),
                           node.AttributeAsInteger("height"));
    }

    /// <summary>
    /// Packing method and orientation are stored as integers and cast to their enums without any
    /// range check. SortImages defaults to true.
    /// </summary>
    private static void ReadSpriteOptionsFromXmlNode(XmlNode node, SpriteOptions item, SpriterProject project, string fileName)
    {
      XmlNode element;

      element = node.SelectSingleNode("spriteSettings");

      if (element != null)
      {
        item.MinimumSize = element.SelectSingleNode("minimumSize").AsSize();
        item.PackingMethod = (SpritePackingMethod)element.AttributeAsInteger("algorithm");
        item.Orientation = (Orientation)element.AttributeAsInteger("orientation");
        item.MaximumSize = element.AttributeAsInteger("maximumSize");
        item.Padding = element.SelectSingleNode("padding").AsPadding();
        item.BackgroundColor = ColorHelpers.FromString(element.AttributeAsString("background"));
        item.ForcePowerOfTwo = element.AttributeAsBoolean("forcePowerOfTwo");
        item.SortImages = element.AttributeAsBoolean("sortImages", true);
      }
    }

    /// <summary>
    /// Each template's repeat mode is cast from an integer, and its text is the element's full
    /// inner text.
    /// </summary>
    private static void ReadTemplateCollectionFromXmlNode(XmlNode node, TemplateCollection item, SpriterProject project, string fileName)
    {
      XmlNodeList nodeList;

      item.Clear();

      if (node != null)
      {
        nodeList = node.SelectNodes("template");

        if (nodeList != null)
        {

          foreach (XmlNode child in nodeList)
          {
            Template value;

            value = new Template
            {
              RepeatMode = (TemplateRepeatMode)child.AttributeAsInteger("repeat"),
              Text = child.InnerText
            };

            item.Add(value);
          }
        }
      }
    }

    /// <summary>
    /// The whole load runs inside the project's update lock. The lock is released when the using
    /// block ends, after the pending flag has been cleared.
    /// </summary>
    private static void ReadWorker(SpriterProject project, XmlReader reader, string fileName)
    {
      using (IDeferredObservable observable = project.LockUpdates())
      {
        if (reader.Read())
        {
          // When the first node is the XML declaration, the reader moves on to the first start
          // element, so the attributes and the subtree read below belong to the root.
          if (reader.NodeType == XmlNodeType.XmlDeclaration)
          {
            while (reader.Read())
            {
              if (reader.IsStartElement())
              {
                break;
              }
            }
          }

          string schema = reader.AttributeAsString("noNamespaceSchemaLocation");

          if (!string.IsNullOrEmpty(schema))
          {
            // The one known schema location gives version 1. Any other non-empty value must be an
            // integer string, for example "2" gives version 2, or int.Parse throws
            // FormatException.
            project.FileVersion = schema == "http://cyotek.com/resources/spriter_project_v1.1.xsd" ? 1 : int.Parse(schema);
          }

          ReadProjectProperties(reader, project, fileName);

          project.FileName = fileName;
        }

        observable.IsUpdatePending = false;
      }

      // The dirty flag is cleared only after the lock is released, so the freshly loaded project
      // begins unmodified.
      project.IsDirty = false;
    }

    #endregion Internal Methods
  }
}
