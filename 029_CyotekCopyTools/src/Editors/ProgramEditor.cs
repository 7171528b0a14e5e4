using System;
using System.ComponentModel;
using System.Windows.Forms;
using Cyotek.Windows.Forms;

namespace Cyotek.CopyTools.Editors
{
  /// <summary>
  /// Allows the user to edit a <see cref="ProgramInfo"/> instance.
  /// </summary>
  /// <seealso cref="PartialEditor" />
  [ToolboxItem(false)]
  public partial class ProgramEditor : PartialEditor
  {
    #region Constants

    /// <summary>
    /// A static key shares one slot in the Events list across instances, which avoids a delegate
    /// field per editor.
    /// </summary>
    private static readonly object _eventHideRunOnlyIfNoErrorsOptionChanged = new object();

    #endregion

    #region Instance Fields

    private bool _hideRunOnlyIfNoErrorsOption;

    private ProgramInfo _program;

    #endregion

    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="ProgramEditor"/> class.
    /// </summary>
    public ProgramEditor()
    {
      this.InitializeComponent();
    }

    #endregion

    #region Events

    /// <summary>
    /// Occurs when the value of the <see cref="HideRunOnlyIfNoErrorsOption"/> property changes.
    /// </summary>
    [Category("Property Changed")]
    public event EventHandler HideRunOnlyIfNoErrorsOptionChanged
    {
      add => this.Events.AddHandler(_eventHideRunOnlyIfNoErrorsOptionChanged, value);
      remove => this.Events.RemoveHandler(_eventHideRunOnlyIfNoErrorsOptionChanged, value);
    }

    #endregion

    #region Public Properties

    /// <summary>
    /// Hides the option to run the program only if no errors occurred.
    /// </summary>
    /// <value><c>true</c> to hide the option; otherwise, <c>false</c>.</value>
    [Category(nameof(ApplicationStrings.Behavior))]
    [DefaultValue(false)]
    public virtual bool HideRunOnlyIfNoErrorsOption
    {
      get => this._hideRunOnlyIfNoErrorsOption;
      set
      {
        // The event is raised only on a real change, so setting the same value twice does not
        // raise it again.
        if (this.HideRunOnlyIfNoErrorsOption != value)
        {
          this._hideRunOnlyIfNoErrorsOption = value;
          this.OnHideRunOnlyIfNoErrorsOptionChanged(EventArgs.Empty);
        }
      }
    }

    /// <summary>
    /// Gets or sets the item being edited.
    /// </summary>
    /// <value>The item being edited.</value>
    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public virtual ProgramInfo Program
    {
      get => this._program;
      set
      {
        this._program = value;
        // Assigning the program reloads every control from it, which fires the change handlers.
        // Whether that leaves the editor dirty is decided by the base LoadSettings call.
        this.LoadSettings(value);
      }
    }

    #endregion

    #region Methods

    /// <summary>Called when the value of the HideRunOnlyIfNoErrorsOption property changes.</summary>
    /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
    protected virtual void OnHideRunOnlyIfNoErrorsOptionChanged(EventArgs e)
    {
      // Visibility is updated before handlers run, so listeners see the layout already matching
      // the new value.
      this.requireNoErrorsCheckBox.Visible = !this.HideRunOnlyIfNoErrorsOption;

      if (this.Events[ProgramEditor._eventHideRunOnlyIfNoErrorsOptionChanged] is EventHandler eventHandler)
      {
        eventHandler(this, e);
      }
    }

    /// <summary>Loads the settings of the selected item.</summary>
    /// <param name="instance">The instance to load settings from.</param>
    public override void LoadSettings(object instance)
    {
      if (instance != null)
      {
        ProgramInfo programInfo = (ProgramInfo)instance;

        this.fileNameTextBox.Text = programInfo.Program;
        this.suspendCheckBox.Checked = programInfo.Wait;
        this.hiddenCheckBox.Checked = programInfo.Hidden;
        this.requireNoErrorsCheckBox.Checked = programInfo.RunOnlyIfNoErrors;
        this.logOutputCheckBox.Checked = programInfo.LogOutput;
      }

      // The base call comes after the controls are filled, so it acts on the loaded values. A null
      // instance leaves the controls as they were but still reaches the base.
      base.LoadSettings(instance);
    }

    /// <summary>Saves the settings back to the selected item.</summary>
    /// <param name="instance">The instance to save settings to.</param>
    public override void SaveSettings(object instance)
    {
      // The cast assumes the instance is a ProgramInfo; any other type throws InvalidCastException
      // and null throws on the first assignment.
      ProgramInfo programInfo = (ProgramInfo)instance;

      programInfo.Program = this.fileNameTextBox.Text;
      programInfo.Wait = this.suspendCheckBox.Checked;
      programInfo.Hidden = this.hiddenCheckBox.Checked;
      // The checkbox value is saved even when the option is hidden, so hiding it keeps whatever
      // value was last loaded.
      programInfo.RunOnlyIfNoErrors = this.requireNoErrorsCheckBox.Checked;
      programInfo.LogOutput = this.logOutputCheckBox.Checked;

      base.SaveSettings(instance);
    }

    private void browseButton_Click(object sender, EventArgs e)
    {
      using (OpenFileDialog openFileDialog = new OpenFileDialog())
      {
        openFileDialog.DefaultExt = "exe";
        openFileDialog.Filter = CommonStrings.ExecutableFilter;

        if (openFileDialog.ShowDialog(this) == DialogResult.OK)
        {
          this.fileNameTextBox.Text = openFileDialog.FileName;
        }
      }
    }

    /// <summary>
    /// Shared by every input control, so any edit, including a load, marks the editor as needing a
    /// save.
    /// </summary>
    private void ValueChangedHandler(object sender, EventArgs e) => this.IsDirty = true;

    private void parameterChooser_MenuClick(object sender, MenuButtonEventArgs e)
    {
      // Only a tag with non-empty text is inserted, so separator or header items with no tag leave
      // the file name unchanged.
      if (e.Item.Tag != null && !string.IsNullOrEmpty(e.Item.Tag.ToString()))
      {
        // Assigning SelectedText replaces any selection, or inserts at the caret when nothing is
        // selected, so a parameter can be placed mid-path.
        this.fileNameTextBox.SelectedText = e.Item.Tag.ToString();
      }
    }

    #endregion

    #region Protected Members

    /// <summary>
    /// Releases the unmanaged resources used by the <see cref="T:System.Windows.Forms.Control"/> and its child controls and optionally releases the managed resources.
    /// </summary>
    /// <param name="disposing"><c>true</c> to release both managed and unmanaged resources; <c>false</c> to release only unmanaged resources.</param>
    protected override void Dispose(bool disposing)
    {
      if (disposing && this.components != null)
      {
        this.components.Dispose();
      }
      base.Dispose(disposing);
    }

    #endregion
  }
}
