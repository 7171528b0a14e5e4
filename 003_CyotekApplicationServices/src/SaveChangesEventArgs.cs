using System.ComponentModel;

namespace Cyotek.ApplicationServices
{
  /// <summary>
  /// Provides data for the SaveChanges event.
  /// </summary>
  public class SaveChangesEventArgs : CancelEventArgs
  {
    #region Fields

    /// <summary>
    /// Unlike the other event args here, this property has a public setter, so handlers can change
    /// the requested action.
    /// </summary>
    private SaveChanges _saveChanges;

    #endregion Fields

    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="SaveChangesEventArgs"/> class.
    /// </summary>
    /// <param name="saveChanges">The save changes action being requested.</param>
    public SaveChangesEventArgs(SaveChanges saveChanges)
      : this()
    {
      // Cancel comes from CancelEventArgs and starts as false.
      this.SaveChanges = saveChanges;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="SaveChangesEventArgs"/> class.
    /// </summary>
    /// <remarks>This constructor is intended purely for derived objects. Callers should call the public constructor which accepts a save changes parameter.</remarks>
    protected SaveChangesEventArgs()
    {
    }

    #endregion Constructors

    #region Properties

    /// <summary>
    /// Gets or sets the save changes action being requested.
    /// </summary>
    /// <value>A value that indicates the action to perform when handling this instance.</value>
    public SaveChanges SaveChanges
    {
      get
      {
        return _saveChanges;
      }
      set
      {
        _saveChanges = value;
      }
    }

    #endregion Properties
  }
}
