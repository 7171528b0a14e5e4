/*
 * Shows a dialog for listing, adding, editing, removing and running the macros in a
 * MacroCollection. The list is filled from the collection when the form is shown. Add, remove and
 * edit work on the collection first and then mirror the change in the list. Every change is saved
 * to disk straight away. Running a macro closes the dialog and passes the selected macro to a new
 * script environment.
 */
#region Using Directives

using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Media;
using System.Windows.Forms;
using Cyotek.ApplicationServices.Scripting.Commands;
using Cyotek.Windows.Forms;
using Cyotek.Windows.Forms.TextEditor;

#endregion

namespace Cyotek.ApplicationServices.Scripting
{
  public class MacrosDialog : Dialog
  {
    #region Instance Fields

    /// <summary>
    /// Only the public constructor sets this, so it stays null when only the internal constructor
    /// runs.
    /// </summary>
    private readonly MacroCollection _macros;

    private IContainer _components;

    private Label _label1;

    private Cyotek.Windows.Forms.ComboBox _macrosList;

    private Button _okayButton;

    private Button _editButton;

    private Button _addButton;

    private Button _removeButton;

    private Button _closeButton;

    #endregion

    #region Constructors

    public MacrosDialog(MacroCollection macros) : this()
    {
      _macros = macros;
    }

    internal MacrosDialog()
    {
      this.InitializeComponent();
    }

    #endregion

    #region Methods

    /// <summary>
    /// Filling the list here rather than in the constructor rebuilds it from the collection each
    /// time the form is shown.
    /// </summary>
    protected override void OnShown(EventArgs e)
    {
      base.OnShown(e);

      this.LoadMacros();
    }

    private void CloseButton_Click(object sender, EventArgs e)
    {
      this.Close();
    }

    private void AddButton_Click(object sender, EventArgs e)
    {
      this.DoAdd();
    }

    private void DoAdd()
    {
      string name;

      // The combo uses the Simple style, so the user can type a new name in its text box, and that
      // typed text is the candidate name.
      name = _macrosList.Text;

      if (!string.IsNullOrEmpty(name))
      {
        try
        {
          if (_macros.ContainsKey(name))
          {
            Cyotek.Windows.Forms.MessageWindow.Show(StringResources.GetString(15367), this.Text, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
          }
          else
          {
            if (!_macros.ValidateName(name))
            {
              Cyotek.Windows.Forms.MessageWindow.Show(StringResources.GetString(15432), this.Text, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
            else
            {
              // The order matters: the macro is added to the collection and saved, then added to
              // the list and selected, because DoEdit finds the macro through SelectedIndex.
              _macros.Add(name);

              this.SaveMacros();

              _macrosList.Items.Add(name);
              _macrosList.SelectedIndex = _macrosList.FindStringExact(name);

              this.DoEdit();
            }
          }
        }
        catch (Exception ex)
        {
          Cyotek.Windows.Forms.MessageWindow.Show(ex);
        }
      }
      else
      {
        SystemSounds.Asterisk.Play();
      }
    }

    private void RemoveButton_Click(object sender, EventArgs e)
    {
      this.DoRemove();
    }

    private void DoRemove()
    {
      if (_macrosList.SelectedIndex != -1)
      {
        try
        {
          string name;
          int index;

          index = _macrosList.SelectedIndex;
          name = _macrosList.Items[index].ToString();

          // The list item is removed only when the collection reports success, which keeps the
          // list and the collection in step; otherwise a message is shown.
          if (_macros.ContainsKey(name) && _macros.Remove(name))
          {
            _macrosList.Items.RemoveAt(index);

            this.SaveMacros();
          }
          else
          {
            Cyotek.Windows.Forms.MessageWindow.Show(StringResources.GetString(15753), this.Text, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
          }
        }
        catch (Exception ex)
        {
          Cyotek.Windows.Forms.MessageWindow.Show(ex);
        }
      }
      else
      {
        SystemSounds.Asterisk.Play();
      }
    }

    private void EditButton_Click(object sender, EventArgs e)
    {
      this.DoEdit();
    }

    private void DoEdit()
    {
      if (_macrosList.SelectedIndex != -1)
      {
        try
        {
          int index;
          string name;

          index = _macrosList.SelectedIndex;
          name = _macrosList.Items[index].ToString();

          if (_macros.ContainsKey(name))
          {
            // The editor runs modally on the collection and the chosen macro, and it is disposed
            // when it closes.
            using (MacroEditorWindow editor = new MacroEditorWindow(ServiceManager.Current.Application, _macros, _macros[name]))
            {
              editor.ShowDialog();
            }
          }
          else
          {
            Cyotek.Windows.Forms.MessageWindow.Show(StringResources.GetString(15814), this.Text, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
          }
        }
        catch (Exception ex)
        {
          Cyotek.Windows.Forms.MessageWindow.Show(ex);
        }
      }
      else
      {
        SystemSounds.Asterisk.Play();
      }
    }

    private void LoadMacros()
    {
      this._macrosList.BeginUpdate();
      this._macrosList.Items.Clear();

      foreach (Macro macro in _macros)
      {
        this._macrosList.Items.Add(macro.Name);
      }

      this._macrosList.EndUpdate();
    }

    /// <summary>
    /// A double-click with a selection goes through the Okay button, so it runs exactly the same
    /// path as clicking that button.
    /// </summary>
    private void ListBox1_DoubleClick(object sender, EventArgs e)
    {
      if (_macrosList.SelectedIndex != -1)
      {
        _okayButton.PerformClick();
      }
    }

    private void ListBox1_SelectedIndexChanged(object sender, EventArgs e)
    {
      bool enabled;

      enabled = _macrosList.SelectedIndex != -1;

      // enable the buttons when an item is selected
      this._okayButton.Enabled = enabled;
      this._removeButton.Enabled = enabled;
      this._editButton.Enabled = enabled;
    }

    private void OkayButton_Click(object sender, EventArgs e)
    {
      this.DoExecute();
    }

    private void DoExecute()
    {
      if (_macrosList.SelectedIndex != -1)
      {
        try
        {
          // The dialog closes before the macro runs, and the selected name is still read from the
          // list after the close.
          this.Close();

          ScriptEnvironment env;

          env = ScriptingEnvironment.CreateEnvironment(WindowsFormsScriptingHost.Default);

          env.RunMacro(_macros[_macrosList.Items[_macrosList.SelectedIndex].ToString()]);
        }
        catch (Exception ex)
        {
          Cyotek.Windows.Forms.MessageWindow.Show(ex);
        }
      }
      else
      {
        SystemSounds.Asterisk.Play();
      }
    }

    private void SaveMacros()
    {
      try
      {
        // CreateDirectory does nothing if the folder already exists. Failures are shown, not
        // rethrown, so callers go on to update the list even when the save failed.
        Directory.CreateDirectory(_macros.DirectoryName);
        _macros.Save();
      }
      catch (Exception ex)
      {
        Cyotek.Windows.Forms.MessageWindow.Show(ex, StringResources.GetString(15824), MessageBoxIcon.Error);
      }
    }

    #region IDisposable

    protected override void Dispose(bool disposing)
    {
      if (disposing && (_components != null))
      {
        _components.Dispose();
      }

      base.Dispose(disposing);
    }

    #endregion

    /// <summary>
    /// Okay, Edit and Remove start disabled until an item is selected. Okay is the AcceptButton and
    /// Close is the CancelButton, so Enter runs the selected macro and Escape closes the dialog.
    /// </summary>
    private void InitializeComponent()
    {
      this._label1 = new Label();
      this._macrosList = new Cyotek.Windows.Forms.ComboBox();
      this._okayButton = new Button();
      this._editButton = new Button();
      this._addButton = new Button();
      this._removeButton = new Button();
      this._closeButton = new Button();
      this.SuspendLayout();
      // 
      // _label1
      // 
      this._label1.AutoSize = true;
      this._label1.Location = new Point(9, 9);
      this._label1.Name = StringResources.GetString(16126);
      this._label1.Size = new Size(71, 13);
      this._label1.TabIndex = 0;
      this._label1.Text = StringResources.GetString(15676);
      // 
      // _macrosList
      // 
      this._macrosList.AllowDoubleClick = true;
      this._macrosList.FormattingEnabled = true;
      this._macrosList.Anchor = ((AnchorStyles.Top | AnchorStyles.Bottom) 
| AnchorStyles.Left) 
| AnchorStyles.Right;
      this._macrosList.IntegralHeight = false;
      this._macrosList.Location = new Point(12, 25);
      this._macrosList.DropDownStyle = ComboBoxStyle.Simple;
      this._macrosList.Name = StringResources.GetString(15975);
      this._macrosList.Size = new Size(329, 224);
      this._macrosList.TabIndex = 1;
      this._macrosList.DoubleClick += this.ListBox1_DoubleClick;
      this._macrosList.SelectedIndexChanged += this.ListBox1_SelectedIndexChanged;
      // 
      // _okayButton
      // 
      this._okayButton.Anchor = AnchorStyles.Top | AnchorStyles.Right;
      this._okayButton.Enabled = false;
      this._okayButton.Location = new Point(347, 23);
      this._okayButton.Margin = new Padding(3, 3, 3, 12);
      this._okayButton.Name = StringResources.GetString(15905);
      this._okayButton.Size = new Size(75, 23);
      this._okayButton.TabIndex = 2;
      this._okayButton.Text = StringResources.GetString(15950);
      this._okayButton.UseVisualStyleBackColor = true;
      this._okayButton.Click += this.OkayButton_Click;
      // 
      // _editButton
      // 
      this._editButton.Anchor = AnchorStyles.Top | AnchorStyles.Right;
      this._editButton.Enabled = false;
      this._editButton.Location = new Point(347, 61);
      this._editButton.Margin = new Padding(3, 3, 3, 12);
      this._editButton.Name = StringResources.GetString(16105);
      this._editButton.Size = new Size(75, 23);
      this._editButton.TabIndex = 3;
      this._editButton.Text = StringResources.GetString(16034);
      this._editButton.UseVisualStyleBackColor = true;
      this._editButton.Click += this.EditButton_Click;
      // 
      // _addButton
      // 
      this._addButton.Anchor = AnchorStyles.Top | AnchorStyles.Right;
      this._addButton.Location = new Point(347, 99);
      this._addButton.Name = StringResources.GetString(15695);
      this._addButton.Size = new Size(75, 23);
      this._addButton.TabIndex = 4;
      this._addButton.Text = StringResources.GetString(15888);
      this._addButton.UseVisualStyleBackColor = true;
      this._addButton.Click += this.AddButton_Click;
      // 
      // _removeButton
      // 
      this._removeButton.Anchor = AnchorStyles.Top | AnchorStyles.Right;
      this._removeButton.Enabled = false;
      this._removeButton.Location = new Point(347, 128);
      this._removeButton.Name = StringResources.GetString(15654);
      this._removeButton.Size = new Size(75, 23);
      this._removeButton.TabIndex = 5;
      this._removeButton.Text = StringResources.GetString(15742);
      this._removeButton.UseVisualStyleBackColor = true;
      this._removeButton.Click += this.RemoveButton_Click;
      // 
      // _closeButton
      // 
      this._closeButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
      this._closeButton.DialogResult = DialogResult.Cancel;
      this._closeButton.Location = new Point(347, 226);
      this._closeButton.Name = StringResources.GetString(15698);
      this._closeButton.Size = new Size(75, 23);
      this._closeButton.TabIndex = 6;
      this._closeButton.Text = StringResources.GetString(15721);
      this._closeButton.UseVisualStyleBackColor = true;
      this._closeButton.Click += this.CloseButton_Click;
      // 
      // MacrosDialog
      // 
      this.AcceptButton = this._okayButton;
      this.AutoScaleDimensions = new SizeF(6F, 13F);
      this.ClientSize = new Size(434, 261);
      this.CancelButton = this._closeButton;
      this.Controls.Add(this._closeButton);
      this.Controls.Add(this._removeButton);
      this.Controls.Add(this._addButton);
      this.Controls.Add(this._editButton);
      this.Controls.Add(this._okayButton);
      this.Controls.Add(this._macrosList);
      this.Controls.Add(this._label1);
      this.Name = StringResources.GetString(16072);
      this.Text = StringResources.GetString(16096);
      this.ResumeLayout(false);
      this.PerformLayout();
    }

    #endregion
  }
}
