/*
 * Edits a file-name property through a text box and a browse button. Assigning Property stores the
 * property, sets Enabled from its dependency and loads its value into the text box. Every later
 * text change is written back to the property. Browsing opens a file dialog set up from the
 * property's title, filter and default extension, and puts the chosen path in the text box, which
 * then flows back through the same text-change handler.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Cyotek.ApplicationServices.Windows.Forms.Properties;
using Cyotek.Windows.Forms;

namespace Cyotek.ApplicationServices.PropertySystem.Editors
{
  [ToolboxItem(false)]
  public partial class FileNamePropertyEditor : UserControl, IPropertyEditor
  {
    #region Fields

    private FileNameProperty _property;

    private IPropertyEditorHost _host;
    #endregion

    #region Constructors

    public FileNamePropertyEditor()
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
      // The editor is enabled when there is no dependency, or when the dependency is a
      // BooleanProperty whose value is true; a dependency of any other type disables it.
      this.Enabled = this.Property.DependsOn == null || this.Property.DependsOn is BooleanProperty && ((BooleanProperty)this.Property.DependsOn).Value;
    }

    private void _browseButton_Click(object sender, EventArgs e)
    {
      using (OpenFileDialog dialog = new OpenFileDialog())
      {
        dialog.Title = _property.DialogTitle;
        dialog.Filter = _property.Filter;
        dialog.DefaultExt = _property.DefaultExtension;
        dialog.SetFileName(_textBox.Text);

        if (dialog.ShowDialog() == DialogResult.OK)
        {
          _textBox.Text = dialog.FileName;
        }
      }
    }

    private void _textBox_TextChanged(object sender, EventArgs e)
    {
        // The check skips the write when the property already holds the text, as when the Property
        // setter has just loaded it.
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
        // A property whose value is null is ignored, leaving any earlier property and text in
        // place.
        if (value.Value != null)
        {
          if(!(value is FileNameProperty)) throw new ArgumentException(Resources.FileNamePropertyEditor_ValueTypeInvalid, nameof(value));
          _property = (FileNameProperty)value;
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
