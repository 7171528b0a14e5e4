/*
 * Lists loaded assemblies whose names carry a given prefix but fail the certificate check, so the
 * user can see which files caused the warning. InitializeComponent builds a list view, a status
 * label and an OK footer. The list is filled only after the form is first shown, through the base
 * PerformAction. Nothing clears it, so it reflects the assemblies loaded at that moment.
 */
using System;
using System.ComponentModel;
using System.Reflection;
using System.Windows.Forms;
using Cyotek.Security;
using Cyotek.Windows.Forms;
using Button = System.Windows.Forms.Button;
using ColumnHeader = System.Windows.Forms.ColumnHeader;
using GroupBox = Cyotek.Windows.Forms.GroupBox;
using Label = System.Windows.Forms.Label;
using ListView = Cyotek.Windows.Forms.ListView;

namespace Cyotek.ApplicationServices.Windows.Forms
{
  /// <summary>
  /// Shows the application assemblies that do not have a valid certificate.
  /// </summary>
  /// <seealso cref="Dialog" />
  /// <threadsafety static="true" instance="false"/>
  public class AssemblyCertificateFilesDialog : Dialog
  {
    #region Constants

    /// <summary>
    /// Compared case-insensitively with the start of each assembly's full name, which is the simple
    /// name followed by version, culture and public key token.
    /// </summary>
    private const string AssemblyNamePrefix = "ASSEMBLY_NAME_PREFIX";

    #endregion

    #region Instance Fields

    /// <summary>
    /// Required designer variable.
    /// </summary>
    private IContainer _components;

    private ColumnHeader _columnHeader;

    private ListView _filesView;

    private GroupBox _footer;

    private Button _okButton;

    private Label _statusLabel;

    #endregion

    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="AssemblyCertificateFilesDialog"/> class.
    /// </summary>
    public AssemblyCertificateFilesDialog()
    {
      this.InitializeComponent();
    }

    #endregion

    #region Instance Methods

    /// <inheritdoc/>
    protected override void OnShown(EventArgs e)
    {
      base.OnShown(e);

      // Filling the list here rather than in the constructor means the form is already on screen
      // while assemblies are scanned.
      base.PerformAction(this.UpdateAssemblies);
    }

    private void cmdOK_Click(object sender, EventArgs e)
    {
      this.DialogResult = DialogResult.Cancel;
      this.Close();
    }

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    /// <param name="disposing">
    ///   <c>true</c> if managed resources should be disposed; otherwise, <c>false</c>.</param>
    protected override void Dispose(bool disposing)
    {
        if (disposing && (this._components != null))
        {
          this._components.Dispose();
        }

        base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
      this._filesView = new ListView();
      this._columnHeader = new ColumnHeader();
      this._footer = new GroupBox();
      this._okButton = new Button();
      this._statusLabel = new Label();
      this._footer.SuspendLayout();
      this.SuspendLayout();

      this._filesView.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
      this._filesView.Columns.AddRange(new[] { this._columnHeader });
      this._filesView.FullRowSelect = true;
      this._filesView.Location = new System.Drawing.Point(12, 25);
      this._filesView.MultiSelect = false;
      this._filesView.Name = "_filesView";
      this._filesView.Size = new System.Drawing.Size(302, 252);
      this._filesView.TabIndex = 1;
      this._filesView.UseCompatibleStateImageBehavior = false;
      this._filesView.View = View.List;

      this._columnHeader.Text = "Files";
      this._columnHeader.Width = 240;

      this._footer.BackColor = System.Drawing.SystemColors.Control;
      this._footer.Controls.Add(this._okButton);
      this._footer.Dock = DockStyle.Bottom;
      this._footer.Location = new System.Drawing.Point(0, 292);
      this._footer.Margin = new Padding(3, 12, 3, 3);
      this._footer.Name = "_footer";
      this._footer.Size = new System.Drawing.Size(326, 48);
      this._footer.TabIndex = 3;
      this._footer.TabStop = false;

      this._okButton.Name = "_okButton";
      this._okButton.Size = new System.Drawing.Size(75, 23);
      this._okButton.TabIndex = 0;
      this._okButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
      this._okButton.DialogResult = DialogResult.Cancel;
      this._okButton.Location = new System.Drawing.Point(239, 13);
      this._okButton.Text = "OK";
      this._okButton.UseVisualStyleBackColor = true;
      this._okButton.Click += this.cmdOK_Click;

      this._statusLabel.AutoSize = true;
      this._statusLabel.Location = new System.Drawing.Point(9, 9);
      this._statusLabel.Name = "_sl";

      this._statusLabel.Size = new System.Drawing.Size(264, 13);
      this._statusLabel.TabIndex = 0;
      this._statusLabel.Text = "The following files have valid development certificates:";

      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = AutoScaleMode.Font;
      this.BackColor = System.Drawing.SystemColors.Window;
      this.CancelButton = this._okButton;
      this.ClientSize = new System.Drawing.Size(326, 340);
      this.Controls.Add(this._statusLabel);
      this.Controls.Add(this._footer);
      this.Controls.Add(this._filesView);
      this.ForeColor = System.Drawing.SystemColors.WindowText;
      this.Name = "AssemblyCertificateFilesDialog";
      this.Text = "Application Assemblies";
      this._footer.ResumeLayout(false);
      this.ResumeLayout(false);
      this.PerformLayout();
    }

    /// <summary>
    /// Scans every assembly loaded in the current application domain. An assembly is listed only if
    /// its full name starts with the prefix and the certificate check rejects it, so valid prefixed
    /// assemblies and unrelated ones are skipped.
    /// </summary>
    private void UpdateAssemblies()
    {
      Assembly[] assemblies;

      assemblies = AppDomain.CurrentDomain.GetAssemblies();

      for (int i = 0; i < assemblies.Length; i++)
      {
        Assembly assembly;

        assembly = assemblies[i];

        if (assembly.FullName.StartsWith(AssemblyNamePrefix, StringComparison.OrdinalIgnoreCase) && !Certificate.IsGenuineCyotek(assembly))
        {
          string path;

          path = assembly.Location;
          // The file name is shown while the full path is kept as the item key; for example, a
          // Location of C:\App\Foo.dll shows as Foo.dll with Name C:\App\Foo.dll.
          this._filesView.Items.Add(new ListViewItem
                                      {
                                        Text = System.IO.Path.GetFileName(path),
                                        Name = path
                                      });
        }
      }
    }

    #endregion
  }
}
