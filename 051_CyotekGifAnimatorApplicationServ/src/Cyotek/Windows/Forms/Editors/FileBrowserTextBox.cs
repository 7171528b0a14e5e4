/*
 * Combines a text box and a browse button into one control for entering a file path, either by
 * typing it or by picking it in an open-file dialog. The text box supplies the control's Text and
 * TextChanged. The button is sized from its caption and the font, and is pinned to the right edge.
 * Changes to the font, the caption or the size re-run sizing and layout, and with AutoSize the
 * control's height follows its children.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Cyotek.Windows.Forms.Editors
{
  [System.ComponentModel.DefaultProperty(nameof(FileBrowserTextBox.Text)),
   System.ComponentModel.DefaultEvent(nameof(FileBrowserTextBox.TextChanged)),
   System.ComponentModel.Designer(typeof(Design.FileBrowserDesigner))]
  internal sealed class FileBrowserTextBox : Control
  {
    #region Public Properties

    #region Behavior

    /// <summary>
    /// Overridden only so the designer shows and serializes AutoSize with a default of true,
    /// matching the constructor.
    /// </summary>
    [System.ComponentModel.DefaultValue(true),
     System.ComponentModel.Browsable(true),
     System.ComponentModel.DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Visible),
     System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Advanced)]
    public override bool AutoSize
    {
      get { return base.AutoSize; }
      set { base.AutoSize = value; }
    }

    [System.ComponentModel.Category("Behavior"),
     System.ComponentModel.DefaultValue(null)]
    public string DefaultExtension
    {
      get { return this._defaultExt; }
      set { this._defaultExt = value; }
    }

    [System.ComponentModel.Category("Behavior"),
     System.ComponentModel.DefaultValue(null)]
    public string DialogTitle
    {
      get { return this._dialogTitle; }
      set { this._dialogTitle = value; }
    }

    [System.ComponentModel.Category("Behavior"),
     System.ComponentModel.DefaultValue(null)]
    public string FileFilter
    {
      get { return this._dialogFilter; }
      set { this._dialogFilter = value; }
    }

    /// <summary>
    /// Stored in _initialDirectory, which is passed as the second argument to SetFileName when the
    /// dialog opens.
    /// </summary>
    [System.ComponentModel.Category("Behavior"),
     System.ComponentModel.DefaultValue(null)]
    public string DefaultFileName
    {
      get { return this._initialDirectory; }
      set { this._initialDirectory = value; }
    }

    [System.ComponentModel.Category("Behavior"),
     System.ComponentModel.DefaultValue(null)]
    public string ButtonText
    {
      get { return this._buttonText; }
      set
      {
        bool dirty;

        // Only a real change re-measures and re-lays out; string.Equals treats two nulls as equal.
        dirty = !string.Equals(this._buttonText, value);

        if (dirty)
        {
          this._buttonText = value;
          // A null value falls back to the resource caption, not the constructor's "..." default.
          this._browseButton.Text = value ?? Resources.Button_Browse;
          this.SetButtonAndTextSize();
          this.PositionComponents();
        }
      }
    }

    #endregion Behavior

    public override string Text
    {
      get { return this._filenameTextBox.Text; }
      set
      {
        this._filenameTextBox.Text = value;

        // When the box has focus, a newly set path, such as one picked in the dialog, is left
        // highlighted so it can be overtyped.
        if (this._filenameTextBox.Focused)
        {
          this._filenameTextBox.SelectAll();
        }
      }
    }

    #endregion Public Properties

    #region Instance Fields

    private readonly Button _browseButton;

    private const string DEFAULT_BUTTON_TEXT = "...";

    private readonly TextBox _filenameTextBox;

    private string _defaultExt;

    private string _dialogFilter;

    private string _dialogTitle;

    private string _initialDirectory;

    private string _buttonText;

    #endregion Instance Fields

    #region Constructors

    public FileBrowserTextBox()
    {
      // As a non-selectable container, the control hands focus to its child text box and button.
      this.SetStyle(ControlStyles.ContainerControl, true);
      this.SetStyle(ControlStyles.Selectable, false);

      this._filenameTextBox = new TextBox
      {
        AutoCompleteMode = AutoCompleteMode.Suggest,
        AutoCompleteSource = AutoCompleteSource.FileSystem,
        MaxLength = 256
      };

      this._browseButton = new Button
      {
        Text = DEFAULT_BUTTON_TEXT
      };

      this._browseButton.Click += this.BrowseButton_Click;
      this._filenameTextBox.TextChanged += this.FilenameTextBox_TextChanged;
      this.Controls.Add(this._filenameTextBox);
      this.Controls.Add(this._browseButton);
      this.SetButtonAndTextSize();
      this.AutoSize = true;
    }

    #endregion Constructors

    #region Methods

    protected override void Dispose(bool disposing)
    {
      if (disposing)
      {
        this._browseButton.Click -= this.BrowseButton_Click;
        this._filenameTextBox.TextChanged -= this.FilenameTextBox_TextChanged;
      }

      base.Dispose(disposing);
    }

    protected override void OnFontChanged(EventArgs e)
    {
      base.OnFontChanged(e);

      // A new font changes the button's measured size, so sizing must run before positioning.
      this.SetButtonAndTextSize();
      this.PositionComponents();
    }

    protected override void OnResize(EventArgs e)
    {
      base.OnResize(e);

      this.PositionComponents();
    }

    private void BrowseButton_Click(object sender, EventArgs e)
    {
      // Filter, default extension and title come straight from the Behavior properties, and the
      // dialog is disposed when the block ends.
      using (FileDialog dialog = new OpenFileDialog
      {
        Filter = this._dialogFilter,
        DefaultExt = this._defaultExt,
        Title = this._dialogTitle
      })
      {
        dialog.SetFileName(this.Text, this._initialDirectory);

        if (dialog.ShowDialog(this.FindForm()) == DialogResult.OK)
        {
          // Text changes only on an OK result, and that change raises TextChanged through the
          // inner text box.
          this.Text = dialog.FileName;
        }
      }
    }

    private void FilenameTextBox_TextChanged(object sender, EventArgs e)
    {
      // Re-raises the inner text box change as this control's own TextChanged, the designer's
      // default event.
      this.OnTextChanged(e);
    }

    private void SetButtonAndTextSize()
    {
      Size suggestedSize;

      suggestedSize = TextRenderer.MeasureText(this._browseButton.Text, this.Font);

      // Adds 12 by 10 pixels around the measured caption; for example, a caption measuring 15 by
      // 13 gives a 27 by 23 button.
      this._browseButton.Width = suggestedSize.Width + 12;
      this._browseButton.Height = suggestedSize.Height + 10;
    }

    private void PositionComponents()
    {
      // Skips layout for any call that arrives before the constructor has created both child
      // controls.
      if (this._browseButton != null && this._filenameTextBox != null)
      {
        Size size;

        size = this.ClientSize;

        // Right-aligns the button and centres it vertically; a 200 by 27 client area with a 27 by
        // 23 button puts it at (173, 2).
        this._browseButton.Location = new Point(size.Width - this._browseButton.Width, (size.Height - this._browseButton.Height) / 2);
        // Only X, Y and Width are set, so the text box keeps its own height; in the example above,
        // with a left margin of 3, its width is 170.
        this._filenameTextBox.SetBounds(0, 0, this._browseButton.Left - this._browseButton.Margin.Left, 0, BoundsSpecified.X | BoundsSpecified.Y | BoundsSpecified.Width);

        if (this.AutoSize)
        {
          // The auto-sized height is that of the taller child, for example max(20, 23) = 23, so
          // neither child is clipped.
          this.Height = Math.Max(this._filenameTextBox.Height, this._browseButton.Height);
        }
      }
    }

    #endregion Methods
  }
}
