namespace Cyotek.ApplicationServices
{
  #region Using Directives

  using System.Runtime;

  #endregion

  /// <summary>
  /// Class that supports the ability to use different types of user interface to view or edit
  /// application state.
  /// </summary>
  public abstract class Window : WindowComponent, IWindow
  {
    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="Window" /> class.
    /// </summary>
    /// <param name="application">The IApplication object that hosts this Window.</param>
    protected Window(IApplication application)
      : base(application)
    {
      // Windows can be closed by default; derived classes may change the options afterwards.
      this.Options = WindowOptions.CanClose;
    }

    #endregion

    #region Properties

    /// <summary>
    /// Gets the document that is substantiated by this Window.
    /// </summary>
    /// <value>The document to display.</value>
    public IDocument Document { get; protected set; }

    /// <summary>
    /// Gets the type of the window.
    /// </summary>
    /// <value>The type of the window.</value>
    public override WindowType WindowType => WindowType.Document;

    IDocument IWindow.Document
    {
      get => this.Document;
      set => this.Document = value;
    }

    #endregion

    #region Public Methods

    /// <summary>
    /// Closes this window.
    /// </summary>
    /// <param name="saveChanges">Action to take when a document has unsaved changes.</param>
    /// <returns><see langword="true" /> if the document was successfully closed; othwise <see langword="false" />.</returns>
    public override bool Close(SaveChanges saveChanges)
    {
      // Closing goes through the application's window list, which decides the outcome; the
      // saveChanges argument is not passed on.
      return this.Application.Windows.Close(this);
    }

    /// <summary>
    /// Gets the first component of the specified type, or <see langword="null"/> if no matching component is found.
    /// </summary>
    /// <typeparam name="T">The type of the component to find</typeparam>
    /// <returns>The component of the specified type, or <see langword="null"/> if no matching component is found.</returns>
    public override T GetComponent<T>()
    {
      // Component lookups go to the host, so they need a host to be attached first.
      return this.Host.GetComponent<T>();
    }

    /// <summary>
    /// Gets the named component of the specified type, or null if no matching component by that name is found.
    /// </summary>
    /// <typeparam name="T">The type of the component to find</typeparam>
    /// <param name="name">The name of the component to find.</param>
    /// <returns>The named component of the specified type, or <see langword="null"/> if no matching component is found.</returns>
    public override T GetComponent<T>(string name)
    {
      return this.Host.GetComponent<T>(name);
    }

    #endregion
  }
}
