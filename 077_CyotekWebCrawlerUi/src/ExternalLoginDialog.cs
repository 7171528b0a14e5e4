/*
 * Shows a browser window where the user signs in to the project's site and then captures that
 * site's cookies for the project URI. When the dialog is first shown, it adds "extract cookies"
 * commands to the toolbar, the File menu and the Tools menu. It may also show a help task dialog
 * whose verification checkbox is saved to settings. The toolbar and Tools commands store the
 * cookies in Cookies and close the dialog with OK, while the File menu command only displays them.
 * Cookies stays null until an extraction command has run.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Cyotek.ApplicationServices;
using Cyotek.ApplicationServices.Commands;
using static Cyotek.SettingsKey;
using Cyotek.Web.Crawler.Ui.Properties;
using Cyotek.Windows.Forms;

namespace Cyotek.Web.Crawler.Ui;

using Resources = Cyotek.Web.Crawler.Ui.Properties.Resources;

public class ExternalLoginDialog : WebBrowserDialog
{
  #region Fields

  private IEnumerable<string> _cookies;

  /// <summary>Required designer variable.</summary>
  private IContainer _components = null;

  #endregion Fields

  #region Constructors

  public ExternalLoginDialog()
    : this(null)
  {
  }

  public ExternalLoginDialog(WebCrawlerProject project)
    : base(project)
  {
    this.InitializeComponent();
  }

  #endregion Constructors

  #region Properties

  [Browsable(false)]
  public IEnumerable<string> Cookies => _cookies;

  #endregion Properties

  #region Methods

  protected override void OnShown(EventArgs e)
  {
    // These lookups need MainMenuStrip to contain the File and Tools menus under those names.
    this.AddCookieExport();

    base.OnShown(e);

    // Help shows by default. The saved value is the checkbox state, so unticking the box hides the
    // help next time.
    var showHelp = DefaultSettings.GetBoolean("ExternalLoginDialog_ShowHelp", true);

    if (showHelp)
    {
      var dialog = new TaskDialog
      {
        Buttons = TaskDialogButtons.Ok,
        Caption = Strings.ExternalLoginDialog_HelpTitle,
        Text = Strings.ExternalLoginDialog_HelpText,
        VerificationText = Strings.ExternalLoginDialog_ShowHelpCheck,
        VerificationChecked = true,
        EnableHyperlinks = true,
        Icon = TaskDialogIcon.Information
      };
      // The hyperlink handler is attached only around Show, and links open help topics with this
      // dialog as owner.
      dialog.HyperlinkClick += Dialog_HyperlinkClick;
      dialog.Show();
      dialog.HyperlinkClick -= Dialog_HyperlinkClick;

      DefaultSettings.SaveSetting("ExternalLoginDialog_ShowHelp", dialog.VerificationChecked);
    }
  }

  private void AddCookieExport()
  {
    var toolbarItems = this.Toolbar.Items;

    // Both items go in at index 0, so the button ends up first with the separator after it.
    toolbarItems.Insert(0, new ToolStripSeparator());
    toolbarItems.Insert(0, new ToolStripButton(Strings.ExternalLoginDialog_ExtractCookies,
      Properties.Resources.ResourceBitmap06, Toolbar_ExtractCookies_Click)
    {
      DisplayStyle = ToolStripItemDisplayStyle.ImageAndText
    });

    var fileMenuItems = ((ToolStripMenuItem)this.MainMenuStrip.Items[ApplicationStrings.Menu_FileName]).DropDownItems;
    fileMenuItems.Add(new ToolStripSeparator());

    // This File menu entry uses the debug handler, which only lists the cookies and leaves the
    // dialog open.
    fileMenuItems.Add(new ToolStripMenuItem(Strings.ExternalLoginDialog_ExtractCookies,
      null, Toolbar_ExtractCookies_DebugClick));

    var toolsMenu = (ToolStripMenuItem)this.MainMenuStrip.Items[ApplicationStrings.Menu_ToolsName];
    toolsMenu.DropDownItems.Insert(0, new ToolStripSeparator());
    toolsMenu.DropDownItems.Insert(0, new ToolStripMenuItem(Strings.ExternalLoginDialog_ExtractCookies,
      Properties.Resources.ResourceBitmap06, Toolbar_ExtractCookies_Click));
  }

  protected override void Dispose(bool disposing)
  {
    if (disposing && (_components != null))
    {
      _components.Dispose();
    }

    base.Dispose(disposing);
  }

  private void Dialog_HyperlinkClick(object sender, TaskDialogHyperlinkClickEventArgs e)
  {
    HelpSystem.ShowTopic(this, e.Url);
  }

  private async void Toolbar_ExtractCookies_Click(object sender, EventArgs e)
  {
    // The result is stored even when it is empty or null, so Cookies reflects the latest attempt.
    _cookies = await this.EmbeddedWebBrowser.GetCookiesAsync(this.Project.Uri);

    if (_cookies == null || !_cookies.Any())
    {
      // When no cookies come back, declining the confirmation keeps the dialog open. Accepting
      // falls through and closes with OK even though Cookies is empty or null.
      if (!MessageWindow.Confirm(Strings.ExternalLoginDialog_NoCookiesFound, Strings.ExternalLoginDialog_ErrorHeading))
      {
        this.DialogResult = DialogResult.None;

        return;
      }
    }

    this.DialogResult = DialogResult.OK;
    this.Close();
  }

  private async void Toolbar_ExtractCookies_DebugClick(object sender, EventArgs e)
  {
    var cookies = await this.EmbeddedWebBrowser.GetCookiesAsync(this.Project.Uri);

    var newLine = Environment.NewLine;
    // Each cookie string is shown on its own line.
    var cookieDisplay = string.Join(newLine, cookies);

    InformationDialog.ShowDialog(Strings.ExternalLoginDialog_DebugCaption, Strings.ExternalLoginDialog_DebugHeading, cookieDisplay);
  }

  #region Designer

  private void InitializeComponent()
  {
    this.SuspendLayout();
    // 
    // ExternalLoginDialog
    // 
    this.AutoSaveLayout = true;
    this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
    this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
    this.ClientSize = new System.Drawing.Size(838, 469);
    this.HelpTopic = "ExternalLoginDialog";
    this.Name = "ExternalLoginDialog";
    this.ShowMenuBar = true;
    this.Text = "External Login";
    this.ResumeLayout(false);
    this.PerformLayout();
  }

  #endregion Designer

  #endregion Methods
}
