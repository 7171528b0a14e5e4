using System.Windows.Forms;

namespace Cyotek.Windows.Forms.Wizard
{
  /// <summary>
  /// A step of a <see cref="WizardForm"/>. The wizard calls OnInitialize the first time the page is shown, OnMoveInto
  /// each time it is shown, and OnMoveNext when Next or Finish leaves it and CanMoveNext allows it.
  /// </summary>
  public class WizardPage : UserControl
  {
    #region Fields

    private bool _initialized;

    #endregion

    #region Properties

    /// <summary>
    /// Gets the text shown for this step in the wizard's title and step list.
    /// </summary>
    public virtual string StepText => this.Text;

    /// <summary>
    /// Gets the wizard hosting this page.
    /// </summary>
    public WizardForm Wizard { get; internal set; }

    /// <summary>
    /// Gets whether the wizard may leave this page through Next or Finish.
    /// </summary>
    protected virtual bool CanMoveNext => true;

    #endregion

    #region Methods

    internal bool InvokeCanMoveNext()
    {
      return this.CanMoveNext;
    }

    internal void InvokeMoveInto()
    {
      if (!_initialized)
      {
        _initialized = true;
        this.OnInitialize();
      }

      this.OnMoveInto();
    }

    internal void InvokeMoveNext()
    {
      this.OnMoveNext();
    }

    protected virtual void OnInitialize()
    { }

    protected virtual void OnMoveInto()
    { }

    protected virtual void OnMoveNext()
    { }

    #endregion
  }
}
