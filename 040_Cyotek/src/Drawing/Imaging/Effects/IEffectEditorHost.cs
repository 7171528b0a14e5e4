using System;
using System.Drawing;

namespace Cyotek.Drawing.Imaging.Effects
{
  /// <summary>
  /// Defines the properties and methods for hosting an effect editor
  /// </summary>
  public interface IEffectEditorHost
  {
    #region Events

    /// <summary>
    /// Occurs when the value of the <see cref="PreviewImage"/> property changes.
    /// </summary>
    event EventHandler PreviewImageChanged;

    #endregion

    #region Properties

    /// <summary>
    /// Gets or sets the preview image.
    /// </summary>
    Image PreviewImage { get; set; }

    #endregion

    #region Methods

    /// <summary>
    /// Displays a modal validation error.
    /// </summary>
    /// <param name="propertyHost">The property host.</param>
    /// <param name="message">The message to display.</param>
    /// <remarks>This routine should only be called by <c>IEffectEditor</c> implementations.</remarks>
    void ModalValidationError(object propertyHost, string message);

    /// <summary>
    /// Displays a modal validation error.
    /// </summary>
    /// <param name="silent">if set to <c>true</c>; then validation is silent, show as no dialog or errors.</param>
    /// <param name="propertyHost">The property host.</param>
    /// <param name="message">The message to display.</param>
    void ModalValidationError(bool silent, object propertyHost, string message);

    /// <summary>
    /// Notifies the host that the effect's token has been updated.
    /// </summary>
    void TokenUpdated();

    #endregion
  }
}
