/*
 * Collects menu, support and output settings into an EffectCompilerOptions and compiles UserCode
 * into a DLL on disk. The caller must set Options before the form loads, because OnLoad fills the
 * category list and then copies Options into the fields through LoadOptions. Build runs
 * ValidateFields, writes the fields back into the same Options instance and passes it to an
 * EffectCompiler. The dialog closes with OK only when compiling succeeds. The advanced options
 * dialog edits a clone, and its result is copied back and reloaded into the fields.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using Cyotek.Drawing.Imaging.Effects;
using Cyotek.GifAnimator.Extensions.EffectBuilder.Properties;

namespace Cyotek.GifAnimator.Extensions.EffectBuilder
{
  internal partial class MakeDialog : BaseForm
  {
    public MakeDialog()
    {
      this.InitializeComponent();
    }

    /// <summary>
    /// Shared with the caller and changed in place by Build and by the advanced options dialog. It
    /// must not be null when the form loads, since LoadOptions reads it.
    /// </summary>
    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public EffectCompilerOptions Options { get; set; }

    /// <summary>
    /// Source passed unchanged to the compiler; the dialog neither shows nor edits it.
    /// </summary>
    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public string UserCode { get; set; }

    protected override void OnLoad(EventArgs e)
    {
      IEnumerable<EffectCategory> categories;

      base.OnLoad(e);

      // Values at or below zero are left out, so the combo index is one less than the enum value.
      // Build and LoadOptions rely on the positive values running 1, 2, 3 without gaps.
      categories = from category in (EffectCategory[])Enum.GetValues(typeof(EffectCategory))
                   where category > 0
                   select category;

      foreach (EffectCategory category in categories)
      {
        this.categoryComboBox.Items.Add(category);
      }

      // Runs after the items exist, because LoadOptions selects the category by index.
      this.LoadOptions();
    }

    private void advancedOptionsLinkLabel_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
    {
      Cursor.Current = Cursors.WaitCursor;

      using (AdvancedBuildOptionsDialog dialog = new AdvancedBuildOptionsDialog())
      {
        // Working on a clone means Cancel leaves Options untouched. On OK the values are copied
        // into the existing instance and LoadOptions rewrites every field, replacing anything
        // typed here but not yet built.
        dialog.Options = this.Options.Clone();

        if (dialog.ShowDialog(this) == DialogResult.OK)
        {
          this.Options.CopyFrom(dialog.Options);
          this.LoadOptions();
        }
      }
    }

    private void browseButton_Click(object sender, EventArgs e)
    {
      SaveFileDialog dialog;

      dialog = new SaveFileDialog
      {
        Title = "Select Output DLL",
        DefaultExt = Resources.DllDefaultExtension,
        Filter = Resources.DllFileFilter,
        FileName = this.outputTextBox.Text
      };

      // The dialog was seeded with the current text so it opens on the typed path; the using
      // disposes it afterwards.
      using (FileDialog fileDialog = dialog)
      {
        if (fileDialog.ShowDialog(this) == DialogResult.OK)
        {
          this.outputTextBox.Text = fileDialog.FileName;
        }
      }
    }

    private void buildButton_Click(object sender, EventArgs e)
    {
      Cursor.Current = Cursors.WaitCursor;
      // Set to None so the form stays open after a failed validation or compile; only a successful
      // compile sets OK.
      this.DialogResult = DialogResult.None;

      if (this.ValidateFields())
      {
        try
        {
          // With no selection, Category keeps its earlier value; index 0 maps to value 1.
          if (this.categoryComboBox.SelectedIndex != -1)
          {
            this.Options.Category = (EffectCategory)this.categoryComboBox.SelectedIndex + 1;
          }
          this.Options.SubCategoryName = this.subCategoryComboBox.Text;
          this.Options.MenuText = this.menuTextTextBox.Text;
          this.Options.Author = this.authorTextBox.Text;
          // GetVersion and GetUri throw on malformed text. The catch below reports it, but the
          // values assigned above are already stored in Options.
          this.Options.Version = this.GetVersion();
          this.Options.WebsiteUri = this.GetUri();
          this.Options.FileName = this.outputTextBox.Text;

          // CreateDiskAssembly makes the compiler write the assembly to Options.FileName.
          EffectCompiler compiler = new EffectCompiler(this.Options)
          {
            CreateDiskAssembly = true,
            UserCode = this.UserCode
          };

          if (compiler.Compile())
          {
            MessageBox.Show(string.Format("DLL successfully built to {0}", this.Options.FileName), this.Text, MessageBoxButtons.OK, MessageBoxIcon.Information);
            DialogResult = DialogResult.OK;
            this.Close();
          }
          else
          {
            // Each compiler error becomes one line of the message.
            MessageBox.Show(string.Format("Compile failed.\n\n{0}", string.Join("\n", compiler.Errors.Select(err => CompilerErrorWrapper.GetString(err, err.Line)).ToArray())), this.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
          }
        }
        catch (Exception ex)
        {
          // GetBaseException shows the innermost cause instead of a wrapping exception.
          MessageBox.Show(string.Format("Failed to make DLL. {0}", ex.GetBaseException().Message), this.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
      }

      Cursor.Current = Cursors.Default;
    }

    private void cancelButton_Click(object sender, EventArgs e)
    {
      this.DialogResult = DialogResult.Cancel;
      this.Close();
    }

    private Uri GetUri()
    {
      // new Uri(string) needs an absolute URI, so a bare host name without a scheme throws
      // UriFormatException.
      return !string.IsNullOrEmpty(this.urlTextBox.Text) ? new Uri(this.urlTextBox.Text) : null;
    }

    private Version GetVersion()
    {
      // System.Version needs two to four numeric parts: "1.2" parses, while "1" or "1.x" throws.
      return !string.IsNullOrEmpty(this.versionTextBox.Text) ? new Version(this.versionTextBox.Text) : null;
    }

    private void LoadOptions()
    {
      // Category 0 gives index -1, which clears the selection; a value past the end of the list
      // throws.
      this.categoryComboBox.SelectedIndex = (int)this.Options.Category - 1;
      this.subCategoryComboBox.Text = this.Options.SubCategoryName;
      this.menuTextTextBox.Text = this.Options.MenuText;
      this.authorTextBox.Text = this.Options.Author;
      this.versionTextBox.Text = this.Options.Version != null ? this.Options.Version.ToString() : "1.0.0.0";
      this.urlTextBox.Text = this.Options.WebsiteUri != null ? this.Options.WebsiteUri.OriginalString : string.Empty;
      this.outputTextBox.Text = this.Options.FileName;
    }

    /// <summary>
    /// Stops at the first failing check (menu text, then output filename, then a usable directory)
    /// and reports it through ValidationError. A bare name such as effect.dll passes only when
    /// ScriptFileName has a directory, for example C:\fx\a.txt gives C:\fx. The filename itself is
    /// still stored in Options exactly as typed.
    /// </summary>
    private bool ValidateFields()
    {
      bool result;
      string dllFileName;

      result = false;
      dllFileName = this.outputTextBox.Text;

      if (string.IsNullOrEmpty(this.menuTextTextBox.Text))
      {
        this.ValidationError(this.menuTextTextBox, "Please enter the menu text.");
      }
      else if (string.IsNullOrEmpty(dllFileName))
      {
        this.ValidationError(this.outputTextBox, "Please enter or select the output DLL filename.");
      }
      else
      {
        string dllPath;

        dllPath = System.IO.Path.GetDirectoryName(dllFileName);

        if (string.IsNullOrEmpty(dllPath) && !string.IsNullOrEmpty(this.Options.ScriptFileName))
        {
          dllPath = System.IO.Path.GetDirectoryName(this.Options.ScriptFileName);
        }

        if (string.IsNullOrEmpty(dllPath))
        {
          this.ValidationError(this.outputTextBox, "Relative paths with an unsaved script are not permitted. Please either save the script and then build, or enter a fully qualified path.");
        }
        else
        {
          result = true;
        }
      }

      return result;
    }

    private void ValidationError(Control control, string message)
    {
      MessageBox.Show(message, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Information);

      // Hidden or disabled controls cannot take focus, so the message is shown without moving
      // focus.
      if (control.CanFocus)
      {
        control.Focus();
      }
    }
  }
}
