using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using Cyotek.Win32;
using Microsoft.Win32;

namespace Cyotek
{
  /// <summary>
  /// Reads product details, images and raw resources from assemblies, and inspects files on disk
  /// for a CLR header. Attribute lookups are cached per assembly full name and property name.
  /// </summary>
  public static class AssemblyHelpers
  {
    #region Constants

    /// <summary>
    /// Offset of the data directories from the start of the optional header in a PE32 image.
    /// </summary>
    private const int _dataDirectoryOffset32 = 96;

    /// <summary>
    /// Offset of the data directories in a PE32+ image, 16 bytes further on because several fields
    /// widen to eight bytes.
    /// </summary>
    private const int _dataDirectoryOffset64 = 112;

    /// <summary>
    /// Optional header magic value that marks a PE32+ (64-bit) image.
    /// </summary>
    private const int _peOptHeader64 = 0x20B;
    #endregion
    #region  Fields

    /// <summary>
    /// Keyed by assembly full name plus property name, so two assemblies with the same attribute
    /// never share an entry. Entries are never removed.
    /// </summary>
    private static readonly Dictionary<string, string> _attributeCache;

    #endregion

    #region  Constructors

    static AssemblyHelpers()
    {
      _attributeCache = new Dictionary<string, string>();
    }

    #endregion

    #region  Methods

    /// <summary>Searches an assembly for the specified custom attribute</summary>
    /// <typeparam name="T">The type of attribute to search for.</typeparam>
    /// <param name="assembly">The assembly.</param>
    /// <param name="propertyName">Name of the property which will be returned.</param>
    /// <param name="getValue">A base value from the attribute.</param>
    /// <returns>The value of the specified attribute.</returns>
    public static string GetAssemblyAttribute<T>(Assembly assembly, string propertyName, Func<T, string> getValue)
      where T : Attribute
    {
      string result;

      if (assembly != null)
      {
        string key;

        // The property name is only part of the key. Two getters that pass the same name for
        // different attributes would share one cached value.
        key = assembly.FullName + "." + propertyName;

        // The read happens outside the lock, so a concurrent Add can race with it. Inside the
        // lock, ContainsKey stops a duplicate Add from throwing when two threads miss at the same
        // time.
        if (!_attributeCache.TryGetValue(key, out result))
        {
          lock (_attributeCache)
          {
            result = assembly.GetAttributeValue(getValue);

            if (!_attributeCache.ContainsKey(key))
              _attributeCache.Add(key, result);
          }
        }
      }
      else
        result = string.Empty;

      // Null assembly yields an empty string and nothing is cached.
      return result;
    }

    public static string GetAssemblyTitle()
    {
      return GetAssemblyTitle(Assembly.GetEntryAssembly());
    }

    public static string GetAssemblyTitle(Assembly assembly)
    {
      return GetAssemblyAttribute<AssemblyTitleAttribute>(assembly, "AssemblyTitle", p => p.Title);
    }

    public static string GetBestMatchingTitle(Assembly assembly)
    {
      string result;

      result = GetProductTitle(assembly);
      if (string.IsNullOrEmpty(result))
        result = GetAssemblyTitle(assembly);

      return result;
    }

    public static Version GetBestMatchingVersion(Assembly assembly)
    {
      // Falls back from informational version to file version, and finally to 0.0. The result is
      // therefore never null.
      return GetProductVersion(assembly) ?? GetFileVersion(assembly) ?? new Version();
    }

    public static string GetCompanyName(Assembly assembly)
    {
      string value;

      value = GetAssemblyAttribute<AssemblyCompanyAttribute>(assembly, "Company", p => p.Company);

      // yes I know, but some of them do include the copyright
      if (value.EndsWith("©") || value.EndsWith("(C)") || value.EndsWith("(c)"))
        value = value.Substring(0, value.Length - (value.EndsWith("©") ? 1 : 3)).Trim();

      return value;
    }

    public static string GetCopyright()
    {
      return GetCopyright(Assembly.GetEntryAssembly());
    }

    public static string GetCopyright(Assembly assembly)
    {
      string result;

      result = assembly.GetAttributeValue<AssemblyProductCopyrightAttribute, string>(p => p.Copyright, null);

      if (result == null)
        result = assembly.GetAttributeValue<AssemblyCopyrightAttribute, string>(p => p.Copyright, null);

      // Uses Location, so this step will not work for assemblies loaded from bytes, which have an
      // empty location.
      if (result == null)
        result = FileVersionInfo.GetVersionInfo(assembly.Location).LegalCopyright;

      return result;
    }

    public static Version GetFileVersion()
    {
      return GetFileVersion(Assembly.GetEntryAssembly());
    }

    public static Version GetFileVersion(Assembly assembly)
    {
      return VersionHelper.Parse(GetAssemblyAttribute<AssemblyFileVersionAttribute>(assembly, "AssemblyFileVersion", p => p.Version));
    }

    public static Icon GetIcon(Assembly assembly, string IconName)
    {
      return GetIcon(assembly, IconName, true);
    }

    /// <summary>
    /// Loads an icon from the assembly resources.
    /// </summary>
    /// <param name="assembly">The assembly that houses the icon.</param>
    /// <param name="iconName">The name, or partial name of the icon.</param>
    /// <param name="throwExceptionIfMissing">Indicates whether or not to throw an exception if the icon is missing.</param>
    /// <returns>An <see cref="T:System.Drawing.Icon"/> instance containing the icon, if it was found. Otherwise, <see langword="null"/>
    /// is returned.</returns>
    /// <exception cref="ArgumentNullException">Either <paramref name="assembly"/> or <paramref name="iconName"/> is <see langword="null"/>.</exception>
    /// <exception cref="ArgumentException">The icon could not be found and <paramref name="throwExceptionIfMissing"/> is <see langword="true"/>.</exception>
    public static Icon GetIcon(Assembly assembly, string iconName, bool throwExceptionIfMissing)
    {
      Icon result;

      if (assembly == null)
        throw new ArgumentNullException("assembly");

      // An empty name is rejected as well as null, with the same exception type.
      if (string.IsNullOrEmpty(iconName))
        throw new ArgumentNullException("iconName");

      string resourceName;
      Stream stream;

      resourceName = GetResourceName(assembly, iconName);
      stream = null;

      if (!string.IsNullOrEmpty(resourceName))
        stream = assembly.GetManifestResourceStream(resourceName);

      if (stream != null)
      {
        // The icon is built before the stream is disposed. A throw from the constructor leaves the
        // stream undisposed.
        result = new Icon(stream);
        stream.Dispose();
      }
      else
      {
        if (throwExceptionIfMissing)
          throw new ArgumentException("Icon not found.");

        result = null;
      }

      return result;
    }

    /// <summary>
    /// Loads an image from the assembly resources.
    /// </summary>
    /// <param name="assembly">The assembly that houses the image.</param>
    /// <param name="imageName">The name, or partial name of the image.</param>
    /// <returns>An <see cref="T:System.Drawing.Image"/> instance containing the image.</returns>
    /// <exception cref="ArgumentNullException">Either <paramref name="assembly"/> or <paramref name="imageName"/> is <see langword="null"/>.</exception>
    /// <exception cref="ArgumentException">The image could not be found.</exception>
    public static Image GetImage(Assembly assembly, string imageName)
    {
      return GetImage(assembly, imageName, true);
    }

    /// <summary>
    /// Loads an image from the assembly resources.
    /// </summary>
    /// <param name="assembly">The assembly that houses the image.</param>
    /// <param name="imageName">The name, or partial name of the image.</param>
    /// <param name="throwExceptionIfMissing">Indicates whether or not to throw an exception if the image is missing.</param>
    /// <returns>An <see cref="T:System.Drawing.Image"/> instance containing the image, if it was found. Otherwise, <see langword="null"/>
    /// is returned.</returns>
    /// <exception cref="ArgumentNullException">Either <paramref name="assembly"/> or <paramref name="imageName"/> is <see langword="null"/>.</exception>
    /// <exception cref="ArgumentException">The image could not be found and <paramref name="throwExceptionIfMissing"/> is <see langword="true"/>.</exception>
    public static Image GetImage(Assembly assembly, string imageName, bool throwExceptionIfMissing)
    {
      Image result;

      if (assembly == null)
        throw new ArgumentNullException("assembly");

      if (string.IsNullOrEmpty(imageName))
        throw new ArgumentNullException("imageName");

      string resourceName;
      Stream stream;

      resourceName = GetResourceName(assembly, imageName);
      stream = null;

      if (!string.IsNullOrEmpty(resourceName))
        stream = assembly.GetManifestResourceStream(resourceName);

      if (stream != null)
      {
        // Rendering copies the pixels into a new 32bpp bitmap. The bitmap built from the stream is
        // not disposed.
        result = new Bitmap(stream).Render();
        stream.Dispose();
      }
      else
      {
        if (throwExceptionIfMissing)
          throw new ArgumentException("Image not found.");

        result = null;
      }

      return result;
    }

    public static Image GetLargeAboutImage(Assembly assembly)
    {
      const string imageName = "LargeAbout.png";

      return GetSpecialImage(assembly, AboutImageSize.Large, imageName);
    }

    public static Image GetLargeAboutImage()
    {
      return GetLargeAboutImage(Assembly.GetEntryAssembly());
    }

    public static Image GetMediumAboutImage()
    {
      return GetMediumAboutImage(Assembly.GetEntryAssembly());
    }

    public static Image GetMediumAboutImage(Assembly assembly)
    {
      const string imageName = "MediumAbout.png";

      return GetSpecialImage(assembly, AboutImageSize.Medium, imageName);
    }

    public static string GetProductBuild(Assembly assembly)
    {
      return GetAssemblyAttribute<AssemblyProductBuildAttribute>(assembly, "AssemblyProductBuild", a => a.ProductBuild);
    }

    public static string GetProductBuild()
    {
      return GetProductBuild(Assembly.GetEntryAssembly());
    }

    public static string GetProductCode(Assembly assembly)
    {
      return GetAssemblyAttribute<AssemblyProductCodeAttribute>(assembly, "AssemblyProductCode", a => a.ProductCode);
    }

    public static string GetProductCode()
    {
      return GetProductCode(Assembly.GetEntryAssembly());
    }

    public static string GetProductComponent()
    {
      return GetProductComponent(Assembly.GetEntryAssembly());
    }

    public static string GetProductComponent(Assembly assembly)
    {
      return GetAssemblyAttribute<AssemblyProductComponentAttribute>(assembly, "AssemblyProductComponent", a => a.ComponentName);
    }

    public static string GetProductEdition(Assembly assembly)
    {
      return GetAssemblyAttribute<AssemblyProductEditionAttribute>(assembly, "AssemblyProductEdition", a => a.ProductEdition);
    }

    public static string GetProductEdition()
    {
      return GetProductEdition(Assembly.GetEntryAssembly());
    }

    public static string GetProductName()
    {
      return GetProductName(Assembly.GetEntryAssembly());
    }

    public static string GetProductName(Assembly assembly)
    {
      return GetAssemblyAttribute<AssemblyProductAttribute>(assembly, "AssemblyProduct", a => a.Product);
    }

    public static string GetProductPrefix(Assembly assembly)
    {
      return GetAssemblyAttribute<AssemblyProductCodeAttribute>(assembly, "AssemblyProductPrefix", a => a.Prefix);
    }

    public static string GetProductPrefix()
    {
      return GetProductPrefix(Assembly.GetEntryAssembly());
    }

    public static string GetProductTitle()
    {
      return GetProductTitle(false);
    }

    public static string GetProductTitle(bool includeEdition)
    {
      return GetProductTitle(Assembly.GetEntryAssembly(), includeEdition);
    }

    public static string GetProductTitle(Assembly assembly)
    {
      return GetProductTitle(assembly, false);
    }

    public static string GetProductTitle(Assembly assembly, bool includeEdition)
    {
      string result;

      result = GetAssemblyAttribute<AssemblyProductTitleAttribute>(assembly, "AssemblyProductTitle", a => a.Title);
      if (string.IsNullOrEmpty(result))
        result = GetProductName(assembly);

      // Whatever is acquired from the cache must go back through GetStringAndRelease below.
      var pooled = StringBuilderCache.Acquire(16);

      pooled.Append(result);

      if (includeEdition)
      {
        string edition;

        edition = GetProductEdition(assembly);
        if (!string.IsNullOrEmpty(edition))
        {
          pooled.Append(" ");
          pooled.Append(edition);
        }
      }

      result = StringBuilderCache.GetStringAndRelease(pooled);

      return result;
    }

    public static Version GetProductVersion()
    {
      return GetProductVersion(Assembly.GetEntryAssembly());
    }

    public static Version GetProductVersion(Assembly assembly)
    {
      return VersionHelper.Parse(GetAssemblyAttribute<AssemblyInformationalVersionAttribute>(assembly, "AssemblyProductVersion", p => p.InformationalVersion));
    }

    public static byte[] GetResource(Assembly assembly, string name)
    {
      return GetResource(assembly, name, true);
    }

    public static byte[] GetResource(Assembly assembly, string name, bool throwExceptionIfMissing)
    {
      byte[] result;

      if (assembly == null)
        throw new ArgumentNullException("assembly");

      if (string.IsNullOrEmpty(name))
        throw new ArgumentNullException("name");

      var fullName = GetResourceName(assembly, name);
      Stream stream;

      stream = null;

      if (!string.IsNullOrEmpty(fullName))
        stream = assembly.GetManifestResourceStream(fullName);

      if (stream != null)
      {
        result = new byte[stream.Length];
        // A single Read is assumed to fill the whole buffer, which depends on the resource stream
        // returning everything at once.
        stream.Read(result, 0, result.Length);
        stream.Dispose();
      }
      else
      {
        if (throwExceptionIfMissing)
          throw new ArgumentException("Resource not found.");

        // A missing resource gives an empty array rather than null when not throwing.
        result = Collections.EmptyArray<byte>.Empty;
      }

      return result;
    }

    public static string GetResourceLibraryFileName()
    {
      return GetResourceLibraryFileName(Assembly.GetEntryAssembly());
    }

    public static string GetResourceLibraryFileName(Assembly assembly)
    {
      return GetAssemblyAttribute<AssemblyResourcesAttribute>(assembly, "AssemblyResources", a => a.FileName);
    }

    public static string GetResourceName(Assembly assembly, string baseResourceName)
    {
      string result;

      // With fewer than three dots the name is treated as partial. The first manifest name ending
      // in "." plus the name, compared case-insensitively, is used. Three or more dots are taken
      // as the full name. For example, "Logo.png" matches "App.Resources.Logo.png".
      if (StringExtensions.CountOf(baseResourceName, '.') < 3)
      {
        var fileName = "." + baseResourceName;
        var names = assembly.GetManifestResourceNames();
        result = null;

        for (int i = 0; i < names.Length; i++)
        {
          var name = names[i];
          if (name.EndsWith(fileName, StringComparison.OrdinalIgnoreCase))
          {
            result = name;
            break;
          }
        }
      }
      else
        result = baseResourceName;

      return result;
    }

    public static Image GetSmallAboutImage(Assembly assembly)
    {
      const string imageName = "SmallAbout.png";

      return GetSpecialImage(assembly, AboutImageSize.Small, imageName);
    }

    public static Image GetSmallAboutImage()
    {
      return GetSmallAboutImage(Assembly.GetEntryAssembly());
    }

    public static bool IsAssembly(string fileName)
    {
      bool result;

      result = !string.IsNullOrEmpty(fileName);

      if (result)
      {
        try
        {
          result = File.Exists(fileName);

          if (result)
          {
            using (Stream stream = File.OpenRead(fileName))
              result = IsAssembly(stream);
          }
        }
        catch
        {
          // Any I/O or format error counts as "not an assembly".
          result = false;
        }
      }

      return result;
    }

    public static bool IsAssembly(Stream stream)
    {
      bool result;

      try
      {
        // Disposing the reader also closes the caller's stream.
        using (BinaryReader reader = new BinaryReader(stream))
        {
          // pe format
          // http://msdn.microsoft.com/en-us/library/windows/desktop/ms680547.aspx

          // PE Header stuff
          // http://msdn.microsoft.com/en-us/library/windows/desktop/ms680313.aspx

          // Optional Header
          // http://msdn.microsoft.com/en-us/library/windows/desktop/ms680339(v=vs.85).aspx

          ushort optHeaderSizeOffset;
          long peHeaderPointer;
          ushort optHeaderMagicByteOffset;

          // Go to PE header pointer
          // This is stored as four bytes at offset 0x3C in the file.
          stream.Position = 0x3C;

          // Go to PE header
          uint peHeaderPointerOffset;
          peHeaderPointerOffset = reader.ReadUInt32();

          if (stream.Length > peHeaderPointerOffset)
          {
            stream.Position = peHeaderPointerOffset;

            // TLDR: PE header consists of the physicalHeader + the optHeader

            // header
            reader.ReadUInt32(); // DataTypes.FourBytes, 'PE' and two 0-bytes.

            // physicalHeader
            reader.ReadUInt16(); // DataTypes.TwoBytes, machine type
            reader.ReadUInt16(); // DataTypes.TwoBytes, number of sections, i.e. program, data etc
            reader.ReadUInt32(); // DataTypes.FourBytes, time stamp of when the linker ran
            reader.ReadUInt32(); // DataTypes.FourBytes, symbol table offset
            reader.ReadUInt32(); // DataTypes.FourBytes, number of symbols
            reader.ReadUInt16(); // DataTypes.TwoBytes,  optional-header size
            reader.ReadUInt16(); // DataTypes.TwoBytes,  characteristics

            // Marks the start of the optional header. Its first field is the magic word that tells
            // PE32 from PE32+.
            peHeaderPointer = stream.Position;

            // optional header
            optHeaderSizeOffset = reader.ReadUInt16();
            optHeaderMagicByteOffset = _dataDirectoryOffset32;
            if (optHeaderSizeOffset == _peOptHeader64)
              optHeaderMagicByteOffset = _dataDirectoryOffset64;
            stream.Position = peHeaderPointer;

            // data directories; the 15th one is the CLR runtime header
            uint[] length1 = new uint[16];
            uint[] length2 = new uint[16];
            // The position is converted to ushort, so a header past 65535 bytes throws and the
            // catch reports false.
            ushort i = Convert.ToUInt16(Convert.ToUInt16(stream.Position) + optHeaderMagicByteOffset);
            stream.Position = i;

            for (int index = 0; index < 15; index++)
            {
              length1[index] = reader.ReadUInt32();
              length2[index] = reader.ReadUInt32();
            }

            // Entry 14 (zero-based) is the CLR runtime header. A non-zero address means managed
            // code.
            result = length1[14] != 0;
          }
          else
            result = false;
        }
      }
      catch
      {
        result = false;
      }

      return result;
    }

    public static bool IsFrameworkVersion4FullInstalled()
    {
      bool result;

      // Detects whether the full .NET Framework 4 profile is installed
      // http://msdn.microsoft.com/en-us/library/ee942965.aspx

      try
      {
        RegistryKey key;
        object value;

        key = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\NET Framework Setup\NDP\v4\Full");

        // The Install value must exist and be non-zero. A missing key counts as not installed.
        result = key != null && (value = key.GetValue("Install")) != null && Convert.ToInt32(value) != 0;
      }
      catch
      {
        result = false;
      }

      return result;
    }

    public static bool IsUsingClientProfile()
    {
      // Any runtime newer than version 2 without the full framework 4 registry entry is treated as
      // client profile.
      return Environment.Version.Major > 2 && !IsFrameworkVersion4FullInstalled();
    }

    /// <summary>
    /// Load an image from a .dll, .exe or .ocx file
    /// </summary>
    /// <param name="dllFileName">The name of the file that contains the image. The file
    /// must be accessible for the application to read. Drawing and processing is performed in memory</param>
    /// <param name="resourceId">The id of the image. The id must be specified as it appears in the
    /// relevant resource file or within the application</param>
    /// <returns>The loaded image, or null if the image was not found. If no image is found an
    /// exception is not thrown</returns>
    public static Image LoadResourceImage(string dllFileName, int resourceId)
    {
      // The library is mapped as data only, so its code is never run.
      const uint loadLibraryAsDataFile = 2;
      Bitmap result;

      result = null;

      IntPtr h = NativeMethods.LoadLibraryEx(dllFileName, IntPtr.Zero, loadLibraryAsDataFile);

      if (h != IntPtr.Zero)
      {
        // The resource type is passed as the string "RT_BITMAP" and not as the predefined integer
        // type.
        IntPtr r = NativeMethods.FindResource(h, resourceId, "RT_BITMAP");

        if (r != IntPtr.Zero)
        {
          uint size = NativeMethods.SizeofResource(h, r);
          IntPtr p = NativeMethods.LoadResource(h, r);

          byte[] data = new byte[size];

          Marshal.Copy(p, data, 0, (int)size);

          using (System.IO.MemoryStream stream = new System.IO.MemoryStream(data))
            result = Image.FromStream(stream).Render();

          NativeMethods.FreeResource(r);
        }

        NativeMethods.FreeLibrary(h);
      }

      return result;
    }

    public static void ParseAssemblyQualifiedName(string assemblyQualifiedName, out string assemblyName, out string typeName)
    {
      typeName = null;
      assemblyName = null;

      if (!string.IsNullOrEmpty(assemblyQualifiedName))
      {
        int locationSplitter;
        int versionSplitter;
        int depth;

        locationSplitter = -1;
        versionSplitter = -1;
        depth = 0;

        // Square brackets enclose generic arguments, which contain commas of their own. Only a
        // comma at depth zero separates the type from the assembly.
        for (int i = 0; i < assemblyQualifiedName.Length; i++)
        {
          if (assemblyQualifiedName[i] == '[')
            depth++;
          else if (assemblyQualifiedName[i] == ']')
            depth--;
          else if (depth == 0 && assemblyQualifiedName[i] == ',')
          {
            locationSplitter = i;

            // Spaces after the comma are skipped so the assembly name starts at its first real
            // character.
            while (i < assemblyQualifiedName.Length - 1 && assemblyQualifiedName[i + 1] == ' ')
              i++;

            versionSplitter = i;

            break;
          }
        }

        // Without a top-level comma both outputs stay null.
        if (locationSplitter != -1 && versionSplitter != -1)
        {
          typeName = assemblyQualifiedName.Substring(0, locationSplitter);
          assemblyName = assemblyQualifiedName.Substring(versionSplitter + 1);
        }
      }
    }

    /// <summary>
    /// Redraws into a new 32bpp ARGB bitmap of the same size. The source image is not disposed.
    /// </summary>
    private static Bitmap Render(this Image image)
    {
      Bitmap bitmap;

      bitmap = new Bitmap(image.Size.Width, image.Size.Height, System.Drawing.Imaging.PixelFormat.Format32bppArgb);

      using (Graphics g = Graphics.FromImage(bitmap))
        g.DrawImage(image, new Rectangle(Point.Empty, image.Size), new Rectangle(Point.Empty, image.Size), GraphicsUnit.Pixel);

      return bitmap;
    }

    private static Image GetSpecialImage(Assembly assembly, AboutImageSize imageId, string imageName)
    {
      Image result;

      // An image from the resource library named by AssemblyResourcesAttribute wins. Otherwise the
      // embedded PNG is used, and null is returned when neither exists.
      result = GetStandardSpecialImage(assembly, imageId);
      if (result == null)
        result = GetImage(assembly, imageName, false);

      return result;
    }

    private static Image GetStandardSpecialImage(Assembly assembly, AboutImageSize imageId)
    {
      return GetStandardSpecialImage(assembly, (int)imageId);
    }

    private static Image GetStandardSpecialImage(Assembly assembly, int imageId)
    {
      Image result;
      string imageLibrary;

      imageLibrary = GetResourceLibraryFileName(assembly);

      if (!string.IsNullOrEmpty(imageLibrary))
        result = LoadResourceImage(System.IO.Path.Combine(System.IO.Path.GetDirectoryName(assembly.Location), imageLibrary), imageId);
      else
        result = null;

      return result;
    }
    #endregion

    #region  Nested Types

    /// <summary>
    /// Values are the bitmap resource ids in the resource library.
    /// </summary>
    private enum AboutImageSize
    {
      Large = 200,
      Medium = 201,
      Small = 202
    }

    #endregion
  }
}
