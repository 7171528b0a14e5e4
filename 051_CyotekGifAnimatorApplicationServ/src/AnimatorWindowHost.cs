using Cyotek.ApplicationServices;
using Cyotek.ApplicationServices.Windows.Forms;
using Cyotek.Drawing;

namespace Cyotek.GifAnimator.ApplicationServices
{
  /// <summary>
  /// Base class for a window that reacts to application and document changes.
  /// </summary>
  /// <seealso cref="T:Cyotek.ApplicationServices.Windows.Forms.WindowHostForm" />
  public class AnimatorWindowHost : WindowHostForm
  {
    #region Fields
    private IAnimationDocument _document;
    private bool _isUpdating;
    #endregion

    #region Protected Properties
    /// <summary>
    /// Gets the current application instance.
    /// </summary>
    /// <value>
    /// The current application instance.
    /// </value>
    protected IAnimatorApplication AnimatorApplication => (IAnimatorApplication)Application;

    /// <summary>
    /// Gets the current document.
    /// </summary>
    /// <value>
    /// The document.
    /// </value>
    protected IAnimationDocument Document => _document;

    /// <summary>
    /// Set and read only by derived classes; this base class never checks it.
    /// </summary>
    protected bool IsUpdating
    {
      get { return _isUpdating; }
      set { _isUpdating = value; }
    }

    /// <summary>
    /// Gets the animation contained by the document.
    /// </summary>
    /// <value>
    /// The animation.
    /// </value>
    protected IAnimation Animation => _document?.Animation;

    /// <summary>
    /// The cast throws if the application's settings are not AnimatorApplicationSettings.
    /// </summary>
    protected AnimatorApplicationSettings Settings => (AnimatorApplicationSettings)Application.Settings;
    #endregion

    #region Protected Methods
    protected override void Attach(IWindowComponent window)
    {
      base.Attach(window);

      // read in values in case Attach is invoked when a project is open
      _document = Application.ActiveDocument as IAnimationDocument;
      // Attach does not call OnProjectChanging first, because no previous document has been loaded
      // into this window yet.
      OnProjectChanged();

      // attach to the events
      Application.ActiveDocumentChanged += Application_ActiveDocumentChanged;
    }

    /// <summary>
    /// Called when the contents of the window should be updated in response to a non-specific document change.
    /// </summary>
    protected virtual void OnProjectChanged()
    {
    }

    protected virtual void OnProjectChanging()
    {
    }
    #endregion

    #region Private Methods
    private void Application_ActiveDocumentChanged(object sender, ActiveDocumentChangedEventArgs e)
    {
      // OnProjectChanging runs before the field is replaced, so overrides still see the outgoing
      // document and can detach from it.
      OnProjectChanging();

      // The cast yields null when the new active document is not an IAnimationDocument, so
      // handlers must cope with a null Document and Animation.
      _document = e.Document as IAnimationDocument;

      OnProjectChanged();
    }
    #endregion
  }
}
