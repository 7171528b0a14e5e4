/*
 * Lets the user edit an effect's source in a rich text box, colour it line by line, preview it on
 * an image and pass it to MakeDialog for building. Each text change recolours only the line under
 * the caret, and the _highlighting flag stops the RTF replacement, which itself changes the text,
 * from starting another recolour. Preview compiles the current text in memory through
 * EffectCompiler and runs the first Effect type it finds on PreviewImage. Open and Save keep the
 * script path in the shared options, which also sets the window title.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Cyotek.Drawing.Imaging.Effects;
using Cyotek.GifAnimator.ApplicationServices;
using File = System.IO.File;

namespace Cyotek.GifAnimator.Extensions.EffectBuilder
{
  /// <summary>
  /// Edits the code of an effect, previews it on an image and builds it into a DLL through
  /// <see cref="MakeDialog"/>.
  /// </summary>
  internal sealed class EffectBuilderDialog : BaseForm
  {
    #region Constants

    /// <summary>
    /// Only the members of the class: EffectCompiler wraps them in an Effect subclass. The sample
    /// inverts each colour channel, so A 255, R 10, G 200, B 0 becomes 255, 245, 55, 255.
    /// </summary>
    private const string DefaultCode = "public override void Render(EffectConfigToken token, ImageData src, ImageData dst, Rectangle rect, CancellationToken cancellationToken)\n{\n  for (int y = rect.Top; y < rect.Bottom; y++)\n  {\n    for (int x = rect.Left; x < rect.Right; x++)\n    {\n      ArgbColor color;\n\n      // invert the colours, keeping the alpha\n      color = src[x, y];\n      dst[x, y] = ArgbColor.FromArgb(color.A, (byte)(255 - color.R), (byte)(255 - color.G), (byte)(255 - color.B));\n    }\n  }\n}\n";

    private const string ScriptFilter = "C# Files (*.cs)|*.cs|All Files (*.*)|*.*";

    #endregion

    #region Fields

    private readonly RichTextBox _codeTextBox;

    private readonly ListBox _errorsListBox;

    private readonly CSharpSyntaxHighlighter _highlighter;

    private readonly EffectCompilerOptions _options;

    private readonly PictureBox _previewPictureBox;

    /// <summary>
    /// True while code itself rewrites the text box, so the TextChanged handler does not start
    /// another highlight.
    /// </summary>
    private bool _highlighting;

    #endregion

    #region Constructors

    public EffectBuilderDialog()
    {
      ToolStrip toolStrip;
      SplitContainer splitContainer;

      this._options = new EffectCompilerOptions();
      this._highlighter = new CSharpSyntaxHighlighter();

      this._codeTextBox = new RichTextBox { Dock = DockStyle.Fill, AcceptsTab = true, WordWrap = false, DetectUrls = false, Font = this._highlighter.Font };
      this._codeTextBox.TextChanged += this.CodeTextBoxTextChangedHandler;
      this._previewPictureBox = new PictureBox { Dock = DockStyle.Fill, SizeMode = PictureBoxSizeMode.Zoom };
      this._errorsListBox = new ListBox { Dock = DockStyle.Bottom, Height = 80, IntegralHeight = false };

      splitContainer = new SplitContainer { Dock = DockStyle.Fill, SplitterDistance = 420 };
      splitContainer.Panel1.Controls.Add(this._codeTextBox);
      splitContainer.Panel2.Controls.Add(this._previewPictureBox);

      toolStrip = new ToolStrip();
      toolStrip.Items.Add("&Open...", null, this.OpenClickHandler);
      toolStrip.Items.Add("&Save...", null, this.SaveClickHandler);
      toolStrip.Items.Add("&Preview", null, this.PreviewClickHandler);
      toolStrip.Items.Add("&Make DLL...", null, this.MakeClickHandler);

      this.Controls.Add(splitContainer);
      this.Controls.Add(this._errorsListBox);
      this.Controls.Add(toolStrip);
      this.ClientSize = new Size(720, 480);
      this.StartPosition = FormStartPosition.CenterParent;
      this.Text = "Effect Builder";

      this.SetCode(DefaultCode);
    }

    /// <summary>
    /// Built DLLs go to the host's effects folder by default, where it loads them on its next
    /// start.
    /// </summary>
    public EffectBuilderDialog(IAnimatorApplication application)
      : this()
    {
      this._options.FileName = Path.Combine(application.StartupPath, @"Plugins\Effects", "UserEffect.dll");
    }

    #endregion

    #region Properties

    /// <summary>
    /// Set by the caller before the dialog is shown; when it is null, Preview only compiles and
    /// reports success.
    /// </summary>
    public Bitmap PreviewImage { get; set; }

    #endregion

    #region Methods

    protected override void OnShown(EventArgs e)
    {
      base.OnShown(e);

      this._previewPictureBox.Image = this.PreviewImage;
      this.HighlightAll();
    }

    private void CodeTextBoxTextChangedHandler(object sender, EventArgs e)
    {
      if (!this._highlighting)
      {
        // SelectionStart sits on the line just edited, so only that line is recoloured on each
        // keystroke.
        this.HighlightLine(this._codeTextBox.GetLineFromCharIndex(this._codeTextBox.SelectionStart));
      }
    }

    private void HighlightAll()
    {
      for (int i = 0; i < this._codeTextBox.Lines.Length; i++)
      {
        this.HighlightLine(i);
      }
    }

    /// <summary>
    /// Replaces the line with the highlighter's coloured copy, keeping the caret where it was.
    /// </summary>
    private void HighlightLine(int index)
    {
      string[] lines;

      lines = this._codeTextBox.Lines;

      // Out-of-range indexes and empty lines are skipped, since there is nothing to select or
      // replace.
      if (index >= 0 && index < lines.Length && lines[index].Length != 0)
      {
        int caret;
        string rtf;

        this._highlighting = true;
        // Selecting the line moves the caret, so its position is saved first and restored at the
        // end.
        caret = this._codeTextBox.SelectionStart;
        // Without the closing paragraph mark the line is replaced and no line break is added.
        rtf = this._highlighter.FormatLine(lines[index]);
        rtf = rtf.Remove(rtf.LastIndexOf(@"\par", StringComparison.Ordinal), 4);
        // The selection covers the line's text without its line break, so the break survives the
        // replacement.
        this._codeTextBox.Select(this._codeTextBox.GetFirstCharIndexFromLine(index), lines[index].Length);
        this._codeTextBox.SelectedRtf = rtf;
        this._codeTextBox.Select(caret, 0);
        this._highlighting = false;
      }
    }

    private void MakeClickHandler(object sender, EventArgs e)
    {
      // The dialog gets the shared options object itself together with the current text.
      using (MakeDialog dialog = new MakeDialog { Options = this._options, UserCode = this._codeTextBox.Text })
      {
        dialog.ShowDialog(this);
      }
    }

    private void OpenClickHandler(object sender, EventArgs e)
    {
      using (OpenFileDialog dialog = new OpenFileDialog { Filter = ScriptFilter })
      {
        if (dialog.ShowDialog(this) == DialogResult.OK)
        {
          // Stored before SetCode so the new title shows this file's name, and Save offers it next
          // time.
          this._options.ScriptFileName = dialog.FileName;
          this.SetCode(File.ReadAllText(dialog.FileName));
        }
      }
    }

    /// <summary>
    /// Compiles in memory and renders the preview image through the compiled effect; errors are
    /// listed instead.
    /// </summary>
    private void PreviewClickHandler(object sender, EventArgs e)
    {
      EffectCompiler compiler;

      Cursor.Current = Cursors.WaitCursor;
      this._errorsListBox.Items.Clear();
      // CreateDiskAssembly is left false, so the preview build stays in memory and writes no DLL.
      compiler = new EffectCompiler(this._options) { UserCode = this._codeTextBox.Text };

      if (!compiler.Compile())
      {
        // error.Line already counts from the first line of the user's code because of the #line
        // directive EffectCompiler adds.
        this._errorsListBox.Items.AddRange(compiler.Errors.Select(error => CompilerErrorWrapper.GetString(error, error.Line)).ToArray<object>());
      }
      else if (this.PreviewImage != null)
      {
        Effect effect;

        // An effect that fails while it runs shows its error where the build errors go.
        try
        {
          // Takes the first type in the assembly that is assignable to Effect and creates it
          // through its parameterless constructor, which the generated class declares.
          effect = (Effect)Activator.CreateInstance(compiler.CompiledAssembly.GetTypes().First(type => typeof(Effect).IsAssignableFrom(type)));
          // The input is always PreviewImage, never the result shown before, and the effect gets a
          // fresh default token from its own CreateToken.
          this._previewPictureBox.Image = new EffectProcessor().ApplyEffect(this.PreviewImage, effect, effect.CreateToken(), CancellationToken.None).ToBitmap();
        }
        catch (Exception ex)
        {
          // GetBaseException unwraps wrappers such as the TargetInvocationException that Activator
          // raises for a throwing constructor, so the inner message is shown.
          this._errorsListBox.Items.Add(ex.GetBaseException().Message);
        }
      }
      else
      {
        // With no image to preview on, a successful build is the only result.
        this._errorsListBox.Items.Add("Compiled successfully.");
      }

      Cursor.Current = Cursors.Default;
    }

    private void SaveClickHandler(object sender, EventArgs e)
    {
      // Prefilled with the last opened or saved script, so a repeat save defaults to the same
      // file.
      using (SaveFileDialog dialog = new SaveFileDialog { Filter = ScriptFilter, DefaultExt = "cs", FileName = this._options.ScriptFileName })
      {
        if (dialog.ShowDialog(this) == DialogResult.OK)
        {
          this._options.ScriptFileName = dialog.FileName;
          File.WriteAllText(dialog.FileName, this._codeTextBox.Text);
        }
      }
    }

    private void SetCode(string code)
    {
      // Assigning Text raises TextChanged; the flag keeps that from colouring a single line of the
      // new code.
      this._highlighting = true;
      this._codeTextBox.Text = code;
      this._highlighting = false;

      // Mono's RichTextBox takes RTF only once its window exists; OnShown highlights the first code.
      if (this._codeTextBox.IsHandleCreated)
      {
        this.HighlightAll();
      }

      // The title shows the script's file name once one has been opened or saved, otherwise only
      // the base title.
      this.Text = "Effect Builder" + (this._options.ScriptFileName != null ? " - " + Path.GetFileName(this._options.ScriptFileName) : string.Empty);
    }

    #endregion
  }
}
