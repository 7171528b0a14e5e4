using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using JetBrains.Annotations;

namespace Cyotek.Drawing
{
  /// <summary>
  /// Provides the base implementation of a color container format serializer.
  /// </summary>
  public abstract class ColorContainerSerializer
  {
    #region Properties

    /// <summary>
    /// Gets the extensions supported by this serializer.
    /// </summary>
    /// <value>
    /// All valid extensions for this serializer.
    /// </value>
    [Browsable(false)]
    [NotNull]
    public abstract string[] Extensions { get; }

    /// <summary>
    /// Gets the support formats.
    /// </summary>
    /// <value>
    /// Flags that indicate the actions this instance can perform.
    /// </value>
    [Browsable(false)]
    public FormatSupport FormatSupport { get; protected set; }

    /// <summary>
    /// Gets the maximum number of colors this format can support
    /// </summary>
    /// <value>
    /// The maximum.
    /// </value>
    public int Maximum { get; protected set; }

    /// <summary>
    /// Gets the minimum number of colors this format can support
    /// </summary>
    /// <value>
    /// The minimum.
    /// </value>
    public int Minimum { get; protected set; }

    /// <summary>
    /// Gets the name of the format the instance supports, for example GIMP Palette (*.gpl).
    /// </summary>
    /// <value>
    /// The name.
    /// </value>
    [Browsable(false)]
    [NotNull]
    public string Name { get; protected set; }

    [Browsable(false)]
    public PersistenceOptions PersistenceOptions { get; protected set; }

    /// <summary>
    /// Gets the primary color types supported by this serializer.
    /// </summary>
    /// <value>
    /// All valid color types for this serializer.
    /// </value>
    [Browsable(false)]
    [NotNull]
    public abstract IEnumerable<Type> PrimaryColorTypes { get; }
    #endregion

    #region Methods

    /// <summary>
    /// Determines whether a file can be deserialized using the specified file name.
    /// </summary>
    /// <param name="stream">The stream.</param>
    /// <returns><c>true</c> if the specified file name supports deserializing, <c>false</c> otherwise.</returns>
    [Pure]
    public abstract bool CanDeserializeFrom([NotNull] Stream stream);

    /// <summary>
    /// Gets a container instance based on the specified file name.
    /// </summary>
    /// <param name="fileName">Name of the file.</param>
    /// <returns><see cref="ColorContainer"/>.</returns>
    /// <exception cref="T:System.IO.FileNotFoundException"><paramref name="fileName"/> cannot be found.</exception>
    [Pure]
    public ColorContainer Deserialize([NotNull] string fileName)
    {
      // Checked first so a missing file gives a FileNotFoundException naming the path.
      if (!File.Exists(fileName))
      {
        throw new FileNotFoundException($@"Cannot find file '{fileName}'", fileName);
      }

      // The stream is disposed when Deserialize returns or throws; implementations must not keep
      // it.
      using (Stream stream = File.OpenRead(fileName))
      {
        return Deserialize(stream);
      }
    }

    /// <summary>
    /// Gets a container instance based on the specified file name.
    /// </summary>
    /// <param name="stream">The stream to deserialize from.</param>
    /// <returns><see cref="ColorContainer"/>.</returns>
    [Pure]
    [NotNull]
    public abstract ColorContainer Deserialize(Stream stream);

    /// <summary>
    /// Serializes the palette to the specified file name.
    /// </summary>
    /// <param name="fileName">Name of the file.</param>
    /// <param name="container">The colors to persist.</param>
    public virtual void Serialize([NotNull] string fileName, ColorContainer container)
    {
      // File.Create overwrites an existing file, and a failed write can leave a partial file.
      using (Stream stream = File.Create(fileName))
      {
        Serialize(stream, container);
      }
    }

    /// <summary>
    /// Serializes the palette using the specified stream.
    /// </summary>
    /// <param name="stream">The stream.</param>
    /// <param name="container">The container to persist.</param>
    public abstract void Serialize([NotNull] Stream stream, ColorContainer container);

    /// <summary>
    /// Serializes the specified palette to the specified file name.
    /// </summary>
    /// <param name="stream">The stream.</param>
    /// <param name="palette">The colors to persist.</param>
    public virtual void Serialize([NotNull] Stream stream, ColorCollection palette)
    {
      ColorContainer container;

      // Wraps a bare palette in an unnamed container with no groups so every format only has to
      // handle containers.
      container = new ColorContainer { Colors = palette };

      Serialize(stream, container);
    }

    /// <summary>
    /// Serializes the specified palette to the specified file name.
    /// </summary>
    /// <param name="fileName">Name of the file.</param>
    /// <param name="palette">The colors to persist.</param>
    public virtual void Serialize([NotNull] string fileName, ColorCollection palette)
    {
      using (Stream stream = File.Create(fileName))
      {
        Serialize(stream, palette);
      }
    }

    #endregion
  }
}
