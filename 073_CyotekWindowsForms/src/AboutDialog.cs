using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using Cyotek.Windows.Forms.Design;
using Cyotek.Windows.Forms.Properties;
using Image = System.Drawing.Image;

namespace Cyotek.Windows.Forms
{
  public class AboutDialog : Dialog
  {
    #region Fields

    private IContainer components;

    private ToolTip _toolTip;

    private Button _OK;

    private LinkLabel _url2;

    private LinkLabel _url1;

    /// <summary>
    /// Set in OnShown and centred at the top of the footer panel by DrawImage. Nothing is drawn
    /// while it is null.
    /// </summary>
    private Image _header;

    private System.Windows.Forms.TextBox _productNameTextBox;

    private System.Windows.Forms.TextBox _productVersionTextBox;

    private Label _copyright;

    /// <summary>
    /// Drawn near the bottom of the footer panel by DrawBitmap. It is assigned in OnShown even at
    /// design time.
    /// </summary>
    private Bitmap _footer;

    private Panel _headerFallback;

    private Panel _footerPanel;

    private WrapLabel _helpLabel;

    private Button _copyToClipboardButton;

    #endregion Fields

    #region Constructors

    public AboutDialog()
    {
      this.InitializeComponent();
    }

    #endregion Constructors

    #region Methods

    /// <summary>
    /// Creates the dialog, shows it modally and disposes it, returning only after the user closes
    /// it.
    /// </summary>
    public static void ShowAboutDialog()
    {
      using (AboutDialog dialog = new AboutDialog())
      {
        dialog.ShowDialog();
      }
    }

    protected override void OnShown(EventArgs e)
    {
      Assembly assembly;

      // At design time the entry assembly and translation data are not read, so only the footer
      // image gets set.
      if (!this.IsDesignTime())
      {
        string architecture;

        _url1.Text = "https://www.product.example/";
        // Url_Click opens whatever is in Tag, so Tag has to follow Text.
        _url1.Tag = _url1.Text;

        assembly = Assembly.GetEntryAssembly();
        _header = AssemblyHelpers.GetSmallAboutImage(assembly);
        _productVersionTextBox.Text = AssemblyHelpers.GetProductTitle(assembly);
        _copyright.Text = AssemblyHelpers.GetCopyright(assembly);

        if (TranslationProvider.LanguageFoldersPresent)
        {
          architecture = TranslationProvider.Translate(Environment.Is64BitProcess ? "AboutDialog.Architecture64" : "AboutDialog.Architecture32");

          TranslationServices.T(this, "AboutDialog.Title", AssemblyHelpers.GetBestMatchingTitle(assembly));
          // Uses the file version when the assembly has no product version. The format receives
          // version, edition and architecture in that order.
          TranslationServices.T(_productNameTextBox, "AboutDialog.ProductVersionTextBoxFormat", AssemblyHelpers.GetProductVersion(assembly) ?? AssemblyHelpers.GetFileVersion(assembly), AssemblyHelpers.GetProductEdition(assembly), architecture);
          TranslationServices.T(_url2, "Message.GoToWebPage.Text");
          TranslationServices.T(_helpLabel, "AboutDialog.HelpLabel");
          TranslationServices.T(_copyToClipboardButton, "AboutDialog.CopyToClipboard.Text", 'c');
          TranslationServices.T(_OK, "Common.OK.Text");
        }
        else
        {
          architecture = Environment.Is64BitProcess ? "x64" : "x32";
          // Passes the same three values as the translated branch, with x64 or x32 as the
          // architecture.
          _productNameTextBox.Text = string.Format("Design time{0}Edition: {1}{0}CPU Architecture: {2}", AssemblyHelpers.GetProductVersion(assembly) ?? AssemblyHelpers.GetFileVersion(assembly), AssemblyHelpers.GetProductEdition(assembly), architecture);
        }
      }

      _footer = Resources.cyotek_logo_about_96;

      // Calling the base last means Shown subscribers see the filled-in text.
      base.OnShown(e);
    }

    private static void AddVersions(StringBuilder builder, Assembly assembly, string path)
    {
      try
      {
        string fileName = assembly.Location;
        FileVersionInfo fileVersionInfo = FileVersionInfo.GetVersionInfo(fileName);
        string fileVersion;
        string revision;
        string customPath;

        customPath = Cyotek.IO.Path.GetRelativeFileName(path, fileName);

        VersionHelper.Parse(fileVersionInfo, out fileVersion, out revision);

        builder.AppendLine();
        builder.AppendLine(fileVersionInfo.FileDescription);
        builder.Append(fileVersionInfo.FileVersion);

        if (!string.IsNullOrEmpty(fileVersion))
        {
          builder.Append('-').Append(fileVersion);
        }

        if (!string.IsNullOrEmpty(revision))
        {
          builder.Append('+').Append(revision);
        }

        builder.AppendLine();

        builder.AppendLine(customPath);
      }
      catch
      {
        // failed, not a big deal
      }
    }

    private void Close(object sender, EventArgs e)
    {
      this.Close();
    }

    private void CopyVersionInformation(object sender, EventArgs e)
    {
      Assembly assembly;
      StringBuilder builder;
      string path;

      builder = new StringBuilder();
      path = Application.StartupPath;

      assembly = Assembly.GetEntryAssembly();

      builder.AppendLine(AssemblyHelpers.GetProductTitle(assembly));
      builder.Append("Version ").Append(AssemblyHelpers.GetProductVersion(assembly) ?? AssemblyHelpers.GetFileVersion(assembly)).AppendLine();
      // No newline is written here, because each AddVersions block starts with AppendLine.
      builder.AppendFormat("Running as a {0} process", Environment.Is64BitProcess ? "64-bit" : "32-bit");

      EnumerateAssemblies(m => AddVersions(builder, m, path));

      ClipboardHelpers.CopyText(builder.ToString());
    }

    /// <summary>
    /// Walks every assembly loaded in the current domain and passes on only those that qualify.
    /// </summary>
    internal static void EnumerateAssemblies(Action<Assembly> action)
    {
      Assembly[] loadedAssemblies = AppDomain.CurrentDomain.GetAssemblies();
      int index;

      for (index = 0; index < loadedAssemblies.Length; index++)
      {
        Assembly assembly = loadedAssemblies[index];
        string location;

        // Reading Location can throw. That case is treated as null, so the assembly is skipped.
        try
        {
          location = assembly.Location;
        }
        catch
        {
          location = null;
        }

        // Dynamic assemblies are excluded, as are ones from the global assembly cache and ones
        // with no file on disk.
        if (!(assembly.ManifestModule is System.Reflection.Emit.ModuleBuilder) && !assembly.GlobalAssemblyCache && !string.IsNullOrEmpty(location))
        {
          action(assembly);
        }
      }
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing && components != null)
      {
        components.Dispose();
      }

      base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      ComponentResourceManager resources = new ComponentResourceManager(typeof(AboutDialog));
      this._toolTip = new System.Windows.Forms.ToolTip(this.components);
      this._url2 = new Cyotek.Windows.Forms.LinkLabel();
      this._url1 = new Cyotek.Windows.Forms.LinkLabel();
      this._OK = new System.Windows.Forms.Button();
      this._productNameTextBox = new System.Windows.Forms.TextBox();
      this._productVersionTextBox = new System.Windows.Forms.TextBox();
      this._copyright = new System.Windows.Forms.Label();
      this._footerPanel = new System.Windows.Forms.Panel();
      this._headerFallback = new System.Windows.Forms.Panel();
      this._copyToClipboardButton = new System.Windows.Forms.Button();
      this._helpLabel = new Cyotek.Windows.Forms.WrapLabel();
      this._headerFallback.SuspendLayout();
      this.SuspendLayout();
      // 
      // _url2
      // 
      this._url2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left))));
      this._url2.Location = new System.Drawing.Point(91, 344);
      this._url2.Name = "_url2";
      this._url2.Size = new System.Drawing.Size(98, 14);
      this._url2.TabIndex = 6;
      this._url2.Tag = "";
      this._url2.Text = "http://";
      this._toolTip.SetToolTip(this._url2, "http://");
      this._url2.Click += new System.EventHandler(this.ShowVersions);
      // 
      // _url1
      // 
      this._url1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left))));
      this._url1.Location = new System.Drawing.Point(91, 324);
      this._url1.Margin = new System.Windows.Forms.Padding(0, 12, 3, 3);
      this._url1.Name = "_url1";
      this._url1.Size = new System.Drawing.Size(83, 14);
      this._url1.TabIndex = 5;
      this._url1.Tag = "http://www.cyotek.com/";
      this._url1.Text = "http://www.cyotek.com/";
      this._toolTip.SetToolTip(this._url1, "http://www.cyotek.com/");
      this._url1.Click += new System.EventHandler(this.Url_Click);
      // 
      // _OK
      // 
      this._OK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
      this._OK.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      this._OK.Location = new System.Drawing.Point(397, 9);
      this._OK.Margin = new System.Windows.Forms.Padding(3, 9, 3, 3);
      this._OK.Name = "_OK";
      this._OK.Size = new System.Drawing.Size(75, 23);
      this._OK.TabIndex = 1;
      this._OK.Text = "&OK";
      this._OK.UseVisualStyleBackColor = true;
      this._OK.Click += new System.EventHandler(this.Close);
      // 
      // _productNameTextBox
      // 
      this._productNameTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
              | System.Windows.Forms.AnchorStyles.Right)));
      this._productNameTextBox.BackColor = System.Drawing.SystemColors.Window;
      this._productNameTextBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
      this._productNameTextBox.Location = new System.Drawing.Point(88, 28);
      this._productNameTextBox.Margin = new System.Windows.Forms.Padding(0, 6, 3, 0);
      this._productNameTextBox.Name = "_productNameTextBox";
      this._productNameTextBox.ReadOnly = true;
      this._productNameTextBox.Size = new System.Drawing.Size(384, 13);
      this._productNameTextBox.TabIndex = 3;
      this._productNameTextBox.Text = "Product Name";
      // 
      // _productVersionTextBox
      // 
      this._productVersionTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
              | System.Windows.Forms.AnchorStyles.Right)));
      this._productVersionTextBox.BackColor = System.Drawing.SystemColors.Window;
      this._productVersionTextBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
      this._productVersionTextBox.Location = new System.Drawing.Point(88, 9);
      this._productVersionTextBox.Margin = new System.Windows.Forms.Padding(12, 12, 3, 0);
      this._productVersionTextBox.Name = "_productVersionTextBox";
      this._productVersionTextBox.ReadOnly = true;
      this._productVersionTextBox.Size = new System.Drawing.Size(384, 13);
      this._productVersionTextBox.TabIndex = 2;
      this._productVersionTextBox.Text = "Version";
      // 
      // _copyright
      // 
      this._copyright.AutoSize = true;
      this._copyright.Location = new System.Drawing.Point(88, 53);
      this._copyright.Margin = new System.Windows.Forms.Padding(0, 12, 3, 0);
      this._copyright.Name = "_copyright";
      this._copyright.Size = new System.Drawing.Size(249, 13);
      this._copyright.TabIndex = 4;
      this._copyright.Text = "Copyright © Cyotek Ltd, 2011-2022";
      // 
      // _footerPanel
      // 
      this._footerPanel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
              | System.Windows.Forms.AnchorStyles.Left)));
      this._footerPanel.Location = new System.Drawing.Point(9, 9);
      this._footerPanel.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
      this._footerPanel.Name = "_footerPanel";
      this._footerPanel.Size = new System.Drawing.Size(64, 349);
      this._footerPanel.TabIndex = 1;
      this._footerPanel.Paint += new System.Windows.Forms.PaintEventHandler(this.FooterPanel_Paint);
      // 
      // _headerFallback
      // 
      this._headerFallback.BackColor = System.Drawing.SystemColors.Control;
      this._headerFallback.Controls.Add(this._copyToClipboardButton);
      this._headerFallback.Controls.Add(this._helpLabel);
      this._headerFallback.Controls.Add(this._OK);
      this._headerFallback.Dock = System.Windows.Forms.DockStyle.Bottom;
      this._headerFallback.ForeColor = System.Drawing.SystemColors.ControlText;
      this._headerFallback.Location = new System.Drawing.Point(0, 370);
      this._headerFallback.Margin = new System.Windows.Forms.Padding(12, 12, 3, 3);
      this._headerFallback.Name = "_headerFallback";
      this._headerFallback.Size = new System.Drawing.Size(484, 91);
      this._headerFallback.TabIndex = 0;
      this._headerFallback.Paint += new System.Windows.Forms.PaintEventHandler(this.HeaderPanel_Paint);
      // 
      // _copyToClipboardButton
      // 
      this._copyToClipboardButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
      this._copyToClipboardButton.Location = new System.Drawing.Point(397, 38);
      this._copyToClipboardButton.Margin = new System.Windows.Forms.Padding(3, 9, 3, 3);
      this._copyToClipboardButton.Name = "_copyToClipboardButton";
      this._copyToClipboardButton.Size = new System.Drawing.Size(75, 23);
      this._copyToClipboardButton.TabIndex = 2;
      this._copyToClipboardButton.Text = "Copy";
      this._copyToClipboardButton.UseVisualStyleBackColor = true;
      this._copyToClipboardButton.Click += new System.EventHandler(this.CopyVersionInformation);
      // 
      // _helpLabel
      // 
      this._helpLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
              | System.Windows.Forms.AnchorStyles.Right)));
      this._helpLabel.Location = new System.Drawing.Point(12, 9);
      this._helpLabel.Margin = new System.Windows.Forms.Padding(3, 9, 6, 0);
      this._helpLabel.Name = "_helpLabel";
      this._helpLabel.Size = new System.Drawing.Size(376, 52);
      this._helpLabel.TabIndex = 0;
      this._helpLabel.Text = resources.GetString("_helpLabel.Text");
      // 
      // AboutDialog
      // 
      this.AcceptButton = this._OK;
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.BackColor = System.Drawing.SystemColors.Window;
      this.CancelButton = this._OK;
      this.ClientSize = new System.Drawing.Size(484, 461);
      this.Controls.Add(this._headerFallback);
      this.Controls.Add(this._footerPanel);
      this.Controls.Add(this._copyright);
      this.Controls.Add(this._productVersionTextBox);
      this.Controls.Add(this._productNameTextBox);
      this.Controls.Add(this._url2);
      this.Controls.Add(this._url1);
      this.ForeColor = System.Drawing.SystemColors.WindowText;
      this.Name = "AboutDialog";
      this.Text = "About";
      this._headerFallback.ResumeLayout(false);
      this.ResumeLayout(false);
      this.PerformLayout();

    }

    /// <summary>
    /// Centres the logo horizontally and lifts it off the bottom by the same gap. With panel width
    /// 64 and a 48-pixel logo, x is 8, so at height 349 it is drawn at (8, 293).
    /// </summary>
    private void DrawBitmap(Graphics graphics, Size size)
    {
      Bitmap image = _footer;

      if (image != null)
      {
        int width = _footer.Width;
        int height = _footer.Height;
        int x = (_footerPanel.Width - width) / 2;
        int y = size.Height - height;

        graphics.DrawImage(_footer, new Rectangle(x, y - x, width, height), new Rectangle(0, 0, width, height), GraphicsUnit.Pixel);
      }
    }

    private void DrawImage(Graphics graphics, Size size)
    {
      Image image = _header;

      if (image != null)
      {
        // The shift halves the spare width, and the result is also used as the top margin. A
        // 64-pixel panel and a 32-pixel image give (16, 16).
        int x = (size.Width - _header.Width) >> 1;

        graphics.DrawImage(_header, x, x);
      }
    }

    private void FooterPanel_Paint(object sender, PaintEventArgs e)
    {
      Graphics graphics = e.Graphics;
      Size size = _footerPanel.ClientSize;

      // A new brush is made on each paint and disposed in the finally block, even if filling
      // fails.
      Brush brush = new HatchBrush(HatchStyle.Percent50, Color.Black, Color.FromArgb(0, 0, 128));

      try
      {
        graphics.FillRectangle(brush, 0, 0, size.Width, size.Height);
      }
      finally
      {
        if (brush != null)
        {
          brush.Dispose();
        }
      }

      // The background has to be filled first, or it would cover both images.
      this.DrawBitmap(graphics, size);
      this.DrawImage(graphics, size);
    }

    private void HeaderPanel_Paint(object sender, PaintEventArgs e)
    {
      int width;

      Size size = _headerFallback.ClientSize;
      Graphics graphics = e.Graphics;

      width = size.Width;

      // A dark line over a light one gives an etched separator along the panel's top edge.
      graphics.DrawLine(SystemPens.ControlDark, 0, 0, width, 0);
      graphics.DrawLine(SystemPens.ControlLightLight, 0, 1, width, 1);
    }

    /// <summary>
    /// The lower link label opens this versions dialog instead of a web page.
    /// </summary>
    private void ShowVersions(object sender, EventArgs e)
    {
      using (Dialog dialog = new VersionsDialog())
      {
        dialog.Run();
      }
    }

    private void Url_Click(object sender, EventArgs e)
    {
      // Relies on the clicked control having a non-null Tag holding the address.
      ProcessHelpers.OpenUrl(((Control)sender).Tag.ToString());
    }

    #endregion Methods
  }
}
