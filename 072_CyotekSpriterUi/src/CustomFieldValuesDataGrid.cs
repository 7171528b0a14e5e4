/*
 * Shows a grid with one row per custom field, holding a read-only name column and an editable
 * value column. Assigning either CustomFields or Values rebuilds every row through UpdateList. An
 * edited value cell is written into Values, keyed by the name of the field stored in that row's
 * Tag. While the grid has focus, the parent form's CancelButton is detached so it does not take
 * the Escape key, and it is put back when focus leaves.
 */
#region Imports

using System;
using System.ComponentModel;
using System.Windows.Forms;

#endregion

namespace Cyotek.Spriter.Ui
{
  /// <summary>
  /// Provides a grid based view for custom fields.
  /// </summary>
  public sealed class CustomFieldValuesDataGrid : UserControl
  {
    #region Fields

    /// <summary>
    /// Holds the parent form's CancelButton between the grid's Enter and Leave events.
    /// </summary>
    private IButtonControl _formCancelButton;
    private CustomFieldCollection _customFields;
    private CustomFieldValueCollection _values;
    private DataGridViewTextBoxColumn _nameColumn;
    private DataGridViewTextBoxColumn _valueColumn;
    private DataGridView _dataGridView;

    #endregion

    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="CustomFieldValuesDataGrid"/> class.
    /// </summary>
    public CustomFieldValuesDataGrid()
    {
      this.InitializeComponent();
    }

    #endregion

    #region Properties

    /// <summary>
    /// Gets or sets a list of valid custom fields.
    /// </summary>
    /// <value>
    /// A <see cref="CustomFieldCollection"/> representing the custom fields.
    /// </value>
    [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public CustomFieldCollection CustomFields
    {
      get { return _customFields; }
      set
      {
        _customFields = value;
        this.UpdateList();
      }
    }

    /// <summary>
    /// Gets or sets a list of fields and their values.
    /// </summary>
    /// <value>
    /// A <see cref="CustomFieldValueCollection"/> representing the custom field values.
    /// </value>
    [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public CustomFieldValueCollection Values
    {
      get { return _values; }
      set
      {
        _values = value;
        this.UpdateList();
      }
    }

    #endregion

    #region Event Methods

    private void DataGridViewCellValueChangedHandler ( object sender, DataGridViewCellEventArgs e )
    {
      DataGridViewRow row;
      int lastSelectedIndex;

      lastSelectedIndex = -1;

      // lastSelectedIndex is always -1 at this point, so only events with row index -1 are
      // skipped.
      if( e.RowIndex != lastSelectedIndex )
      {
        row = _dataGridView.Rows[e.RowIndex];

        // Only non-null values in the column whose name matches the compared string are copied. A
        // cleared cell leaves the stored value as it was.
        if( row.Cells[e.ColumnIndex].Value != null && _dataGridView.Columns[e.ColumnIndex].Name.ToLowerInvariant() == global::q.ui(31216) )
        {
          CustomField customField;

          customField = (CustomField)row.Tag;
          // The Tag assigned in UpdateList supplies the field, and its name is the key into
          // Values.
          this.Values[customField.Name] = row.Cells[e.ColumnIndex].Value.ToString();
        } // if
      } // if
    }

    private void DataGridViewEnterHandler( object sender, EventArgs e )
    {
      Form parentForm;

      parentForm = this.FindForm();

      if( parentForm != null )
      {
        // The button saved here is what Leave restores, so every Enter must be followed by a Leave
        // before the form gets its button back.
        _formCancelButton = parentForm.CancelButton;
        parentForm.CancelButton = null;
      } // if
    }

    private void DataGridViewLeaveHandler( object sender, EventArgs e )
    {
      Form parentForm;

      parentForm = this.FindForm();

      if( parentForm != null )
      {
        parentForm.CancelButton = _formCancelButton;
      } // if
    }

    #endregion

    #region Methods

    private void InitializeComponent()
    {
      _dataGridView = new DataGridView();
      _nameColumn = new DataGridViewTextBoxColumn();
      _valueColumn = new DataGridViewTextBoxColumn();
      ((System.ComponentModel.ISupportInitialize)(_dataGridView)).BeginInit();
      this.SuspendLayout();
      // 
      // _dataGridView
      // 
      this._dataGridView.AllowUserToAddRows = false;

      _dataGridView.AllowUserToDeleteRows = false;
      _dataGridView.Columns.AddRange(new DataGridViewColumn[]
      {
        _nameColumn,
        _valueColumn
      });
      _dataGridView.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
      _dataGridView.Dock = DockStyle.Fill;
      _dataGridView.Location = new System.Drawing.Point(0, 0);
      _dataGridView.MultiSelect = false;
      _dataGridView.Name = global::q.ui(27229);
      _dataGridView.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
      _dataGridView.Size = new System.Drawing.Size(463, 287);
      _dataGridView.TabIndex = 0;
      _dataGridView.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler( this.DataGridViewCellValueChangedHandler );
      _dataGridView.Enter += new EventHandler( this.DataGridViewEnterHandler );
      _dataGridView.Leave += new EventHandler( this.DataGridViewLeaveHandler );
      _dataGridView.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
      _dataGridView.BackgroundColor = System.Drawing.SystemColors.Control;
      _dataGridView.BorderStyle = BorderStyle.Fixed3D;
      // 
      // _nameColumn
      // 
      _nameColumn.ReadOnly = true;
      _nameColumn.FillWeight = 30F;
      _nameColumn.HeaderText = global::q.ui(28093);
      _nameColumn.Name = global::q.ui(28052);
      // 
      // _valueColumn
      // 
      _valueColumn.FillWeight = 70F;
      _valueColumn.HeaderText = global::q.ui(28059);
      _valueColumn.Name = global::q.ui(28462);
      // 
      // CustomFieldValuesDataGrid
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(_dataGridView);
      this.Name = global::q.ui(30452);
      this.Size = new System.Drawing.Size(463, 287);
      ((System.ComponentModel.ISupportInitialize)(_dataGridView)).EndInit();
      this.ResumeLayout(false);

    }

    private void UpdateList()
    {
      // Clearing first means a rebuild never keeps rows from an earlier collection. When
      // CustomFields is null, the grid stays empty.
      _dataGridView.Rows.Clear();

      if (_customFields != null)
      {
        int count;
        int i;

        count = _customFields.Count;

        if (count > 0)
        {
          // All rows are created in one call so that row i lines up with field i. The call is
          // skipped for zero because Rows.Add with a count below one throws.
          _dataGridView.Rows.Add(count);
        } // if

        for (i = 0; i < count; i++)
        {
          CustomField customField;
          DataGridViewRow row;

          customField = _customFields[i];
          row = _dataGridView.Rows[i];

          row.Tag = customField;
          row.Cells["colName"].Value = customField.Name;

          // With no Values, the names still show and the value cells stay empty. A later
          // assignment to Values rebuilds the rows and fills them in.
          if (this.Values != null)
          {
            row.Cells["colValue"].Value = this.Values[customField.Name];
          } // if
        } // for
      } // if
    }

    #endregion
  }
}
