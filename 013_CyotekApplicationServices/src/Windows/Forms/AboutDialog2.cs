/*
 * A Windows Forms dialog that lists the application's packages, shows details of the selected one
 * and lets the user switch a package between enabled and disabled before restarting. OnLoad bolds
 * two labels and fills the detail pane. OnShown then binds the list box to the application's
 * package manager. Each selection change calls Details, which fills the labels and then calls
 * QueryLatest to set the toggle button's caption and enabled state. After a toggle, a restart
 * prompt and button appear, and the restart button closes the dialog and calls
 * Application.Restart.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Cyotek.ApplicationServices.PropertySystem;
using Cyotek.Windows.Forms;

namespace Cyotek.ApplicationServices.Windows.Forms
{
  internal class AboutDialog2 : ApplicationDialog
  {
    #region  Fields 

    private System.ComponentModel.IContainer components;

    private System.Windows.Forms.Button _btnClose;

    private PackageListBox _listBoxPlugins;

    private Cyotek.Windows.Forms.SplitContainer _splitContainer;

    private System.Windows.Forms.Label _labelStatus;

    private System.Windows.Forms.Button _btnEnable;

    private Cyotek.Windows.Forms.WrapLabel _labelDescription;

    private Cyotek.Windows.Forms.LinkLabel _linkLabelWebSite;

    private System.Windows.Forms.Label _labelAuthorKey;

    private System.Windows.Forms.Label _labelVersion;

    private System.Windows.Forms.Label _labelAuthor;

    private System.Windows.Forms.Label _labelName;

    private System.Windows.Forms.Button _buttonDisable;

    private System.Windows.Forms.ToolTip _toolTip;

    #endregion

    #region  Constructors 

    /// <summary>
    /// Passes a null application, so OnShown leaves the list unbound.
    /// </summary>
    public AboutDialog2()
      : this(null)
    {
    }

    public AboutDialog2(IApplication application)
      : base(application)
    {
      this.InitializeComponent();
    }

    #endregion

    #region  Methods 

    protected override void OnLoad(EventArgs e)
    {
      base.OnLoad(e);

      this._labelName.Font = Cyotek.FontFactory.Create(this.Font, FontStyle.Bold);
      this._labelAuthorKey.Font = Cyotek.FontFactory.Create(this.Font, FontStyle.Bold);

      // Runs before OnShown binds the packages, so if nothing is selected it clears the pane and
      // disables the toggle button.
      this.Details();
    }

    protected override void OnShown(EventArgs e)
    {
      base.OnShown(e);

      if (this.Application != null)
      {
        this._listBoxPlugins.HostApplication = this.Application;
        this._listBoxPlugins.SetPackages(this.Application.PackageManager);
        // The design-time status text holds a {0} placeholder, so "Please restart the {0}
        // application…" gets the application name filled in.
        this._labelStatus.Text = string.Format(this._labelStatus.Text, this.Application.ApplicationName);
      }
    }

    private void _btnClose_Click(object sender, EventArgs e)
    {
      this.Close();
    }

    /// <summary>
    /// Relies on a selected package, because QueryLatest enables this button only when one exists.
    /// </summary>
    private void _btnDisable_Click(object sender, EventArgs e)
    {
      IPackageInfo selectedPackage;

      selectedPackage = this._listBoxPlugins.SelectedPackage;

      if (this.Application.PackageManager.IsPackageEnabled(selectedPackage.PackageName))
      {
        this.Application.PackageManager.DisablePackage(selectedPackage.PackageName);
      }
      else
      {
        this.Application.PackageManager.EnablePackage(selectedPackage.PackageName);
      }

      // After the state flip, the package is added back to the list, the caption is refreshed and
      // the row is redrawn, so the list and button show the new state.
      this._listBoxPlugins.AddPackage(selectedPackage);
      this.QueryLatest();
      this._listBoxPlugins.InvalidateItem(this._listBoxPlugins.SelectedIndex);
      // The change needs a restart, so the restart prompt and button are shown here. They stay
      // hidden from design time until this point.
      this._btnEnable.Visible = true;
      this._labelStatus.Visible = true;
    }

    private void _btnEnable_Click(object sender, EventArgs e)
    {
      this.Hide();
      this.Close();
      this.Application.Restart();
    }

    private void _linkLabelWebSite_Click(object sender, EventArgs e)
    {
      // Tag holds the Uri stored by Details. The link is disabled whenever that Uri is null.
      this.Application.LaunchUri((Uri)this._linkLabelWebSite.Tag, LaunchUriOption.RespectUserBrowserOverride);
    }

    private void _listBoxPlugins_SelectedIndexChanged(object sender, EventArgs e)
    {
      this.Details();
    }

    private void Details()
    {
      IPackageInfo selectedPackage;

      selectedPackage = this._listBoxPlugins.SelectedPackage;

      if (selectedPackage != null)
      {
        this._labelAuthor.Text = selectedPackage.Author;
        this._labelVersion.Text = selectedPackage.Version.ToString();
        this._linkLabelWebSite.Enabled = selectedPackage.WebsiteUri != null;
        this._linkLabelWebSite.Tag = selectedPackage.WebsiteUri;
        this._toolTip.SetToolTip(this._linkLabelWebSite, selectedPackage.WebsiteUri == null ? string.Empty : selectedPackage.WebsiteUri.OriginalString);
        this._labelDescription.Text = selectedPackage.Description;
      }
      else
      {
        this._labelAuthor.Text = string.Empty;
        this._labelVersion.Text = string.Empty;
        this._linkLabelWebSite.Enabled = false;
        this._toolTip.SetToolTip(this._linkLabelWebSite, string.Empty);
        this._labelDescription.Text = string.Empty;
      }

      // Both branches end here, so the toggle button always matches the current selection.
      this.QueryLatest();
    }

    private void QueryLatest()
    {
      IPackageInfo package;

      package = this._listBoxPlugins.SelectedPackage;

      if (package != null)
      {
        IApplication app;

        app = this.Application;
        this._buttonDisable.Enabled = true;
        // The caption key is chosen by asking the package manager whether the package is currently
        // enabled.
        this._buttonDisable.Text = app.GetLocalizedString(app.PackageManager.IsPackageEnabled(package.PackageName) ? "UI.PluginsDialog.EnableCommand.Caption" : "UI.PluginsDialog.DisableCommand.Caption", 'e');
      }
      else
      {
        this._buttonDisable.Enabled = false;
      }
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing)
      {
        if (this.components != null)
        {
          // components owns the tooltip created in InitializeComponent, so disposing it releases
          // the tooltip as well.
          this.components.Dispose();
        }
      }

      base.Dispose(disposing);
    }


    /// <summary>
    /// Builds the layout: a split container with the package list on the left and a detail pane on
    /// the right. Panel2 is fixed, so resizing the dialog only widens the list.
    /// </summary>
    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      this._btnClose = new System.Windows.Forms.Button();
      this._splitContainer = new Cyotek.Windows.Forms.SplitContainer();
      this._listBoxPlugins = new PackageListBox();
      this._buttonDisable = new System.Windows.Forms.Button();
      this._labelDescription = new Cyotek.Windows.Forms.WrapLabel();
      this._linkLabelWebSite = new Cyotek.Windows.Forms.LinkLabel();
      this._labelAuthorKey = new System.Windows.Forms.Label();
      this._labelVersion = new System.Windows.Forms.Label();
      this._labelAuthor = new System.Windows.Forms.Label();
      this._labelName = new System.Windows.Forms.Label();
      this._labelStatus = new System.Windows.Forms.Label();
      this._btnEnable = new System.Windows.Forms.Button();
      this._toolTip = new System.Windows.Forms.ToolTip(this.components);
      ((System.ComponentModel.ISupportInitialize)this._splitContainer).BeginInit();
      this._splitContainer.Panel1.SuspendLayout();
      this._splitContainer.Panel2.SuspendLayout();
      this._splitContainer.SuspendLayout();
      this.SuspendLayout();
      // 
      // _btnClose
      // 
      this._btnClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
      this._btnClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      this._btnClose.Location = new System.Drawing.Point(594, 381);
      this._btnClose.Name = "_btnClose";
      this._btnClose.Size = new System.Drawing.Size(75, 23);
      this._btnClose.TabIndex = 0;
      this._btnClose.Text = "&Close";
      this._btnClose.UseVisualStyleBackColor = true;
      this._btnClose.Click += new System.EventHandler(this._btnClose_Click);
      // 
      // _splitContainer
      // 
      this._splitContainer.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                  | System.Windows.Forms.AnchorStyles.Left)
                  | System.Windows.Forms.AnchorStyles.Right)));
      this._splitContainer.FixedPanel = System.Windows.Forms.FixedPanel.Panel2;
      this._splitContainer.Location = new System.Drawing.Point(12, 12);
      this._splitContainer.Name = "_splitContainer";
      // 
      // _splitContainer.Panel1
      // 
      this._splitContainer.Panel1.Controls.Add(this._listBoxPlugins);
      // 
      // _splitContainer.Panel2
      // 
      this._splitContainer.Panel2.Controls.Add(this._buttonDisable);
      this._splitContainer.Panel2.Controls.Add(this._labelDescription);
      this._splitContainer.Panel2.Controls.Add(this._linkLabelWebSite);
      this._splitContainer.Panel2.Controls.Add(this._labelAuthorKey);
      this._splitContainer.Panel2.Controls.Add(this._labelVersion);
      this._splitContainer.Panel2.Controls.Add(this._labelAuthor);
      this._splitContainer.Panel2.Controls.Add(this._labelName);
      this._splitContainer.Size = new System.Drawing.Size(657, 363);
      this._splitContainer.SplitterDistance = 407;
      this._splitContainer.TabIndex = 1;
      this._splitContainer.TogglePanel = System.Windows.Forms.FixedPanel.Panel2;
      // 
      // _listBoxPlugins
      // 
      this._listBoxPlugins.Dock = System.Windows.Forms.DockStyle.Fill;
      this._listBoxPlugins.ItemHeight = 17;
      this._listBoxPlugins.Location = new System.Drawing.Point(0, 0);
      this._listBoxPlugins.Name = "_listBoxPlugins";
      this._listBoxPlugins.Size = new System.Drawing.Size(407, 363);
      this._listBoxPlugins.TabIndex = 0;
      this._listBoxPlugins.SelectedIndexChanged += new System.EventHandler(this._listBoxPlugins_SelectedIndexChanged);
      // 
      // _buttonDisable
      // 
      this._buttonDisable.Enabled = false;
      this._buttonDisable.Location = new System.Drawing.Point(6, 337);
      this._buttonDisable.Name = "_buttonDisable";
      this._buttonDisable.Size = new System.Drawing.Size(75, 23);
      this._buttonDisable.TabIndex = 6;
      this._buttonDisable.Text = "Disable {0}";
      this._buttonDisable.UseVisualStyleBackColor = true;
      this._buttonDisable.Click += new System.EventHandler(this._btnDisable_Click);
      // 
      // _labelDescription
      // 
      this._labelDescription.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                  | System.Windows.Forms.AnchorStyles.Right)));
      this._labelDescription.Location = new System.Drawing.Point(3, 52);
      this._labelDescription.Name = "_labelDescription";
      this._labelDescription.Size = new System.Drawing.Size(236, 13);
      this._labelDescription.TabIndex = 5;
      // 
      // _linkLabelWebSite
      // 
      this._linkLabelWebSite.Location = new System.Drawing.Point(6, 35);
      this._linkLabelWebSite.Margin = new System.Windows.Forms.Padding(0, 3, 3, 3);
      this._linkLabelWebSite.Name = "_linkLabelWebSite";
      this._linkLabelWebSite.Size = new System.Drawing.Size(79, 14);
      this._linkLabelWebSite.TabIndex = 4;
      this._linkLabelWebSite.Text = "Open web site";
      this._linkLabelWebSite.Click += new System.EventHandler(this._linkLabelWebSite_Click);
      // 
      // _labelAuthorKey
      // 
      this._labelAuthorKey.AutoSize = true;
      this._labelAuthorKey.Location = new System.Drawing.Point(3, 16);
      this._labelAuthorKey.Margin = new System.Windows.Forms.Padding(3, 0, 3, 3);
      this._labelAuthorKey.Name = "_labelAuthorKey";
      this._labelAuthorKey.Size = new System.Drawing.Size(45, 13);
      this._labelAuthorKey.TabIndex = 2;
      this._labelAuthorKey.Text = "Version:";
      // 
      // _labelVersion
      // 
      this._labelVersion.AutoSize = true;
      this._labelVersion.Location = new System.Drawing.Point(94, 16);
      this._labelVersion.Margin = new System.Windows.Forms.Padding(3, 0, 3, 3);
      this._labelVersion.Name = "_labelVersion";
      this._labelVersion.Size = new System.Drawing.Size(0, 13);
      this._labelVersion.TabIndex = 3;
      // 
      // _labelAuthor
      // 
      this._labelAuthor.AutoSize = true;
      this._labelAuthor.Location = new System.Drawing.Point(94, 0);
      this._labelAuthor.Margin = new System.Windows.Forms.Padding(3, 0, 3, 3);
      this._labelAuthor.Name = "_labelAuthor";
      this._labelAuthor.Size = new System.Drawing.Size(0, 13);
      this._labelAuthor.TabIndex = 1;
      // 
      // _labelName
      // 
      this._labelName.AutoSize = true;
      this._labelName.Location = new System.Drawing.Point(3, 0);
      this._labelName.Margin = new System.Windows.Forms.Padding(3, 0, 3, 3);
      this._labelName.Name = "_labelName";
      this._labelName.Size = new System.Drawing.Size(61, 13);
      this._labelName.TabIndex = 0;
      this._labelName.Text = "Author(s):";
      // 
      // _labelStatus
      // 
      this._labelStatus.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
                  | System.Windows.Forms.AnchorStyles.Right)));
      this._labelStatus.BackColor = System.Drawing.SystemColors.Info;
      this._labelStatus.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
      this._labelStatus.ForeColor = System.Drawing.SystemColors.InfoText;
      this._labelStatus.Location = new System.Drawing.Point(12, 381);
      this._labelStatus.Name = "_labelStatus";
      this._labelStatus.Size = new System.Drawing.Size(495, 23);
      this._labelStatus.TabIndex = 2;
      this._labelStatus.Text = "Please restart the {0} application for this change to take effect.";
      this._labelStatus.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      this._labelStatus.Visible = false;
      // 
      // _btnEnable
      // 
      this._btnEnable.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
      this._btnEnable.Location = new System.Drawing.Point(513, 381);
      this._btnEnable.Name = "_btnEnable";
      this._btnEnable.Size = new System.Drawing.Size(75, 23);
      this._btnEnable.TabIndex = 3;
      this._btnEnable.Text = "Restart now";
      this._btnEnable.UseVisualStyleBackColor = true;
      this._btnEnable.Visible = false;
      this._btnEnable.Click += new System.EventHandler(this._btnEnable_Click);
      // 
      // PluginsDialog
      // 
      this.AcceptButton = this._btnClose;
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.CancelButton = this._btnClose;
      this.ClientSize = new System.Drawing.Size(681, 416);
      this.Controls.Add(this._btnEnable);
      this.Controls.Add(this._labelStatus);
      this.Controls.Add(this._splitContainer);
      this.Controls.Add(this._btnClose);
      this.Name = "PluginsDialog";
      this.Text = "Plugins";
      this._splitContainer.Panel1.ResumeLayout(false);
      this._splitContainer.Panel2.ResumeLayout(false);
      this._splitContainer.Panel2.PerformLayout();
      ((System.ComponentModel.ISupportInitialize)this._splitContainer).EndInit();
      this._splitContainer.ResumeLayout(false);
      this.ResumeLayout(false);

    }

    #endregion
  }
}
