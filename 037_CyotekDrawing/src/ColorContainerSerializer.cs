using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using Cyotek.Drawing;

namespace Cyotek.Drawing
{
  /// <summary>
  /// Base for palette file formats; derived classes supply the stream reading and writing, and this
  /// class adds the file and palette convenience overloads.
  /// </summary>
  public abstract class ColorContainerSerializer
  {
    #region Public Properties

    [Browsable(false)]
    public abstract string[] Extensions { get; }

    /// <summary>
    /// Gets the supported interchange format for this serializer
    /// </summary>
    /// <value>
    /// The format support.
    /// </value>
    [Browsable(false)]
    public FormatSupport FormatSupport { get; protected set; }

    /// <summary>
    /// Gets the maximum number of colours the serializer supports. If unsure, return <see cref="int.MaxValue"/>.
    /// </summary>
    /// <value>
    /// The maximum palette size.
    /// </value>
    public int Maximum { get; protected set; }

    /// <summary>
    /// Gets the minimum number of colours the serializer supports.
    /// </summary>
    /// <value>
    /// The minimum palette size.
    /// </value>
    public int Minimum { get; protected set; }

    /// <summary>
    /// Gets the name of this file format.
    /// </summary>
    /// <value>
    /// The name of the file format.
    /// </value>
    [Browsable(false)]
    public string Name { get; protected set; }

    [Browsable(false)]
    public abstract IEnumerable<System.Type> PrimaryColorTypes { get; }

    /// <summary>
    /// Gets info on whether the this serializer reads or writes legacy colour depths.
    /// </summary>
    /// <value>
    /// The persistence options.
    /// </value>
    [Browsable(false)]
    public PersistenceOptions PersistenceOptions { get; protected set; }

    #endregion Public Properties

    #region Public Methods

    public abstract bool CanDeserializeFrom(Stream stream);

    public ColorContainer Deserialize(string fileName)
    {
      // Checks first so a missing file gives a FileNotFoundException naming it.
      if (!File.Exists(fileName))
      {
        throw new FileNotFoundException("Cannot find file '" + fileName + "'", fileName);
      }

      // The stream is closed when the derived Deserialize returns or throws.
      using (Stream stream = File.OpenRead(fileName))
      {
        return this.Deserialize(stream);
      }
    }

    public abstract ColorContainer Deserialize(Stream stream);

    public virtual void Serialize(string fileName, ColorContainer container)
    {
      // File.Create overwrites an existing file; if serialization fails the file may be left
      // partly written.
      using (Stream stream = File.Create(fileName))
      {
        this.Serialize(stream, container);
      }
    }

    public abstract void Serialize(Stream stream, ColorContainer container);

    public virtual void Serialize(Stream stream, ColorCollection palette)
    {
      ColorContainer container;

      // Wraps a bare palette in an unnamed container with no groups so derived classes only need
      // the container overload.
      container = new ColorContainer { Colors = palette };

      this.Serialize(stream, container);
    }

    public virtual void Serialize(string fileName, ColorCollection palette)
    {
      using (Stream stream = File.Create(fileName))
      {
        this.Serialize(stream, palette);
      }
    }

    #endregion Public Methods
  }
}
