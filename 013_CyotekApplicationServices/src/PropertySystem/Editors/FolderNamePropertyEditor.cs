/*
 * Edits a folder-name property through a text box, a browse button, and a button that passes the
 * text to Windows Explorer. Assigning Property stores the property, sets Enabled from its
 * dependency and loads its value. Text changes, whether typed or chosen by browsing, are written
 * back to the property unless it already holds the same string.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Cyotek.ApplicationServices.Windows.Forms.Properties;
using Cyotek.Windows.Forms;

namespace Cyotek.ApplicationServices.PropertySystem.Editors
{
  [ToolboxItem(false)]
  public partial class FolderNamePropertyEditor : UserControl, IPropertyEditor
  {
    #region Fields

    private FolderNameProperty _property;

    private IPropertyEditorHost _host;
    #endregion

    #region Constructors

    public FolderNamePropertyEditor()
    {
      this.InitializeComponent();
    }
    #endregion

    #region Properties

    protected IPropertyEditorHost Host
    {
      get { return _host; }
      set { _host = value; }
    }

    #endregion

    #region Methods

    protected virtual bool IsValid()
    {
      return true;
    }

    protected virtual void OnDependencyChanged()
    {
      // Example: a DependsOn set to a BooleanProperty whose value is false disables the editor, as
      // does any dependency that is not a BooleanProperty.
      this.Enabled = this.Property.DependsOn == null || this.Property.DependsOn is BooleanProperty && ((BooleanProperty)this.Property.DependsOn).Value;
    }

    private void _browseButton_Click(object sender, EventArgs e)
    {
      string directory;

      // The current text is passed in; a null or empty result leaves the text box unchanged.
      directory = Cyotek.Windows.Forms.FileDialogHelpers.GetFolderName(_textBox.Text);

      if (!string.IsNullOrEmpty(directory))
      {
        _textBox.Text = directory;
      }
    }

    private void _findButton_Click(object sender, EventArgs e)
    {
      WindowsExplorer.OpenFolderInExplorer(_textBox.Text);
    }

    private void _textBox_TextChanged(object sender, EventArgs e)
    {
        if (!string.Equals(_property.Value, _textBox.Text))
        {
            _property.Value = _textBox.Text;
        }
    }

    #endregion

    #region IPropertyEditor Interface

    void IPropertyEditor.Attach(IPropertyEditorHost host)
    {
      this.Host = host;
    }

    void IPropertyEditor.DependencyChanged()
    {
      this.OnDependencyChanged();
    }

    public virtual IProperty Property
    {
      get { return _property; }
      set
      {
        if (value.Value != null)
        {
          if (!(value is FolderNameProperty)) throw new ArgumentException(Resources.FolderNamePropertyEditor_ValueTypeInvalid, nameof(value));
          // The field is set before the text, so any TextChanged raised by the assignment below
          // compares against the new property.
          _property = (FolderNameProperty)value;
          this.OnDependencyChanged();
          _textBox.Text = (string)value.Value;
        }
      }
    }

    AutoSizeStrategy IPropertyEditor.AutoSize => AutoSizeStrategy.Height;

    PropertyEditorFlags IPropertyEditor.Flags => PropertyEditorFlags.None;

    bool IPropertyEditor.IsValid => this.IsValid();

    #endregion
  }
}
