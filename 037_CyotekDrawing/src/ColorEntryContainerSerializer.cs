/*
 * Base for palette file formats. Derived classes supply the extensions, capabilities and the
 * stream-level Deserialize and Serialize. The base class turns file names into streams. It also
 * wraps a bare ColorEntryCollection in a new ColorEntryContainer, so every write ends in the
 * abstract Serialize(Stream, ColorEntryContainer).
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;

namespace Cyotek.Drawing
{
  public abstract class ColorEntryContainerSerializer
  {
    #region Public Methods

    public virtual void Serialize(string fileName, ColorEntryContainer container)
    {
      // File.Create overwrites an existing file, and the using block closes it even if serializing
      // throws.
      using (Stream stream = File.Create(fileName))
      {
        this.Serialize(stream, container);
      }
    }

    public virtual void Serialize(Stream stream, ColorEntryCollection palette)
    {
      ColorEntryContainer container;

      // Only Colors is set, so every other container property keeps its default value in the
      // output.
      container = new ColorEntryContainer
      {
        Colors = palette
      };

      this.Serialize(stream, container);
    }

    public virtual void Serialize(string fileName, ColorEntryCollection palette)
    {
      using (Stream stream = File.Create(fileName))
      {
        this.Serialize(stream, palette);
      }
    }

    #endregion

    #region Template Methods

    /// <summary>
    /// Browsable(false) hides the property from a PropertyGrid; the values come from derived
    /// classes through the protected setters.
    /// </summary>
    [Browsable(false)]
    public abstract string[] Extensions { get; }

    [Browsable(false)]
    public abstract IEnumerable<Type> PrimaryColorTypes { get; }

    public abstract bool CanDeserializeFrom(Stream stream);

    public abstract ColorEntryContainer Deserialize(Stream stream);

    public abstract void Serialize(Stream stream, ColorEntryContainer container);

    #endregion

    #region Properties


    [Browsable(false)]
    public FormatSupport FormatSupport { get; protected set; }

    public int Maximum { get; protected set; }

    public int Minimum { get; protected set; }

    [Browsable(false)]
    public string Name { get; protected set; }

    #endregion

    #region Public Methods

    public ColorEntryContainer Deserialize(string fileName)
    {
      // Checking first gives a message that names the missing file before any stream is opened.
      if (!File.Exists(fileName))
      {
        throw new FileNotFoundException(string.Format("Cannot find file '{0}'", fileName), fileName);
      }

      using (Stream stream = File.OpenRead(fileName))
      {
        return this.Deserialize(stream);
      }
    }

    #endregion

    #region Properties


    [Browsable(false)]
    public PersistenceOptions PersistenceOptions { get; protected set; }

    #endregion
  }
}
