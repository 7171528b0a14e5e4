using System;

namespace Cyotek.Drawing
{
  /// <summary>
  /// An attribute for encoders, used to provide unique encoder identifiers.
  /// </summary>
  [AttributeUsage(AttributeTargets.Field)]
  public sealed class EncoderGuidAttribute : Attribute
  {
    #region Fields

    private Guid _encoderId;

    #endregion

    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="EncoderGuidAttribute"/> class.
    /// </summary>
    /// <param name="encoderId">The encoder id, in string form.</param>
    public EncoderGuidAttribute(string encoderId)
    {
      // Throws FormatException if the string is not a valid GUID, which happens when the attribute
      // is first read through reflection, not at compile time.
      this.EncoderId = new Guid(encoderId);
    }

    #endregion

    #region Properties

    /// <summary>
    /// Gets the identifier of the encoder.
    /// </summary>
    /// <value>The encoder id.</value>
    public Guid EncoderId
    {
      get { return this._encoderId; }
      private set { this._encoderId = value; }
    }

    #endregion
  }
}
