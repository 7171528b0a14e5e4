using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace Cyotek.ApplicationServices
{
  /// <summary>
  /// Defines the most basic functionality for an application object
  /// </summary>
  public interface IApplication : IDisposable
  {
    /// <summary>
    /// Invoked when the application is activated.
    /// </summary>
    event EventHandler Activated;

    /// <summary>
    /// Invoked when the active document has changed.
    /// </summary>
    event EventHandler<ActiveDocumentChangedEventArgs> ActiveDocumentChanged;

    /// <summary>
    /// Invoked when the active window has changed.
    /// </summary>
    event EventHandler<WindowComponentEventArgs> ActiveWindowChanged;

    /// <summary>
    /// Invoked when the active window is to change.e
    /// </summary>
    event EventHandler<ActiveWindowChangingEventArgs> ActiveWindowChanging;

    /// <summary>
    /// Invoked when the application is deactivated.
    /// </summary>
    event EventHandler Deactivate;

    /// <summary>
    /// Invoked when a document has been activated.
    /// </summary>
    event EventHandler<DocumentEventArgs> DocumentActivated;

    /// <summary>
    /// Invoked when a documents content object has changed
    /// </summary>
    event EventHandler<DocumentEventArgs> DocumentChanged;

    /// <summary>
    /// Invoked when a document has been closed.
    /// </summary>
    event EventHandler<DocumentEventArgs> DocumentClosed;

    /// <summary>
    /// Invoked when a document is to be closed.
    /// </summary>
    event EventHandler<DocumentClosingCancelEventArgs> DocumentClosing;

    /// <summary>
    /// Invoked when a document has been opened.
    /// </summary>
    event EventHandler<DocumentEventArgs> DocumentOpened;

    /// <summary>
    /// Invoked when a document is to be opened.
    /// </summary>
    event EventHandler<DocumentCancelEventArgs> DocumentOpening;

    /// <summary>
    /// Invoked when a documents has been saved.
    /// </summary>
    event EventHandler<DocumentEventArgs> DocumentSaved;

    /// <summary>
    /// Invoked when the application is initializing window layout.
    /// </summary>
    event EventHandler InitializingLayout;

    /// <summary>
    /// Invoked when the application wants to load all commandbars.
    /// </summary>
    event EventHandler LoadAllCommandbarsRequest;

    /// <summary>
    /// Invoked when application options have changed.
    /// </summary>
    event EventHandler OptionsChanged;

    /// <summary>
    /// Invoked when the application options are opening.
    /// </summary>
    event EventHandler OptionsOpening;

    /// <summary>
    /// Invoked when the application is quitting.
    /// </summary>
    event CancelEventHandler Quitting;

    /// <summary>
    /// Invoked when the application is shutting down.
    /// </summary>
    event EventHandler ShuttingDown;

    /// <summary>
    /// Invoked when a window has been activated
    /// </summary>
    event EventHandler<WindowEventArgs> WindowActivated;

    /// <summary>
    /// Invoked when a window has been closed.
    /// </summary>
    event EventHandler<WindowEventArgs> WindowClosed;

    /// <summary>
    /// Invoked when a window is to be closed.
    /// </summary>
    event EventHandler<WindowCancelEventArgs> WindowClosing;

    /// <summary>
    /// Invoked when a window has been opened.
    /// </summary>
    event EventHandler<WindowEventArgs> WindowOpened;

    /// <summary>
    /// Invoked when a window is to be opened.
    /// </summary>
    event EventHandler<WindowCancelEventArgs> WindowOpening;

    /// <summary>
    /// Gets or sets the active document.
    /// </summary>
    /// <value>The active document.</value>
    /// <remarks>Setting this property also sets the associated
    /// <see cref="ActiveWindow" /> property to the window hosting the document.</remarks>
    IDocument ActiveDocument { get; set; }

    /// <summary>
    /// Gets or sets the active tool window.
    /// </summary>
    /// <value>The active tool window.</value>
    IWindow ActiveToolWindow { get; set; }

    /// <summary>
    /// Gets or sets the active window.
    /// </summary>
    /// <value>The active window.</value>
    IWindowComponent ActiveWindow { get; set; }

    /// <summary>
    /// Gets the name of the application.
    /// </summary>
    /// <returns>The base name of the application executable without file extension.</returns>
    string ApplicationName { get; }

    /// <summary>
    /// Gets the Windows form used as the container for the application, if any.
    /// </summary>
    /// <value>The application window.</value>
    object ApplicationWindow { get; }

    /// <summary>
    /// Gets the build code.
    /// </summary>
    /// <value>The build code.</value>
    string BuildCode { get; }

    /// <summary>
    /// Gets the command bars collection.
    /// </summary>
    /// <value>The command bars collection.</value>
    ICommandBars CommandBars { get; }

    /// <summary>
    /// Gets the command line.
    /// </summary>
    /// <value>The command line.</value>
    ICommandLineArguments CommandLine { get; }

    /// <summary>
    /// Gets the application configuration object.
    /// </summary>
    IApplicationConfiguration Configuration { get; }

    /// <summary>
    /// Gets the context menus collection.
    /// </summary>
    /// <value>The context menus collection.</value>
    ICommandBars ContextMenus { get; }

    /// <summary>
    /// Gets a collection of all the documents.
    /// </summary>
    /// <value>The documents.</value>
    IDocuments Documents { get; }

    /// <summary>
    /// Gets the full path of the application executable.
    /// </summary>
    /// <value>The executable path.</value>
    string ExecutablePath { get; }

    /// <summary>
    /// Gets the collection of external tools managed by the application.
    /// </summary>
    /// <value>The external tools.</value>
    IExternalToolCollection ExternalTools { get; }

    /// <summary>
    /// Gets or sets the name of the help file.
    /// </summary>
    /// <value>The name of the help file.</value>
    string HelpFileName { get; set; }

    /// <summary>
    /// Gets or sets the help URI.
    /// </summary>
    /// <value>The help URI.</value>
    Uri HelpUri { get; set; }

    /// <summary>
    /// Gets a value indicating whether the application is quitting.
    /// </summary>
    /// <value></value>
    bool IsQuitting { get; }

    /// <summary> 
    /// Gets the log collection.
    /// </summary>
    ILogCollection Logs { get; }

    /// <summary>
    /// Gets the commans bar items contained on the main menu bar.
    /// </summary>
    /// <value>The menu items.</value>
    ICommandBarItems MenuItems { get; }
    
    /// <summary>
    /// optional: it is only available when the application has a package manager
    /// </summary>
    PackageManager PackageManager { get; }

    /// <summary>
    /// Gets the product code.
    /// </summary>
    /// <value>The product code.</value>
    string ProductCode { get; }

    /// <summary>
    /// Gets a collection of the most recent files accessed by the application.
    /// </summary>
    /// <value>The collection of the most recently accessed files.</value>
    System.Collections.Generic.ICollection<string> RecentFiles { get; }

    /// <summary>
    /// Gets a collection of the most recent folders accessed by the application.
    /// </summary>
    /// <value>The collection of the most recently accessed folders.</value>
    System.Collections.Generic.ICollection<string> RecentFolders { get; }

    /// <summary>
    /// Gets the settings collection.
    /// </summary>
    /// <value>The settings.</value>
    IApplicationSettings Settings { get; }
    /// <summary>
    /// Gets the application startup mode.
    /// </summary>
    /// <value>The startup mode.</value>
    StartupMode StartupMode { get; }
    /// <summary>
    /// Gets the application startup path.
    /// </summary>
    /// <returns>The path this application was started in.</returns>
    string StartupPath { get; }

    /// <summary>
    /// Gets the items on the status bar.
    /// </summary>
    /// <value>The status items.</value>
    ICommandBarItems StatusItems { get; }

    /// <summary>
    /// Gets the application version as strong/object.
    /// </summary>
    /// <value>The version.</value>
    Version Version { get; }

    /// <summary>
    /// Gets the collection of all windows managed by the application.
    /// </summary>
    IWindows Windows { get; }
    /// <summary>
    /// Clears the status message.
    /// </summary>
    void ClearStatusMessage();
    /// <summary>
    /// Configures the applications options using the default category.
    /// </summary>
    void ConfigureOptions();
    /// <summary>
    /// Configures the applications options and displays a specified category.
    /// </summary>
    /// <param name="defaultCategory">The default category.</param>
    void ConfigureOptions(Guid defaultCategory);
    /// <summary>
    /// Expands an unexpanded string from a <see cref="ResourceManager.GetIndirectString(ExpandStringCallback, string)"/>.
    /// </summary>
    /// <param name="data">The string to be expanded.</param>
    /// <returns>Expanded string.</returns>
    string ExpandString(string data);

    /// <summary>
    /// Gets the file name under which a document is to be saved for the given save option.
    /// </summary>
    string GetDocumentSaveFileName(IDocument document, SaveOption saveOption);

    /// <summary>
    /// As the other overload, but also returns the file type and the filter option that were used
    /// through the out parameters.
    /// </summary>
    string GetDocumentSaveFileName(IDocument document, SaveOption saveOption, out IFileType fileType, out FileTypeFilterOption filterOption);

    /// <summary>
    /// Gets a local string readu to be displayed to the user.
    /// </summary>
    /// <param name="value">String to display.</param>
    /// <returns>The local string.</returns>
    string GetLocalizedString(string value);
    /// <summary>
    /// Gets a local string readu to be displayed to the user.
    /// </summary>
    /// <param name="value">String to display.</param>
    /// <param name="accelerator">The accelerator char.</param>
    /// <returns>The local string.</returns>
    string GetLocalizedString(string value, char accelerator);

    /// <summary>
    /// Hides the main app window etc.
    /// </summary>
    void Hide();

    /// <summary>
    /// Launches the specified URI.
    /// </summary>
    /// <param name="uri">The URI to launch.</param>
    void LaunchUri(Uri uri);
    /// <summary>
    /// Launches the specified URI using the options provided.
    /// </summary>
    /// <param name="uri">The URI to launch.</param>
    /// <param name="options">Launch options.</param>
    void LaunchUri(Uri uri, LaunchUriOption options);

    /// <summary>
    /// Invokes the <see cref="Activated">Activated</see> event.
    /// </summary>
    /// <param name="e">Event parameters.</param>
    void NotifyActivated(EventArgs e);

    /// <summary>
    /// Invokes the <see cref="ActiveWindowChanging">ActiveWindowChanging</see>/> event.
    /// </summary>
    /// <param name="e">Event parameters.</param>
    void NotifyActiveWindowChanging(ActiveWindowChangingEventArgs e);

    /// <summary>
    /// Invokes the <see cref="Deactivate">Deactivate</see> event.
    /// </summary>
    /// <param name="e">Event parameters.</param>
    void NotifyDectivated(EventArgs e);

    /// <summary>
    /// Invokes the <see cref="DocumentChanged">DocumentChanged</see> event.
    /// </summary>
    /// <param name="e">Event parameters.</param>
    void NotifyDocumentChanged(DocumentEventArgs e);

    /// <summary>
    /// Invokes the <see cref="DocumentClosed">DocumentClosed</see> event.
    /// </summary>
    /// <param name="e">Event parameters.</param>
    void NotifyDocumentClosed(DocumentEventArgs e);

    /// <summary>
    /// Invokes the <see cref="DocumentClosing">DocumentClosing</see> event.
    /// </summary>
    /// <param name="e">Event parameters.</param>
    void NotifyDocumentClosing(DocumentClosingCancelEventArgs e);

    /// <summary>
    /// Invokes the <see cref="DocumentOpened">DocumentOpened</see> event.
    /// </summary>
    /// <param name="e">Event parameters.</param>
    void NotifyDocumentOpened(DocumentEventArgs e);

    /// <summary>
    /// Invokes the <see cref="DocumentOpening">DocumentOpening</see> event.
    /// </summary>
    /// <param name="e">Event parameters.</param>
    void NotifyDocumentOpening(DocumentCancelEventArgs e);

    /// <summary>
    /// Invokes the <see cref="DocumentSaved">DocumentSaved</see> event.
    /// </summary>
    /// <param name="e">Event parameters.</param>
    void NotifyDocumentSave(DocumentEventArgs e);

    /// <summary>
    /// Invokes the <see cref="InitializingLayout">InitializingLayout</see> event.
    /// </summary>
    /// <param name="e">Event parameters.</param>
    void NotifyInitializingLayout(EventArgs e);

    /// <summary>
    /// Invokes the <see cref="LoadAllCommandbarsRequest">LoadAllCommandbarsRequest</see> event.
    /// </summary>
    void NotifyLoadAllCommandbarsRequest();

    /// <summary>
    /// Invokes the <see cref="OptionsChanged">OptionsChanged</see> event.
    /// </summary>
    /// <param name="e">Event parameters.</param>
    void NotifyOptionsChanged(EventArgs e);

    /// <summary>
    /// Invokes the <see cref="OptionsOpening">OptionsOpening</see> event.
    /// </summary>
    /// <param name="e">Event parameters.</param>
    void NotifyOptionsOpening(EventArgs e);

    /// <summary>
    /// Notifies if the startup process has completed.
    /// </summary>
    void NotifyStartupComplete();

    /// <summary>
    /// Invokes the <see cref="WindowClosed">WindowClosed</see> event.
    /// </summary>
    /// <param name="e">Event parameters.</param>
    void NotifyWindowClosed(WindowEventArgs e);

    /// <summary>
    /// Invokes the <see cref="WindowClosing">WindowClosing</see> event.
    /// </summary>
    /// <param name="e">Event parameters.</param>
    void NotifyWindowClosing(WindowCancelEventArgs e);

    /// <summary>
    /// Invokes the <see cref="WindowOpened">WindowOpened</see> event.
    /// </summary>
    /// <param name="e">Event parameters.</param>
    void NotifyWindowOpened(WindowEventArgs e);

    /// <summary>
    /// Invokes the <see cref="WindowOpening">WindowOpening</see> event.
    /// </summary>
    /// <param name="e">Event parameters.</param>
    void NotifyWindowOpening(WindowCancelEventArgs e);

    /// <summary>
    /// Opens a document or asks the user what to do with it.
    /// </summary>
    /// <param name="fileName">The file name.</param>
    /// <returns>The newly opened document, or null if an error occurs.</returns>
    IDocument Open(string fileName);

    /// <summary>
    /// Opens the document with using a user supplied file type.
    /// </summary>
    /// <param name="fileName">Filename to be opened.</param>
    /// <returns>The newly opened document, or null if an error occurs.</returns>
    IDocument OpenWith(string fileName);

    /// <summary>
    /// Pops a status message from the status stack.
    /// </summary>
    void PopStatusMessage();

    /// <summary>
    /// Pushes a status message onto the status stack.
    /// </summary>
    /// <param name="message">Status message to display.</param>
    void PushStatusMessage(string message);

    /// <summary>
    /// Quits the application.
    /// </summary>
    /// <returns><c>true</c> if the application has quit.</returns>
    bool Quit();

    /// <summary>
    /// Gets the service of the specified type.
    /// </summary>
    /// <typeparam name="T">Type of service to get.</typeparam>
    /// <returns>The service objec(s)tr.</returns>
    T Resolve<T>();

    /// <summary>
    /// Gets the service of the specified type.
    /// </summary>
    /// <typeparam name="T">Type of service to get.</typeparam>
    /// <param name="type">Type.</param>
    /// <returns>The service object.</returns>
    T Resolve<T>(Type type);

    /// <summary>
    /// Restarts the application.
    /// </summary>
    void Restart();

    /// <summary>
    /// Runs an application command.
    /// </summary>
    /// <param name="name">Command name.</param>
    void RunCommand(string name);

    /// <summary>
    /// Runs an application command.
    /// </summary>
    /// <param name="name">Command name.</param>
    /// <param name="arguments">Optional additional arguments to the command.</param>
    /// <remarks>Additional arguments are used when binary store/save is not desired/or
    /// you want to pass transient parameters to a command.</remarks>
    void RunCommand(string name, params object [] arguments);

    /// <summary>
    /// Sets a status message literally (e.g. only the most recently display visible).
    /// </summary>
    /// <param name="message">Message to display.</param>
    /// <remarks>Some implementations may supported popping/undoing this message, but in most cases
    /// this call will replace all previous messages displayed.</remarks>
    void SetStatusMessage(string message);

    /// <summary>
    /// Makes the main app window visible and brings it focus where possible.
    /// </summary>
    void Show();

    /// <summary>
    /// Shows a topic from the current helpfile.
    /// </summary>
    /// <param name="help">Link to the help to display.</param>
    void ShowHelp(IHelpLink help);

    /// <summary>
    /// Shows the default topic.
    /// </summary>
    void ShowHelp();

    /// <summary>
    /// Show display the specified topic from the current document.
    /// </summary>
    /// <param name="topic">Topic can be:<para>nothing - the default page is displayed.</para>
    /// <para>a wildcard search of the documents topics</para>
    /// <para>the ID of a topic.</para>
    /// <para>the name of a topic with .html extension.</para>
    /// <para>an index of the form {index}keyword<para> which uses the current filter.</para></para></param>
    void ShowHelp(string topic);
  }
}
