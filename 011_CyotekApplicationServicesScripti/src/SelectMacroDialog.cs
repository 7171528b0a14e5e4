/*
 * Shows a modal list of macro names from a supplied collection and reports which macro the user
 * picked. The list is filled when the form is shown. OK or a double-click maps the selected row
 * back to the collection by index, while Cancel or Escape closes with no selection. The static
 * helper wraps the whole round trip.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Cyotek.Windows.Forms;

namespace Cyotek.ApplicationServices.Scripting
{
  public class SelectMacroDialog : Dialog
  {
    #region Fields

    private readonly MacroCollection _macros;

    private Button _okButton;

    private Label _selectLabel;

    private Cyotek.Windows.Forms.ListBox _list;

    private Macro _selectedMacro;

    private Button _cancelButton;

    private IContainer components;

    #endregion Fields

    #region Constructors

    public SelectMacroDialog(MacroCollection macros)
      : this()
    {
      this._macros = macros;
    }

    internal SelectMacroDialog()
    {
      this.InitializeComponent();
    }

    #endregion Constructors

    #region Properties

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public Macro SelectedMacro
    {
      get { return this._selectedMacro; }
      set { this._selectedMacro = value; }
    }

    #endregion Properties

    #region Methods

    public static Macro SelectMacro(MacroCollection macros, string text)
    {
      using (SelectMacroDialog dialog = new SelectMacroDialog(macros) { Text = text })
      {
        // Returns null when the dialog closes any way other than OK, such as Cancel, Escape or the
        // close box.
        return dialog.ShowDialog() == DialogResult.OK ? dialog.SelectedMacro : null;
      }
    }

    protected override void OnShown(EventArgs e)
    {
      base.OnShown(e);

      // Filling here rather than in the constructor means the collection passed to the public
      // constructor is already set.
      this.PopulateList();
    }

    private void CloseButtonClickHandler(object sender, EventArgs e)
    {
      this.Close();
    }

    private void PopulateList()
    {
      this._list.BeginUpdate();
      this._list.Items.Clear();
      foreach (Macro macro in this._macros)
      {
        this._list.Items.Add(macro.Name);
      }
      this._list.EndUpdate();
    }

    private void ListDoubleClickHandler(object sender, MouseEventArgs e)
    {
      this._okButton.PerformClick();
    }

    private void OKButtonClickHandler(object sender, EventArgs e)
    {
      int oldIndex;

      oldIndex = this._list.SelectedIndex;

      if (oldIndex != -1)
      {
        // The row index is used directly on the collection, which holds because PopulateList adds
        // names in the collection's enumeration order.
        this._selectedMacro = this._macros[this._list.SelectedIndex];
        this.DialogResult = DialogResult.OK;
        this.Close();
      }
      else
      {
        System.Media.SystemSounds.Beep.Play();

        // With nothing selected, the dialog stays open; a double-click on empty space ends here
        // too.
        this.DialogResult = DialogResult.None;
      }
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing && this.components != null)
        this.components.Dispose();

      base.Dispose(disposing);
    }

    #endregion

    #region Component Designer generated code

    private void InitializeComponent()
    {
      this._selectLabel = new Label();
      this._list = new Cyotek.Windows.Forms.ListBox();
      this._okButton = new Button();
      this._cancelButton = new Button();
      this.SuspendLayout();
      // 
      // _selectLabel
      // 
      this._selectLabel.AutoSize = true;
      this._selectLabel.Location = new System.Drawing.Point(9, 9);
      this._selectLabel.Name = "_selectLabel";
      this._selectLabel.Size = new System.Drawing.Size(45, 13);
      this._selectLabel.TabIndex = 0;
      this._selectLabel.Text = "Select:";
      // 
      // _list
      // 
      this._list.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom)
                  | AnchorStyles.Left)
                  | AnchorStyles.Right)));
      this._list.FormattingEnabled = true;
      this._list.ItemHeight = 17;
      this._list.Location = new System.Drawing.Point(12, 25);
      this._list.Name = "_list";
      this._list.Size = new System.Drawing.Size(329, 224);
      this._list.TabIndex = 1;
      this._list.MouseDoubleClick += new MouseEventHandler(this.ListDoubleClickHandler);
      // 
      // _okButton
      // 
      this._okButton.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
      this._okButton.Location = new System.Drawing.Point(347, 23);
      this._okButton.Name = "_okButton";
      this._okButton.Size = new System.Drawing.Size(75, 23);
      this._okButton.TabIndex = 2;
      this._okButton.Text = "OK";
      this._okButton.UseVisualStyleBackColor = true;
      this._okButton.Click += new EventHandler(this.OKButtonClickHandler);
      // 
      // _cancelButton
      // 
      this._cancelButton.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
      this._cancelButton.DialogResult = DialogResult.Cancel;
      this._cancelButton.Location = new System.Drawing.Point(347, 52);
      this._cancelButton.Name = "_cancelButton";
      this._cancelButton.Size = new System.Drawing.Size(75, 23);
      this._cancelButton.TabIndex = 3;
      this._cancelButton.Text = "Cancel";
      this._cancelButton.UseVisualStyleBackColor = true;
      this._cancelButton.Click += new EventHandler(this.CloseButtonClickHandler);
      // 
      // SelectMacroDialog
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.CancelButton = this._cancelButton;
      this.ClientSize = new System.Drawing.Size(434, 261);
      this.Controls.Add(this._cancelButton);
      this.Controls.Add(this._okButton);
      this.Controls.Add(this._list);
      this.Controls.Add(this._selectLabel);
      this.Name = "SelectMacroDialog";
      this.AcceptButton = _okButton;
      this.Text = "Select Macro";
      this.ResumeLayout(false);
      this.PerformLayout();
    }

    #endregion
  }
}
