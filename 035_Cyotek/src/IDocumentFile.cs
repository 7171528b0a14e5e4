using System;

namespace Cyotek
{
  /// <summary>
  /// Marked obsolete with error set to true, so any use fails to compile.
  /// </summary>
  [Obsolete("Pending deletion", true)]
  public interface IDocumentFile : IDirty
  {
    #region Properties

    /// <summary>
    /// Gets or sets the name of the file.
    /// </summary>
    /// <value>
    /// The name of the file.
    /// </value>
    string FileName { get; set; }

    #endregion Properties
  }
}
