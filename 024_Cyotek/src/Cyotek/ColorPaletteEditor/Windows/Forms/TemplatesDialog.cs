/*
 * Dialog that hosts a template list editor. Once the form is shown, the editor is wired to a new
 * TemplateManager and to the palette and settings given to the constructor. OK saves the manager
 * and closes with an OK result. If saving throws, the error is shown and the dialog stays open.
 * Cancel closes with a Cancel result.
 */
using System;
using System.Windows.Forms;
using Cyotek.ApplicationServices.ResourceManager;
using Cyotek.Windows.Forms;

namespace Cyotek.ColorPaletteEditor.Windows.Forms
{
  public class TemplatesDialog : Dialog
  {
    #region  Instance Fields

    private TemplateManager _manager;

    private System.ComponentModel.IContainer _components;

    private TemplateListEditor _templateListEditor;

    private Button _okButton;

    private Button _cancelButton;

    #endregion

    #region  Constructors

    public TemplatesDialog()
    {
      this.InitializeComponent();
    }

    public TemplatesDialog(ColorPalette palette, IPaletteEditorSettings settings)
      : this()
    {
      this.Palette = palette;
      this.Settings = settings;
    }

    #endregion

    protected override void OnLoad(EventArgs e)
    {
      base.OnLoad(e);

      // Captions are translated at load, replacing the literal texts set in InitializeComponent.
      TranslationServices.T(this._okButton, "button_ok");
      TranslationServices.T(this._cancelButton, "button_cancel");
      TranslationServices.T(this, "templates_dialog_title");
    }

    protected override void OnShown(EventArgs e)
    {
      base.OnShown(e);

      // The manager is created here rather than in the constructor, so OKButton_Click depends on
      // the form having been shown before it calls Save.
      this._manager = new TemplateManager();
      this._templateListEditor.Manager = this._manager;
      this._templateListEditor.Settings = this.Settings;
      this._templateListEditor.Project = this.Palette;
    }

    #region  Event Handlers

    private void CancelButton_Click(object sender, EventArgs e)
    {
      this.DialogResult = DialogResult.Cancel;
      this.Close();
    }

    private void OKButton_Click(object sender, EventArgs e)
    {
      try
      {
        this._manager.Save();

        this.DialogResult = DialogResult.OK;
        this.Close();
      }
      catch (Exception ex)
      {
        MessageWindow.Show(ex);
        // Resetting the result to None keeps the dialog open, so the user can retry or cancel
        // after a failed save.
        this.DialogResult = DialogResult.None;
      }
    }

    #endregion

    #region IDisposable Overrides

    protected override void Dispose(bool disposing)
    {
      if (disposing && this._components != null)
      {
        this._components.Dispose();
      }

      base.Dispose(disposing);
    }

    #endregion

    #region Designer generated code

    private void InitializeComponent()
    {
      this._templateListEditor = new TemplateListEditor();
      this._cancelButton = new Button();
      this._okButton = new Button();
      this.SuspendLayout();

      //
      // templateListEditor1
      //
      this._templateListEditor.Anchor = AnchorStyles.Top
                                        | AnchorStyles.Bottom
                                        | AnchorStyles.Left
                                        | AnchorStyles.Right;
      this._templateListEditor.Location = new System.Drawing.Point(12, 12);
      this._templateListEditor.Name = "_templateListEditor";
      this._templateListEditor.Size = new System.Drawing.Size(398, 276);
      this._templateListEditor.TabIndex = 0;

      //
      // cancelButton
      //
      this._cancelButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
      this._cancelButton.DialogResult = DialogResult.Cancel;
      this._cancelButton.Location = new System.Drawing.Point(335, 294);
      this._cancelButton.Name = "_cancelButton";
      this._cancelButton.Size = new System.Drawing.Size(75, 23);
      this._cancelButton.TabIndex = 2;
      this._cancelButton.Text = "&Cancel";
      this._cancelButton.UseVisualStyleBackColor = true;
      this._cancelButton.Click += new System.EventHandler(this.CancelButton_Click);

      //
      // okButton
      //
      this._okButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
      this._okButton.Location = new System.Drawing.Point(254, 294);
      this._okButton.Name = "_okButton";
      this._okButton.Size = new System.Drawing.Size(75, 23);
      this._okButton.TabIndex = 1;
      this._okButton.Text = "&OK";
      this._okButton.UseVisualStyleBackColor = true;
      this._okButton.Click += new System.EventHandler(this.OKButton_Click);

      //
      // TemplatesDialog
      //
      this.AcceptButton = this._okButton;
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = AutoScaleMode.Font;
      this.CancelButton = this._cancelButton;
      this.ClientSize = new System.Drawing.Size(422, 329);
      this.Controls.Add(this._templateListEditor);
      this.Controls.Add(this._cancelButton);
      this.Controls.Add(this._okButton);
      this.HelpButton = true;
      this.HelpTopic = "usage/templates.html";
      this.Name = "TemplatesDialog";
      this.Text = "TemplatesDialog";
      this.ResumeLayout(false);
    }

    #endregion
  }
}
