namespace Cyotek.ApplicationServices
{
  /// <summary>
  /// Provides data for the Progress event.
  /// </summary>
  public class ProgressEventArgs : ApplicationServicesEventArgs
  {
    #region Fields

    /// <summary>
    /// Not range checked; the documented 0 to 100 range is left to the caller.
    /// </summary>
    private int _percent;

    #endregion Fields

    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="ProgressEventArgs"/> class.
    /// </summary>
    /// <param name="percent">A value between 0 and 100 indicating the percentage of work which has been completed.</param>
    public ProgressEventArgs(int percent)
      : this()
    {
      // The setter is protected, so only the constructor or a derived class can change the value
      // after creation.
      this.Percent = percent;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="ProgressEventArgs"/> class.
    /// </summary>
    /// <remarks>This constructor is intended purely for derived objects. Callers should call the public constructor which accepts a percent parameters.</remarks>
    protected ProgressEventArgs()
    {
    }

    #endregion Constructors

    #region Properties

    /// <summary>
    /// Gets or sets a value between 0 and 100 indicating the percentage of work which has been completed.
    /// </summary>
    /// <value>The progress percentage.</value>
    /// <remarks>This value is read only on all objects, except <see cref="ProgressEventArgs"/>.</remarks>
    /// <seealso cref="IProgressIndicator.Progress"/>
    public int Percent
    {
      get
      {
        return _percent;
      }
      // Derived classes can set Percent after construction; external callers cannot.
      protected set
      {
        _percent = value;
      }
    }

    #endregion Properties
  }
}
