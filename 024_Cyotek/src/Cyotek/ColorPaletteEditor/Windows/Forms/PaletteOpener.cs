/*
 * Chooses a serializer for a palette file and loads the palette with it. DeterminePossibleFormats
 * first keeps the serializers whose registered extensions include the file's extension and whose
 * content probe accepts the file. If none pass, it probes every readable provider. OpenPalette
 * uses a single candidate directly and lets the user pick through OpenPaletteWithDialog when
 * several remain. It returns false only when there is no candidate; a cancelled choice still
 * returns true but leaves palette null.
 */
using System;
using System.IO;
using System.Linq;
using Cyotek.ApplicationServices;
using Cyotek.ColorPaletteEditor.Serialization;
using Cyotek.Drawing;

namespace Cyotek.ColorPaletteEditor.Windows.Forms
{
  public static class PaletteOpener
  {
    #region Methods

    public static bool OpenPalette(string fileName, out ColorPalette palette)
    {
      bool result;
      ColorContainerSerializer serializer;
      ColorContainerSerializer[] formats;
      int formatCount;

      // A true result with a null palette means the user cancelled the choice, so callers must
      // check both.
      palette = null;

      formats = DeterminePossibleFormats(fileName);
      formatCount = formats.Length;

      result = true;

      serializer = null;

      if (formatCount > 0)
      {
        if (formatCount == 1)
        {
          serializer = formats[0];
        }
        else
        {
          using (OpenPaletteWithDialog dialog = new OpenPaletteWithDialog(ServiceManager.Current.Settings as IPaletteEditorSettings, fileName, formats))
          {
            if (dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
              serializer = dialog.Serializer;
            }
          }
        }

        if (serializer != null)
        {
          // A chosen serializer without read support throws instead of returning false.
          if ((serializer.PersistenceOptions & PersistenceOptions.Read) != PersistenceOptions.Read)
          {
            throw new InvalidOperationException("Selected serializer does not support load operations.");
          }

          palette = ColorPalette.Load(fileName, serializer);
        }
      }
      else
      {
        result = false;
      }

      return result;
    }

    private static bool CanDeserializeWith(string fileName, ColorContainerSerializer serializer)
    {
      // Each probe opens a new stream, so every serializer reads from the start of the file no
      // matter what an earlier probe consumed.
      using (FileStream fileStream = File.OpenRead(fileName))
      {
        return serializer.CanDeserializeFrom(fileStream);
      }
    }

    private static System.Collections.Generic.List<ColorContainerSerializer> DeterminePossibleExtensions(string fileName)
    {
      System.Collections.Generic.List<ColorContainerSerializer> matches;
      string extension;

      matches = new System.Collections.Generic.List<ColorContainerSerializer>(4);
      // For "colors.gpl" GetExtension returns ".gpl"; the dot is removed below before the
      // extension is compared with each serializer's Extensions.
      extension = System.IO.Path.GetExtension(fileName);

      // if the extension starts with . , chop it off
      if (!string.IsNullOrEmpty(extension) && extension[0] == '.')
      {
        extension = extension.Substring(1);
      }

      foreach (ColorContainerSerializer serializer in SerializationManager.ReadableProviders)
      {
        if (serializer.Extensions.Contains(extension))
        {
          matches.Add(serializer);
        }
      }

      return matches;
    }

    private static ColorContainerSerializer[] DeterminePossibleFormats(string fileName)
    {
      System.Collections.Generic.List<ColorContainerSerializer> matches;

      if (string.IsNullOrEmpty(fileName))
      {
        throw new ArgumentNullException("fileName");
      }

      matches = new System.Collections.Generic.List<ColorContainerSerializer>();

      System.Collections.Generic.List<ColorContainerSerializer> extensions = DeterminePossibleExtensions(fileName);

      foreach (ColorContainerSerializer extension in extensions)
      {
        // If the file is missing, neither this loop nor the fallback adds anything, so OpenPalette
        // returns false.
        if (File.Exists(fileName))
        {
          if (CanDeserializeWith(fileName, extension))
          {
            matches.Add(extension);
          }
        }
      }

      // This fallback covers files whose extension matches no serializer, or whose matching
      // serializers reject the content: every readable provider is probed by content.
      if (matches.Count == 0)
      {
        foreach (ColorContainerSerializer serializer in SerializationManager.ReadableProviders)
        {
          if (File.Exists(fileName))
          {
            if (CanDeserializeWith(fileName, serializer))
            {
              matches.Add(serializer);
            }
          }
        }
      }

      return matches.ToArray();
    }

    #endregion
  }
}
