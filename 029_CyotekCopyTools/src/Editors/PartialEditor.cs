/*
 * Base user control for settings editors, where subclasses override LoadSettings and SaveSettings
 * and set IsDirty when edited. Callers going through IPartialEditor see IsDirty as read-only. Each
 * load or save made that way runs the override and then clears the flag.
 */
using System.ComponentModel;
using System.Windows.Forms;

namespace Cyotek.CopyTools.Editors
{
  /// <summary>
  /// Base for partial editors
  /// </summary>
  [ToolboxItem(false)]
  public partial class PartialEditor : UserControl, IPartialEditor
  {
    #region Fields

    private bool _isDirty;

    #endregion Fields

    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="PartialEditor"/> class.
    /// </summary>
    public PartialEditor()
    {
      this.InitializeComponent();
    }

    #endregion Constructors

    #region Properties

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public bool IsDirty
    {
      get { return _isDirty; }
      protected set { _isDirty = value; }
    }

    bool IPartialEditor.IsDirty
    {
      get { return this.IsDirty; }
    }

    #endregion Properties

    #region Methods

    public virtual void LoadSettings(object instance)
    {
    }

    public virtual void SaveSettings(object instance)
    {
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }

      base.Dispose(disposing);
    }

    /// <summary>
    /// Clearing the flag after the override drops any dirty marks set while values were loaded into
    /// the controls. Calling the public virtual method directly leaves the flag as it was.
    /// </summary>
    void IPartialEditor.LoadSettings(object instance)
    {
      this.LoadSettings(instance);
      this.IsDirty = false;
    }

    void IPartialEditor.SaveSettings(object instance)
    {
      this.SaveSettings(instance);
      this.IsDirty = false;
    }

    #endregion Methods
  }
}
