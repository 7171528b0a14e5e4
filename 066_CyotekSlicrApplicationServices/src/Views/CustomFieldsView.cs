/*
 * A panel listing the active project's custom fields, with a name box and Add and Remove buttons
 * below it. Every change goes straight to Project.CustomFields and is followed by
 * OnReloadRequested. That method clears the list and refills it from the project, so the list
 * always mirrors the collection. With no project the list is empty and Add does nothing.
 */
using System;
using System.Linq;
using System.Windows.Forms;

namespace Cyotek.Slicr.ApplicationServices.Views
{
  /// <summary>
  /// Lists the custom fields of the active project (each slice holds a value for every field);
  /// fields are added by name and removed.
  /// </summary>
  public class CustomFieldsView : SlicrViewInterfaceBase
  {
    #region Constants

    public const string ViewName = "customfields";

    #endregion

    #region Fields

    private readonly ListBox _listBox;

    private readonly TextBox _nameTextBox;

    #endregion

    #region Constructors

    public CustomFieldsView()
    {
      FlowLayoutPanel panel;
      Button addButton;
      Button removeButton;

      // DisplayMember shows each CustomField by its Name. IntegralHeight is off so the docked list
      // fills its area exactly instead of snapping to whole rows.
      _listBox = new ListBox { Dock = DockStyle.Fill, DisplayMember = nameof(CustomField.Name), IntegralHeight = false };
      _nameTextBox = new TextBox { Width = 180 };
      addButton = new Button { Text = Strings.SelectedItemsButtonText_Add };
      addButton.Click += this.AddButtonClickHandler;
      removeButton = new Button { Text = Strings.SelectedItemsButtonText_Remove };
      removeButton.Click += this.RemoveButtonClickHandler;
      panel = new FlowLayoutPanel { Dock = DockStyle.Bottom, AutoSize = true };
      panel.Controls.AddRange(new Control[] { _nameTextBox, addButton, removeButton });

      // The Fill list is added before the Bottom panel, so the panel is docked first and the list
      // takes the space that remains.
      this.Controls.Add(_listBox);
      this.Controls.Add(panel);
    }

    #endregion

    #region Methods

    protected override void OnReloadRequested()
    {
      _listBox.Items.Clear();

      if (this.Project != null)
      {
        _listBox.Items.AddRange(this.Project.CustomFields.ToArray<object>());
      }
    }

    private void AddButtonClickHandler(object sender, EventArgs e)
    {
      string name;

      // The name is trimmed, so "  Width " is added as "Width". The uniqueness check uses ordinal
      // comparison, so "width" and "Width" count as different names.
      name = _nameTextBox.Text.Trim();

      // the slices keep their values by field name, so each name is used once
      if (this.Project != null && name.Length != 0 && this.Project.CustomFields.All(field => field.Name != name))
      {
        this.Project.CustomFields.Add(name);
        _nameTextBox.Clear();
        this.OnReloadRequested();
      }
    }

    private void RemoveButtonClickHandler(object sender, EventArgs e)
    {
      // The type pattern also rejects an empty selection, since a null SelectedItem does not
      // match.
      if (_listBox.SelectedItem is CustomField field)
      {
        this.Project.CustomFields.Remove(field);
        this.OnReloadRequested();
      }
    }

    #endregion
  }
}
