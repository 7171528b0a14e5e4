using System;
using System.Diagnostics;
using System.Reflection;
using System.Windows.Forms;
using Cyotek.IO;
using Cyotek.Windows.Forms.Properties;

namespace Cyotek.Windows.Forms
{
  public class VersionsDialog : Dialog
  {
    #region  Fields

    private ListView _lstAssemblies;

    private System.Windows.Forms.ColumnHeader _columnAssembly;

    private System.Windows.Forms.ColumnHeader _columnCommit;

    private System.Windows.Forms.ColumnHeader _columnCompany;

    private System.Windows.Forms.Button _btnCopy;

    private System.Windows.Forms.Button _btnOk;

    private System.Windows.Forms.Label _lblInformationalVersion;

    private System.Windows.Forms.ColumnHeader _columnFileVersion;

    private System.Windows.Forms.ColumnHeader _columnInformationalVersion;

    private System.Windows.Forms.ColumnHeader _columnLocation;

    #endregion Fields

    #region  Constructors

    public VersionsDialog()
    {
      this.InitializeComponent();
    }

    #endregion Constructors

    #region  Methods

    /// <summary>
    /// Font changes alter text widths, so columns are resized to their content; the null check
    /// covers calls made before InitializeComponent has created the list.
    /// </summary>
    protected override void OnFontChanged(EventArgs e)
    {
      base.OnFontChanged(e);

      if (_lstAssemblies != null)
      {
        _lstAssemblies.AutoResizeColumns(ColumnHeaderAutoResizeStyle.ColumnContent);
      }
    }

    protected override void OnLoad(EventArgs e)
    {
      base.OnLoad(e);

      if (!this.IsDesignTime())
      {
        // Translation is skipped when no language folders exist, leaving the designer captions;
        // the characters passed with two captions are used by TranslationServices.T.
        if (TranslationProvider.LanguageFoldersPresent)
        {
          TranslationServices.T(this, Resources.VersionsDialog_OnLoad_Title);
          TranslationServices.T(_btnCopy, Resources.VersionsDialog_OnLoad_Copy, 'c');
          TranslationServices.T(_columnAssembly, Resources.VersionsDialog_OnLoad_Assembly);
          TranslationServices.T(_columnCommit, Resources.VersionsDialog_OnLoad_Commit);
          TranslationServices.T(_lblInformationalVersion, Resources.VersionsDialog_OnLoad_ToCopyToTheClipboard, 'v');
          TranslationServices.T(_columnCompany, Resources.VersionsDialog_OnLoad_Company);
          TranslationServices.T(_columnFileVersion, Resources.VersionsDialog_OnLoad_FileVersion);
          TranslationServices.T(_columnInformationalVersion, Resources.VersionsDialog_OnLoad_InformationalVersion);
          TranslationServices.T(_columnLocation, Resources.VersionsDialog_OnLoad_Location);
          TranslationServices.T(_btnOk, Resources.Dialog_OnLoad_OKText);
        }
      }
    }

    /// <summary>
    /// Filling here rather than in the constructor means the list is built only when the dialog is
    /// actually displayed.
    /// </summary>
    protected override void OnShown(EventArgs e)
    {
      base.OnShown(e);
      this.RefreshList();
    }

    /// <summary>
    /// The item text fills the first column and each sub-item fills the next column in order, so
    /// the argument order decides which column shows each value.
    /// </summary>
    private void AddItem(string assemblyName, string fileVersion, string location, string hint, string copyright, string assemblyInformationalVersion, string assemblyCommit)
    {
      ListViewItem item;

      item = new ListViewItem
      {
        Text = assemblyName
      };

      item.SubItems.Add(fileVersion);
      item.SubItems.Add(location);
      item.SubItems.Add(copyright);
      item.SubItems.Add(assemblyInformationalVersion);
      item.SubItems.Add(assemblyCommit);
      item.ToolTipText = hint;
      _lstAssemblies.Items.Add(item);
    }

    private void _btnCancel_Click(object sender, EventArgs e)
    {
      this.Close();
    }

    private void _btnCopy_Click(object sender, EventArgs e)
    {
      _lstAssemblies.CopySelectionToClipboard();
    }

    /// <summary>
    /// Returns the element after the first element equal to hash, or null if there is none; the
    /// loop stops one short of the end so parts[i + 1] always exists. For parts "1", "h", "abc" and
    /// hash "h" it returns "abc".
    /// </summary>
    private string FindCommit(string[] parts, string hash)
    {
      string result;
      int i;

      result = null;

      for (i = 0; i < parts.Length - 1; i++)
      {
        if (string.Equals(hash, parts[i]))
        {
          result = parts[i + 1];
          break;
        }
      }

      return result;
    }

    private void InitializeComponent()
    {
      this._lstAssemblies = new ListView();
      this._columnAssembly = new System.Windows.Forms.ColumnHeader();
      this._columnFileVersion = new System.Windows.Forms.ColumnHeader();
      this._columnLocation = new System.Windows.Forms.ColumnHeader();
      this._columnCompany = new System.Windows.Forms.ColumnHeader();
      this._btnCopy = new System.Windows.Forms.Button();
      this._btnOk = new System.Windows.Forms.Button();
      this._lblInformationalVersion = new System.Windows.Forms.Label();
      this._columnInformationalVersion = new System.Windows.Forms.ColumnHeader();
      this._columnCommit = new System.Windows.Forms.ColumnHeader();
      this.SuspendLayout();
      // 
      // _lstAssemblies
      // 
      this._lstAssemblies.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
      this._lstAssemblies.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this._columnAssembly,
            this._columnFileVersion,
            this._columnCompany,
            this._columnLocation,
            this._columnInformationalVersion,
            this._columnCommit});
      this._lstAssemblies.FullRowSelect = true;
      this._lstAssemblies.HideSelection = false;
      this._lstAssemblies.Location = new System.Drawing.Point(12, 25);
      this._lstAssemblies.Name = "_lstAssemblies";
      this._lstAssemblies.ShowItemToolTips = true;
      this._lstAssemblies.Size = new System.Drawing.Size(760, 375);
      this._lstAssemblies.Sorting = SortOrder.Ascending;
      this._lstAssemblies.TabIndex = 1;
      this._lstAssemblies.UseCompatibleStateImageBehavior = false;
      this._lstAssemblies.View = System.Windows.Forms.View.Details;
      // 
      // _columnAssembly
      // 
      this._columnAssembly.Text = "Assembly";
      this._columnAssembly.Width = 240;
      // 
      // _columnFileVersion
      // 
      this._columnFileVersion.Text = "File version";
      this._columnFileVersion.Width = 100;
      // 
      // _columnLocation
      // 
      this._columnLocation.Text = "Location";
      this._columnLocation.Width = 240;
      // 
      // _columnCompany
      // 
      this._columnCompany.Text = "Compnay";
      this._columnCompany.Width = 140;
      // 
      // _btnCopy
      // 
      this._btnCopy.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
      this._btnCopy.BackColor = System.Drawing.SystemColors.Control;
      this._btnCopy.Location = new System.Drawing.Point(616, 406);
      this._btnCopy.Name = "_btnCopy";
      this._btnCopy.Size = new System.Drawing.Size(75, 23);
      this._btnCopy.TabIndex = 2;
      this._btnCopy.Text = "Copy all";
      this._btnCopy.UseVisualStyleBackColor = true;
      this._btnCopy.Click += new EventHandler(this._btnCopy_Click);
      // 
      // _btnOk
      // 
      this._btnOk.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
      this._btnOk.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      this._btnOk.Location = new System.Drawing.Point(697, 406);
      this._btnOk.Name = "_btnOk";
      this._btnOk.Size = new System.Drawing.Size(75, 23);
      this._btnOk.TabIndex = 3;
      this._btnOk.Text = "OK";
      this._btnOk.UseVisualStyleBackColor = true;
      this._btnOk.Click += new EventHandler(this._btnCancel_Click);
      // 
      // _lblInformationalVersion
      // 
      this._lblInformationalVersion.AutoSize = true;
      this._lblInformationalVersion.Location = new System.Drawing.Point(9, 9);
      this._lblInformationalVersion.Name = "_lblInformationalVersion";
      this._lblInformationalVersion.Size = new System.Drawing.Size(106, 13);
      this._lblInformationalVersion.TabIndex = 0;
      this._lblInformationalVersion.Text = "Assemblies loaded:";
      // 
      // _columnInformationalVersion
      // 
      this._columnInformationalVersion.Text = "Informational version";
      // 
      // _columnCommit
      // 
      this._columnCommit.Text = "Commit";
      // 
      // VersionsDialog
      // 
      this.AcceptButton = this._btnOk;
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = AutoScaleMode.Font;
      this.CancelButton = this._btnOk;
      this.ClientSize = new System.Drawing.Size(784, 441);
      this.Controls.Add(this._lblInformationalVersion);
      this.Controls.Add(this._btnOk);
      this.Controls.Add(this._btnCopy);
      this.Controls.Add(this._lstAssemblies);
      this.FormBorderStyle = FormBorderStyle.Sizable;
      this.Name = "VersionsDialog";
      this.SizeGripStyle = SizeGripStyle.Show;
      this.Text = "Loaded assemblies";
      this.ResumeLayout(false);
      this.PerformLayout();
    }

    private void RefreshList()
    {
      string startupPath;

      _lstAssemblies.BeginUpdate();

      startupPath = Application.StartupPath;
      // The runtime row comes first and has only a version, so all its other columns are blank.
      this.AddItem(Resources.VersionsDialog_RefreshList_ApplicationRuntime, Environment.Version.ToString(), null, null, null, null, null);

      AboutDialog.EnumerateAssemblies(assembly =>
        {
          try
          {
            string location;
            FileVersionInfo assemblyInfo;
            string fileVersion;
            string path;
            string hint;
            string copyright;
            string assemblyCommit;
            string[] parts;
            string assemblyInformationalVersion;
            string buildDate;

            // Reading version info or computing the relative path can throw for inaccessible or
            // malformed files; the catch below drops just that assembly.
            location = assembly.Location;
            assemblyInfo = FileVersionInfo.GetVersionInfo(location);
            path = Path.GetRelativeFileName(startupPath, location);
            hint = string.Concat(System.IO.Path.GetFileName(assembly.Location), Environment.NewLine, assemblyInfo.FileDescription, Environment.NewLine, Environment.NewLine, assemblyInfo.LegalCopyright);
            fileVersion = assemblyInfo.FileVersion;

            if (VersionHelper.Parse(assemblyInfo, out buildDate, out assemblyInformationalVersion) != null)
            {
              // A 40-character string with no dots is taken to be a bare commit hash and is shown
              // as the commit.
              if (assemblyInformationalVersion != null && assemblyInformationalVersion.Length == 40 && assemblyInformationalVersion.IndexOf('.') == -1)
              {
                // Sourcelink
                copyright = null;
                assemblyCommit = assemblyInformationalVersion;
              }
              else if (assemblyInformationalVersion != null && string.Equals(assemblyInfo.CompanyName, Resources.AboutDialog_GetProductName_Cyotek, StringComparison.OrdinalIgnoreCase))
              {
                parts = assemblyInformationalVersion.Split('.');
                assemblyCommit = this.FindCommit(parts, Resources.AboutDialog_GetProductVersion_UnoClockHash);
                copyright = this.FindCommit(parts, Resources.AboutDialog_GetProductVersion_UnoClockCopyrightDate);
              }
              else
              {
                copyright = null;
                assemblyCommit = null;
              }

              if (!string.IsNullOrEmpty(buildDate))
              {
                // A non-empty build date is appended to the file version text through the resource
                // strings.
                fileVersion = string.Concat(fileVersion, Resources.VersionsDialog_RefreshList_BuiltOn, buildDate, Resources.VersionsDialog_RefreshList__GMT_);
              }
            }
            else
            {
              copyright = null;
              assemblyCommit = null;
            }

            this.AddItem(assemblyInfo.FileDescription, fileVersion, assemblyInfo.CompanyName, hint, path, copyright, assemblyCommit);
          }
          catch
          {
            // could be because we can't access the file or something wrong with the binary itself; either way ignore
          }
        });

      // EndUpdate pairs with the BeginUpdate above, so all rows are drawn in one repaint.
      _lstAssemblies.EndUpdate();

      _lstAssemblies.AutoResizeColumns(ColumnHeaderAutoResizeStyle.HeaderSize);
    }

    #endregion Methods
  }
}
