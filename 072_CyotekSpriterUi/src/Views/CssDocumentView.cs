/*
 * Shows the project's generated CSS in a read-only editor that fills the view. A reload with a
 * project subscribes to the project's CssUpdated event, so each update runs OnRefreshRequest,
 * which pulls fresh text from the application's project builder. With no project, the editor is
 * hidden until the next refresh. Settings changes reapply the fixed font, and a right-click opens
 * the shared CSS context menu.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Cyotek.ApplicationServices;
using Cyotek.Spriter.Ui.Commands;

namespace Cyotek.Spriter.Ui.Views
{
  public class CssDocumentView : SpriterViewInterfaceBase
  {
    #region Constructors

    public CssDocumentView()
    {
      this.InitializeComponent();
    }

    #endregion

    #region Methods

    protected override void OnInitialize(IViewer view)
    {
      base.OnInitialize(view);

      // The editor uses the fixed-width font from the application settings; OnSettingsChanged
      // applies it again whenever the settings change.
      this.textEditor.Font = this.Application.Settings.FixedFont;
    }

    protected override void OnReloadRequested()
    {
      if (this.Project != null)
      {
        // From here on, every CssUpdated raised by this project regenerates the text through
        // ProjectHandleCssUpdated.
        this.Project.CssUpdated += this.ProjectHandleCssUpdated;
        this.OnRefreshRequest();
      }
      else
      {
        // Only this branch hides the editor; OnRefreshRequest is what makes it visible again.
        this.textEditor.Visible = false;
      }

      base.OnReloadRequested();
    }

    /// <summary>
    /// Shows the style sheet the project's builder makes now (what an export would write).
    /// </summary>
    protected override void OnRefreshRequest()
    {
      this.textEditor.Text = this.Application.ProjectBuilder.GetSpriteCss();
      this.textEditor.Visible = true;

      base.OnRefreshRequest();
    }

    protected override void OnSettingsChanged()
    {
      this.textEditor.Font = this.Application.Settings.FixedFont;

      base.OnSettingsChanged();
    }

    private void ProjectHandleCssUpdated(object sender, EventArgs e)
    {
      this.OnRefreshRequest();
    }

    private void textEditor_ContextMenuRequest(object sender, MouseEventArgs e)
    {
      if (e.Button == MouseButtons.Right)
      {
        // The editor is docked to fill this view from (0,0), so its mouse location is converted to
        // screen coordinates through this view for Show.
        this.Application.ContextMenus["CssContextMenu"].Show(this.PointToScreen(e.Location));
      }
    }

    #endregion

    protected override void Dispose(bool disposing)
    {
      if (disposing && (this.components != null))
        this.components.Dispose();

      base.Dispose(disposing);
    }

    #region Windows Form Designer generated code

    private void InitializeComponent()
    {
      this.textEditor = new CssTextEditor();
      this.SuspendLayout();
      // 
      // textEditor
      // 
      this.textEditor.BackColor = SystemColors.Window;
      this.textEditor.Dock = DockStyle.Fill;
      this.textEditor.IsReadOnly = true;
      this.textEditor.LineViewerStyle = Cyotek.Windows.Forms.TextEditor.Properties.LineViewerStyle.FullRow;
      this.textEditor.Location = new Point(0, 0);
      this.textEditor.Name = "textEditor";
      this.textEditor.ShowHRuler = true;
      this.textEditor.ShowSpaces = true;
      this.textEditor.ShowTabs = true;
      this.textEditor.Size = new Size(150, 150);
      this.textEditor.TabIndex = 0;
      this.textEditor.ContextMenuRequest += this.textEditor_ContextMenuRequest;
      // 
      // CssDocumentView
      // 
      this.AutoScaleDimensions = new SizeF(6F, 13F);
      this.AutoScaleMode = AutoScaleMode.Font;
      this.Controls.Add(this.textEditor);
      this.Name = "CssDocumentView";
      this.ResumeLayout(false);
    }

    private System.ComponentModel.IContainer components;
    private CssTextEditor textEditor;

    #endregion

  }
}
