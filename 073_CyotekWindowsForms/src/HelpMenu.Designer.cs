using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Cyotek.Windows.Forms;

public partial class HelpMenu
{
    #region  Protected Methods 

#pragma warning disable IDISP001 // Dispose created.
    /// <summary>
    /// Releases the unmanaged resources used by the <see cref="T:System.Windows.Forms.Control"/> and its child controls and optionally releases the managed resources.
    /// </summary>
    /// <param name="disposing">true to release both managed and unmanaged resources; false to release only unmanaged resources.</param>
    protected override void Dispose(bool disposing)
    {
        if (disposing)
        {
            this.components?.Dispose();
        }

        base.Dispose(disposing);
    }
#pragma warning restore IDISP001 // Dispose created.

    #endregion  Protected Methods

    #region  Private Methods 

    private void InitializeComponent()
    {
        ToolStripSeparator toolStripMenuItem1;
        ToolStripSeparator toolStripMenuItem2;
        ToolStripSeparator toolStripMenuItem3;
        ToolStripSeparator toolStripMenuItem4;
        ToolStripSeparator toolStripMenuItem5;

        _helpTopicsMenuItem = new ToolStripMenuItem();
        _aboutMenuItem = new ToolStripMenuItem();
        toolStripMenuItem1 = new ToolStripSeparator();
        _checkForUpdatesMenuItem = new ToolStripMenuItem();
        _receiveUpdatesMenuItem = new ToolStripMenuItem();
        _reportIssueMenuItem = new ToolStripMenuItem();
        toolStripMenuItem2 = new ToolStripSeparator();
        toolStripMenuItem4 = new ToolStripSeparator();
        _openKbMenuItem = new ToolStripMenuItem();
        _visitForumsMenuItem = new ToolStripMenuItem();
        _supportMenuItem = new ToolStripMenuItem();
        _donateMenuItem = new ToolStripMenuItem();
        _privacyPolicyMenuItem = new ToolStripMenuItem();
        toolStripMenuItem5 = new ToolStripSeparator();
        toolStripMenuItem3 = new ToolStripSeparator();
        //
        // _helpTopicsMenuItem
        //
        _helpTopicsMenuItem.Name = "_helpTopicsMenuItem";
        _helpTopicsMenuItem.ShortcutKeys = Keys.F1;
        _helpTopicsMenuItem.Size = new Size(285, 22);
        _helpTopicsMenuItem.Text = "Show Help";
        _helpTopicsMenuItem.Click += this.HandleHelpTopicsMenuItemClick;
        //
        // _aboutMenuItem
        //
        _aboutMenuItem.Name = "_aboutMenuItem";
        _aboutMenuItem.Size = new Size(285, 22);
        _aboutMenuItem.Text = "About";
        _aboutMenuItem.Click += this.HandleAboutMenuItemClick;
        //
        // toolStripMenuItem1
        //
        toolStripMenuItem1.Name = "toolStripMenuItem1";
        toolStripMenuItem1.Size = new Size(282, 6);
        //
        // _checkForUpdatesMenuItem
        //
        _checkForUpdatesMenuItem.Name = "_checkForUpdatesMenuItem";
        _checkForUpdatesMenuItem.Size = new Size(285, 22);
        _checkForUpdatesMenuItem.Text = "Check for Updates";
        _checkForUpdatesMenuItem.Click += this.HandleCheckForUpdatesMenuItemClick;
        //
        // _receiveUpdatesMenuItem
        //
        _receiveUpdatesMenuItem.Name = "_receiveUpdatesMenuItem";
        _receiveUpdatesMenuItem.Size = new Size(285, 22);
        _receiveUpdatesMenuItem.Text = "Receive Updates";
        _receiveUpdatesMenuItem.Click += this.HandleInstalledVersionMenuClick;
        //
        // _reportIssueMenuItem
        //
        _reportIssueMenuItem.Name = "_reportIssueMenuItem";
        _reportIssueMenuItem.Size = new Size(285, 22);
        _reportIssueMenuItem.Text = "Report Issue";
        _reportIssueMenuItem.Click += this.HandleReportIssueMenuItemClick;
        //
        // _privacyPolicyMenuItem
        //
        _privacyPolicyMenuItem.Name = "_privacyPolicyMenuItem";
        _privacyPolicyMenuItem.Size = new Size(285, 22);
        _privacyPolicyMenuItem.Text = "View Privacy Policy";
        _privacyPolicyMenuItem.Click += this.HandleOpenPrivacyPolicyMenuItemClick;
        this.DropDownItems.AddRange(new ToolStripItem[] { _helpTopicsMenuItem, toolStripMenuItem1, _reportIssueMenuItem, _visitForumsMenuItem, toolStripMenuItem2, _checkForUpdatesMenuItem, _supportMenuItem, _openKbMenuItem, toolStripMenuItem4, _receiveUpdatesMenuItem, _privacyPolicyMenuItem, toolStripMenuItem5, _aboutMenuItem, toolStripMenuItem3, _donateMenuItem });
        //
        // toolStripMenuItem2
        //
        toolStripMenuItem2.Name = "toolStripMenuItem2";
        toolStripMenuItem2.Size = new Size(282, 6);
        //
        // toolStripMenuItem4
        //
        toolStripMenuItem4.Name = "toolStripMenuItem4";
        toolStripMenuItem4.Size = new Size(282, 6);
        //
        // _openKbMenuItem
        //
        _openKbMenuItem.Name = "_openKbMenuItem";
        _openKbMenuItem.Size = new Size(285, 22);
        _openKbMenuItem.Text = "Visit Cyotek Knowledge Base...";
        _openKbMenuItem.Click += this.HandleOpenKBMenuItemClick;
        //
        // _visitForumsMenuItem
        //
        _visitForumsMenuItem.Name = "_visitForumsMenuItem";
        _visitForumsMenuItem.Size = new Size(285, 22);
        _visitForumsMenuItem.Text = "Visit Forums...";
        _visitForumsMenuItem.Click += this.HandleOpenForumMenuItemClick;
        //
        // _supportMenuItem
        //
        _supportMenuItem.Name = "_supportMenuItem";
        _supportMenuItem.Size = new Size(285, 22);
        _supportMenuItem.Text = "Visit Support Center";
        _supportMenuItem.Click += this.HandleSupportMenuItemClick;
        //
        // _donateMenuItem
        //
        _donateMenuItem.Name = "_donateMenuItem";
        _donateMenuItem.Size = new Size(285, 22);
        _donateMenuItem.Text = "Support Cyotek with a Donation";
        _donateMenuItem.Click += this.HandleOpenDonateMenuItemClick;
        //
        // toolStripMenuItem5
        //
        toolStripMenuItem5.Name = "toolStripMenuItem5";
        toolStripMenuItem5.Size = new Size(282, 6);
        //
        // toolStripMenuItem3
        //
        toolStripMenuItem3.Name = "toolStripMenuItem3";
        toolStripMenuItem3.Size = new Size(282, 6);
        //
        // HelpMenu
        //
        this.Text = "&Help";
    }

    #endregion  Private Methods

    #region  Public Fields 

    // ReSharper disable InconsistentNaming

    private ToolStripMenuItem _checkForUpdatesMenuItem;

    private ToolStripMenuItem _donateMenuItem;

    private ToolStripMenuItem _helpTopicsMenuItem;

    private ToolStripMenuItem _openKbMenuItem;

    private ToolStripMenuItem _privacyPolicyMenuItem;

    private ToolStripMenuItem _receiveUpdatesMenuItem;

    private ToolStripMenuItem _reportIssueMenuItem;

    private ToolStripMenuItem _supportMenuItem;

    private ToolStripMenuItem _visitForumsMenuItem;

    private ToolStripMenuItem _aboutMenuItem;

    private IContainer components;

    // ReSharper restore InconsistentNaming

    #endregion  Public Fields
}
