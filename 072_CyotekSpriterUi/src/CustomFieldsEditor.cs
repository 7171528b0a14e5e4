/*
 * A user control that lists the fields of a CustomFieldCollection in two columns, name and type,
 * and lets the user add, edit and remove them through a properties dialog and a confirmation box.
 * Assigning the collection reloads the list and subscribes to its change notifications, so adds
 * and removes on the collection, including those made by this control's buttons, reach the list
 * through CustomFields_CollectionChanged. Each list item is keyed by its field's Id string, which
 * is how removal and editing find the matching field again. The edit path refreshes its row
 * itself, since it does not go through a collection notification.
 */
using System;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Windows.Forms;
using Cyotek.Windows.Forms;

namespace Cyotek.Spriter.Ui
{
  public sealed class CustomFieldsEditor : UserControl
  {
    #region Fields

    private CustomFieldCollection _customFields;

    private Button _btnAdd;

    private Button _btnRemove;

    private Button _btnEdit;

    private Cyotek.Windows.Forms.ListView _listView;

    private ColumnHeader _columnName;

    private TableLayoutPanel _tableLayoutPanel;

    private ColumnHeader _columnType;

    #endregion

    #region Constructors

    public CustomFieldsEditor()
    {
      this.InitializeComponent();
    }

    #endregion

    #region Properties

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public CustomFieldCollection CustomFields
    {
      get
      {
        return _customFields;
      }
      set
      {
        // Assigning the same instance again does nothing, so the handler is never attached twice.
        if (_customFields != value)
        {
          if (_customFields != null)
          {
            // Detach from the old collection so its later changes no longer touch this list.
            _customFields.CollectionChanged -= this.CustomFields_CollectionChanged;
          }

          _customFields = value;
          this.LoadCustomFields();

          if (value != null)
          {
            value.CollectionChanged += this.CustomFields_CollectionChanged;
          }
        }
      }
    }

    #endregion

    #region Event Handlers

    private void AddButton_Click(object sender, EventArgs e)
    {
      CustomField field;

      // New fields start as Text and join the collection only if the dialog returns OK, so a
      // cancel discards them.
      field = new CustomField {Type = CustomFieldType.Text};

      using (CustomFieldPropertiesDialog dialog = new CustomFieldPropertiesDialog(_customFields, field))
      {
        dialog.Text = Strings.AddCustomFieldCaption;

        if (dialog.ShowDialog(this) == DialogResult.OK)
        {
          // Adding raises CollectionChanged, and that handler creates the row.
          _customFields.Add(field);
        }
      }
    }

    private void CustomFields_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
    {
      switch (e.Action)
      {
        case NotifyCollectionChangedAction.Add:
          foreach (CustomField field in e.NewItems)
          {
            this.AddOrUpdateListViewItem(field);
          }

          break;
        case NotifyCollectionChangedAction.Remove:
          foreach (CustomField field in e.OldItems)
          {
            this.RemoveListViewItem(field);
          }

          break;
        // Reset only empties the list, and other actions such as Replace or Move are ignored.
        case NotifyCollectionChangedAction.Reset:
          _listView.Items.Clear();
          break;
      }
    }

    private void RemoveButton_Click(object sender, EventArgs e)
    {
      if (MessageBox.Show(Strings.RemoveCustomFieldMessage, Strings.RemoveCustomFieldCaption, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
      {
        // The button is enabled only while an item is selected. The item's Name is parsed back to
        // a Sid to find the field, and First throws if none matches. The row then goes away
        // through the Remove notification.
        _customFields.Remove(System.Linq.Enumerable.First(_customFields, f => f.Id == Sid.Parse(_listView.SelectedItem.Name)));
      }
    }

    private void EditButton_Click(object sender, EventArgs e)
    {
      CustomField field;

      field = System.Linq.Enumerable.First(_customFields, f => f.Id == Sid.Parse(_listView.SelectedItem.Name));

      using (CustomFieldPropertiesDialog dialog = new CustomFieldPropertiesDialog(_customFields, field))
      {
        dialog.Text = Strings.EditCustomFieldCaption;

        if (dialog.ShowDialog(this) == DialogResult.OK)
        {
          this.AddOrUpdateListViewItem(field);
        }
      }
    }

    /// <summary>
    /// Activating an item, for example by double-clicking it, reuses the edit handler.
    /// </summary>
    private void ListView_ItemActivate(object sender, EventArgs e)
    {
      _btnEdit.PerformClick();
    }

    private void ListView_SelectedIndexChanged(object sender, EventArgs e)
    {
      bool itemSelected;

      itemSelected = _listView.SelectedItem != null;

      _btnRemove.Enabled = itemSelected;
      _btnEdit.Enabled = itemSelected;
    }

    #endregion

    #region Methods

    #region Designer Code

    private void InitializeComponent()
    {
      _btnRemove = new Button();
      _btnEdit = new Button();
      _btnAdd = new Button();
      _listView = new Cyotek.Windows.Forms.ListView();
      _columnName = new ColumnHeader();
      _columnType = new ColumnHeader();
      _tableLayoutPanel = new TableLayoutPanel();
      _tableLayoutPanel.SuspendLayout();
      this.SuspendLayout();
      // 
      // _btnRemove
      // 
      _btnRemove.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
      _btnRemove.Enabled = false;
      _btnRemove.Location = new System.Drawing.Point(226, 176);
      _btnRemove.Name = "_btnRemove";
      _btnRemove.Size = new System.Drawing.Size(75, 23);
      _btnRemove.TabIndex = 3;
      _btnRemove.Text = Strings.RemoveCaption;
      _btnRemove.UseVisualStyleBackColor = true;
      _btnRemove.Click += this.RemoveButton_Click;
      // 
      // _btnEdit
      // 
      _btnEdit.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
      _btnEdit.Enabled = false;
      _btnEdit.Location = new System.Drawing.Point(145, 176);
      _btnEdit.Name = "_btnEdit";
      _btnEdit.Size = new System.Drawing.Size(75, 23);
      _btnEdit.TabIndex = 2;
      _btnEdit.Text = Strings.EditCaption;
      _btnEdit.UseVisualStyleBackColor = true;
      _btnEdit.Click += this.EditButton_Click;
      // 
      // _btnAdd
      // 
      _btnAdd.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
      _btnAdd.Location = new System.Drawing.Point(64, 176);
      _btnAdd.Name = "_btnAdd";
      _btnAdd.Size = new System.Drawing.Size(75, 23);
      _btnAdd.TabIndex = 1;
      _btnAdd.Text = Strings.AddCaption;
      _btnAdd.UseVisualStyleBackColor = true;
      _btnAdd.Click += this.AddButton_Click;
      // 
      // _listView
      // 
      _listView.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
      _listView.Columns.AddRange(new ColumnHeader[] { _columnName, _columnType });
      _tableLayoutPanel.SetColumnSpan(_listView, 4);
      _listView.FullRowSelect = true;
      _listView.HideSelection = false;
      _listView.Location = new System.Drawing.Point(3, 3);
      _listView.Name = "_listView";
      _listView.Size = new System.Drawing.Size(298, 167);
      _listView.TabIndex = 0;
      _listView.UseCompatibleStateImageBehavior = false;
      _listView.View = View.Details;
      _listView.ItemActivate += this.ListView_ItemActivate;
      _listView.SelectedIndexChanged += this.ListView_SelectedIndexChanged;
      // 
      // _columnName
      // 
      _columnName.Text = Strings.NameCaption;
      _columnName.Width = 150;
      // 
      // _columnType
      // 
      _columnType.Text = Strings.TypeCaption;
      _columnType.Width = 100;
      // 
      // _tableLayoutPanel
      // 
      _tableLayoutPanel.ColumnCount = 4;
      _tableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
      _tableLayoutPanel.ColumnStyles.Add(new ColumnStyle());
      _tableLayoutPanel.ColumnStyles.Add(new ColumnStyle());
      _tableLayoutPanel.ColumnStyles.Add(new ColumnStyle());
      _tableLayoutPanel.Controls.Add(_btnRemove, 3, 1);
      _tableLayoutPanel.Controls.Add(_listView, 0, 0);
      _tableLayoutPanel.Controls.Add(_btnAdd, 1, 1);
      _tableLayoutPanel.Controls.Add(_btnEdit, 2, 1);
      _tableLayoutPanel.Dock = DockStyle.Fill;
      _tableLayoutPanel.Location = new System.Drawing.Point(0, 0);
      _tableLayoutPanel.Name = "_tableLayoutPanel";
      _tableLayoutPanel.RowCount = 2;
      _tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
      _tableLayoutPanel.RowStyles.Add(new RowStyle());
      _tableLayoutPanel.Size = new System.Drawing.Size(304, 202);
      _tableLayoutPanel.TabIndex = 0;
      // 
      // CustomFieldsEditor
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = AutoScaleMode.Font;
      this.Controls.Add(_tableLayoutPanel);
      this.Name = "CustomFieldsEditor";
      this.Size = new System.Drawing.Size(304, 202);
      _tableLayoutPanel.ResumeLayout(false);
      this.ResumeLayout(false);
    }

    #endregion

    private void LoadCustomFields()
    {
      // BeginUpdate and EndUpdate hold off repainting while every row is rebuilt.
      _listView.BeginUpdate();

      _listView.Items.Clear();

      if (_customFields != null)
      {
        foreach (CustomField field in _customFields)
        {
          this.AddOrUpdateListViewItem(field);
        }
      }

      _listView.EndUpdate();
    }

    private void RemoveListViewItem(CustomField field)
    {
      foreach (ListViewItem item in _listView.Items)
      {
        // A linear scan that compares each item key with the field's Id string and stops at the
        // first match.
        if (item.Name == field.Id.ToString())
        {
          _listView.Items.Remove(item);
          break;
        }
      }
    }

    private void AddOrUpdateListViewItem(CustomField field)
    {
      ListViewItem item;
      string itemName;

      itemName = field.Id.ToString();

      // An existing row is reused, so an edit updates it in place instead of adding a duplicate.
      if (_listView.Items.ContainsKey(itemName))
      {
        item = _listView.Items[itemName];
      }
      else
      {
        item = _listView.Items.Add(itemName, string.Empty, 0);

        // The new item already holds one subitem, its text. Adding one per column gives three for
        // two columns, so SubItems[1] exists for the type.
        for (int i = 0; i < _listView.Columns.Count; i++)
        {
          item.SubItems.Add(string.Empty);
        }
      }

      item.Name = itemName;
      item.Text = field.Name;
      item.SubItems[1].Text = field.Type.GetEnumDescription();
    }

    #endregion
  }
}
