using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Cyotek.ApplicationServices;
using Cyotek.ExceptionHandler;
using Cyotek.Slicr.Resources;
using Cyotek.Windows.Forms;

namespace Cyotek.Slicr.ApplicationServices
{
  partial class TemplateListEditor
  {
    private IContainer components;

    private System.Windows.Forms.Button buttonAdd;
    private System.Windows.Forms.Button buttonRemove;
    private System.Windows.Forms.Button buttonEdit;
    private Cyotek.Windows.Forms.ListBox listBoxTemplates;
    private System.Windows.Forms.Label labelStatus;
    private System.Windows.Forms.ImageList imageListIcons;

    protected override void Dispose(bool disposing)
    {
      if (disposing && (this.components != null))
      {
        this.components.Dispose();
      }
      base.Dispose(disposing);
    }

    #region Component Designer generated code

    private void InitializeComponent()
    {
      this.components = new Container();
      this.buttonAdd = new System.Windows.Forms.Button();
      this.buttonRemove = new System.Windows.Forms.Button();
      this.buttonEdit = new System.Windows.Forms.Button();
      this.listBoxTemplates = new Cyotek.Windows.Forms.ListBox();
      this.imageListIcons = new System.Windows.Forms.ImageList(this.components);
      this.labelStatus = new System.Windows.Forms.Label();
      this.SuspendLayout();

      this.buttonEdit.Enabled = false;
      this.buttonEdit.Location = new System.Drawing.Point(299, 100);
      this.buttonEdit.Name = "buttonEdit";
      this.buttonEdit.Size = new System.Drawing.Size(75, 23);
      this.buttonEdit.TabIndex = 7;
      this.buttonEdit.Text = Strings.SelectedItemsButtonText_Update;
      this.buttonEdit.UseVisualStyleBackColor = true;
      this.buttonEdit.Click += this.ExecuteTemplateCommandHandler;

      this.buttonRemove.Enabled = false;
      this.buttonRemove.Location = new System.Drawing.Point(218, 100);
      this.buttonRemove.Name = "buttonRemove";
      this.buttonRemove.Size = new System.Drawing.Size(75, 23);
      this.buttonRemove.TabIndex = 6;
      this.buttonRemove.Text = Strings.SelectedItemsButtonText_Remove;
      this.buttonRemove.UseVisualStyleBackColor = true;
      this.buttonRemove.Click += this.RemoveTemplateCommandHandler;

      this.buttonAdd.Location = new System.Drawing.Point(137, 100);
      this.buttonAdd.Name = "buttonAdd";
      this.buttonAdd.Size = new System.Drawing.Size(75, 23);
      this.buttonAdd.TabIndex = 5;
      this.buttonAdd.Text = Strings.SelectedItemsButtonText_Add;
      this.buttonAdd.UseVisualStyleBackColor = true;
      this.buttonAdd.Click += this.AddTemplateCommandHandler;

      this.listBoxTemplates.DrawMode = DrawMode.OwnerDrawVariable;
      this.listBoxTemplates.FormattingEnabled = true;
      this.listBoxTemplates.HideSelection = false;
      this.listBoxTemplates.ImageList = this.imageListIcons;
      this.listBoxTemplates.ItemHeight = 20;
      this.listBoxTemplates.Location = new System.Drawing.Point(3, 16);
      this.listBoxTemplates.Name = "listBoxTemplates";
      this.listBoxTemplates.Size = new System.Drawing.Size(371, 78);
      this.listBoxTemplates.TabIndex = 4;
      this.listBoxTemplates.SelectedIndexChanged += this.SelectedIndexChangedHandler;

      this.imageListIcons.ColorDepth = ColorDepth.Depth32Bit;
      this.imageListIcons.ImageSize = new System.Drawing.Size(16, 16);
      this.imageListIcons.TransparentColor = System.Drawing.Color.Transparent;

      this.labelStatus.AutoSize = true;
      this.labelStatus.Location = new System.Drawing.Point(0, 0);
      this.labelStatus.Name = "labelStatus";
      this.labelStatus.Size = new System.Drawing.Size(59, 13);
      this.labelStatus.TabIndex = 8;
      this.labelStatus.Text = Strings.TemplateListEditor_LabelText;

      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = AutoScaleMode.Font;
      this.Controls.Add(this.labelStatus);
      this.Controls.Add(this.buttonEdit);
      this.Controls.Add(this.buttonRemove);
      this.Controls.Add(this.buttonAdd);
      this.Controls.Add(this.listBoxTemplates);
      this.Name = "TemplateListEditor";
      this.Size = new System.Drawing.Size(404, 168);
      this.ResumeLayout(false);
      this.PerformLayout();
    }

    #endregion

    private void AddTemplateCommandHandler(object sender, System.EventArgs e)
    {
      Template template;

      template = new Template
                   {
                     Name = "New Template".GetUniqueIncrement(this.Project.Templates.Select(r => r.Name).ToArray()), Type = TemplateType.Css
                   };
      this.Project.Templates.Add(template);
      this.listBoxTemplates.SelectedIndex = this.listBoxTemplates.Items.Count - 1;
    }
    
    private void ExecuteTemplateCommandHandler(object sender, System.EventArgs e)
    {
      Template template;
      
      template = this.SelectedTemplate;

      if (string.IsNullOrEmpty(template.Content))
      {
        MessageWindow.Show("Templates cannot be empty", Strings.Caption_Template, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
        return;
      }

      try
      {
        string renderedTemplate;

        renderedTemplate = TemplateRunner.Instance.RunTemplate(template);
        InformationDialog.ShowDialog(ServiceManager.Current.Settings.FixedFont, Strings.Caption_Template, string.Format(Strings.DescriptionArgs_Template, Path.GetFileName(this.Project.GetFormattedFileName(template.OutputFileName))), renderedTemplate);
      }
      catch (Exception ex)
      {
        ExceptionManager.ProcessUserException(ex, Strings.ManualTemplateRunner_Caption, Strings.ManualTemplateRunner_Failed);
      }
    }

    private void RemoveTemplateCommandHandler(object sender, System.EventArgs e)
    {
      Template template;

      template = this.SelectedTemplate;

      if (MessageWindow.Show(string.Format(Strings.RemoveTemplate_MessageText, template.Name), Strings.RemoveTemplate_Caption, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
      {
        this.Project.Templates.Remove(template);
      }
    }

    private void SelectedIndexChangedHandler(object sender, System.EventArgs e)
    {
      bool enabled;

      enabled = this.listBoxTemplates.SelectedIndex != -1;
      this.buttonEdit.Enabled = enabled;
      this.buttonRemove.Enabled = enabled;

      this.OnSelectionChanged(new TemplateEventArgs(this.SelectedTemplate));
    }
  }
}
