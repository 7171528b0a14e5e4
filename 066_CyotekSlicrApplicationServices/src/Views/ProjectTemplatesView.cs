using System;
using System.Windows.Forms;

namespace Cyotek.Slicr.ApplicationServices.Views
{
  /// <summary>
  /// Lists the templates of the active project and edits the selected one: its name, type and
  /// output file name in a property grid, its content in a text box.
  /// </summary>
  public class ProjectTemplatesView : SlicrViewInterfaceBase
  {
    #region Constants

    public const string ViewName = "templates";

    #endregion

    #region Fields

    private readonly TextBox _contentTextBox;

    private readonly PropertyGrid _propertyGrid;

    private readonly TemplateListEditor _templateListEditor;

    #endregion

    #region Constructors

    public ProjectTemplatesView()
    {
      _contentTextBox = new TextBox { Dock = DockStyle.Fill, Multiline = true, AcceptsReturn = true, AcceptsTab = true, ScrollBars = ScrollBars.Both, WordWrap = false, Enabled = false };
      _contentTextBox.TextChanged += this.ContentTextBoxTextChangedHandler;
      _propertyGrid = new PropertyGrid { Dock = DockStyle.Top, Height = 140, HelpVisible = false, ToolbarVisible = false };
      _propertyGrid.PropertyValueChanged += this.PropertyGridPropertyValueChangedHandler;
      _templateListEditor = new TemplateListEditor { Dock = DockStyle.Top };
      _templateListEditor.SelectionChanged += this.TemplateListEditorSelectionChangedHandler;

      this.Controls.Add(_contentTextBox);
      this.Controls.Add(_propertyGrid);
      this.Controls.Add(_templateListEditor);
    }

    #endregion

    #region Methods

    protected override void OnReloadRequested()
    {
      // the list editor subscribes to each project it is given, so a project is handed over once
      if (_templateListEditor.Project != this.Project)
      {
        _templateListEditor.Project = this.Project;
      }

      _templateListEditor.ReloadTemplates();
    }

    private void ContentTextBoxTextChangedHandler(object sender, EventArgs e)
    {
      Template template;

      template = _templateListEditor.SelectedTemplate;

      // showing a template puts its content into the box; only a change of it is written back
      if (template != null && (template.Content ?? string.Empty) != _contentTextBox.Text)
      {
        template.Content = _contentTextBox.Text;
        _propertyGrid.Refresh();
      }
    }

    private void PropertyGridPropertyValueChangedHandler(object sender, PropertyValueChangedEventArgs e)
    {
      // the grid lists the content too; an edit made there is shown in the text box
      _contentTextBox.Text = _templateListEditor.SelectedTemplate?.Content;
    }

    private void TemplateListEditorSelectionChangedHandler(object sender, TemplateEventArgs e)
    {
      _propertyGrid.SelectedObject = e.Template;
      _contentTextBox.Enabled = e.Template != null;
      _contentTextBox.Text = e.Template?.Content;
    }

    #endregion
  }
}
