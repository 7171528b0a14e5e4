/*
 * Combines a text box that autocompletes file system paths with a browse button that opens a file
 * dialog. The control's Text is the inner text box's text, and changes typed there are raised
 * again as this control's TextChanged. ResizeButton sizes the button from its caption and font.
 * ResizeChildren then right-aligns the button, centres it vertically and stretches the text box
 * across the remaining width. Font or caption changes must call both in that order, because the
 * layout reads the button's size. While AutoSize is on, the control's height follows the taller of
 * the two children.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Windows.Forms;
using Cyotek.Windows.Forms.Editors.Design;

namespace Cyotek.Windows.Forms.Editors
{
  [DefaultProperty(nameof(Text))]
  [DefaultEvent(nameof(TextChanged))]
  [Designer(typeof(FileNameEditBoxDesigner))]
  internal sealed class FileNameEditBox : Control
  {
    #region Constructors

    public FileNameEditBox()
    {
      // The control is a container that cannot take focus itself, so focus goes to the text box or
      // the button.
      this.SetStyle(ControlStyles.ContainerControl, true);
      this.SetStyle(ControlStyles.Selectable, false);
      this._textBox = new TextBox
      {
        AutoCompleteMode = AutoCompleteMode.Suggest,
        AutoCompleteSource = AutoCompleteSource.FileSystem,
        MaxLength = 256,
      };
      this._button = new Button
      {
        Text = _defaultButtonText
      };
      this._button.Click += this.ButtonClickHandler;
      this._textBox.TextChanged += this.TextBoxTextChangedHandler;
      this.Controls.Add(this._textBox);
      this.Controls.Add(this._button);
      // The button is measured here so that it has a size before any layout reads it.
      this.ResizeButton();
      this.AutoSize = true;
    }

    #endregion

    #region Disposable

    protected override void Dispose(bool disposing)
    {
      if (disposing)
      {
        // Detaching the handlers comes before base disposal, which also disposes the children held
        // in Controls.
        this._button.Click -= this.ButtonClickHandler;
        this._textBox.TextChanged -= this.TextBoxTextChangedHandler;
      }

      base.Dispose(disposing);
    }

    #endregion

    #region Public Properties

    [DefaultValue(true)]
    [Browsable(true)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
    [EditorBrowsable(EditorBrowsableState.Advanced)]
    public override bool AutoSize
    {
      get { return base.AutoSize; }
      set { base.AutoSize = value; }
    }

    [Category("Behavior")]
    [DefaultValue(null)]
    public string ButtonText
    {
      get { return this._buttonText; }
      set
      {
        // string.Equals treats two nulls as equal, so setting the same caption again does not
        // trigger a relayout.
        if (!string.Equals(this._buttonText, value))
        {
          this._buttonText = value;
          // A null ButtonText shows the default "..." caption, while the getter still returns
          // null, which matches DefaultValue(null).
          this._button.Text = value ?? _defaultButtonText;
          this.ResizeButton();
          this.ResizeChildren();
        }
      }
    }

    [Category("Behavior")]
    [DefaultValue(null)]
    public string DefaultExt
    {
      get { return this._defaultExt; }
      set
      {
        this._defaultExt = value;
      }
    }

    [Category("Behavior")]
    [DefaultValue(null)]
    public string DialogTitle
    {
      get { return this._dialogTitle; }
      set { this._dialogTitle = value; }
    }

    [Category("Behavior")]
    [DefaultValue(null)]
    public string Filter
    {
      get { return this._filter; }
      set { this._filter = value; }
    }

    [Category("Behavior")]
    [DefaultValue(null)]
    public string InitialDirectory
    {
      get { return this._initialDirectory; }
      set { this._initialDirectory = value; }
    }

    public override string Text
    {
      get { return this._textBox.Text; }
      set
      {
        this._textBox.Text = value;

        // Text set while the box has focus ends up fully selected, so typing replaces the whole
        // path.
        if (this._textBox.Focused)
        {
          this._textBox.SelectAll();
        }
      }
    }

    #endregion

    #region Overridden Methods

    protected override void OnFontChanged(EventArgs e)
    {
      base.OnFontChanged(e);

      // The button is resized before the layout, because ResizeChildren positions the text box
      // from the button's width.
      this.ResizeButton();
      this.ResizeChildren();
    }

    protected override void OnResize(EventArgs e)
    {
      base.OnResize(e);
      // Each resize lays out the children again. With AutoSize on, this includes setting the
      // height, which raises another resize that settles once the height no longer changes.
      this.ResizeChildren();
    }

    #endregion

    #region Private Event Handlers

    private void ButtonClickHandler(object sender, EventArgs e)
    {
      FileDialog dialog;

      dialog = new OpenFileDialog
      {
        Filter = this._filter,
        DefaultExt = this._defaultExt,
        Title = this._dialogTitle
      };

      using (dialog)
      {
        // The dialog receives the current text and the initial directory before it is shown.
        dialog.SetFileName(this.Text, this._initialDirectory);

        // The form that holds this control is passed as the dialog's owner.
        if (dialog.ShowDialog(this.FindForm()) == DialogResult.OK)
        {
          // The choice is assigned through Text, so the text box updates and TextChanged is raised
          // through the text box handler.
          this.Text = dialog.FileName;
        }
      }
    }

    private void ResizeButton()
    {
      Size size;

      size = TextRenderer.MeasureText(this._button.Text, this.Font);

      // Pads the measured caption by 12 in width and 10 in height; for example, a caption
      // measuring 17x15 gives a 29x25 button.
      this._button.Width = size.Width + 12;
      this._button.Height = size.Height + 10;
    }

    private void ResizeChildren()
    {
      // Layout can be requested before the constructor has created both children, so it is skipped
      // until they exist.
      if (this._textBox != null && this._button != null)
      {
        Size size;

        size = this.ClientSize;

        // The button sits flush right and is centred vertically; for example, with a 200x25 client
        // area and a 29x25 button, it is placed at (171, 0).
        this._button.Location = new Point(size.Width - this._button.Width, (size.Height - this._button.Height) / 2);        
        // Only X, Y and Width are set, so the text box keeps its own height. It ends at the
        // button's left edge minus the button's left margin; with a margin of 3 in the example
        // above, it is 168 wide.
        this._textBox.SetBounds(0, 0, this._button.Left - this._button.Margin.Left, 0, BoundsSpecified.X | BoundsSpecified.Y | BoundsSpecified.Width);

        if (this.AutoSize)
        {
          // In auto-size mode the control is exactly as tall as its taller child.
          this.Height = Math.Max(this._textBox.Height, this._button.Height);
        }
      }
    }

    private void TextBoxTextChangedHandler(object sender, EventArgs e)
    {
      // Passes the text box's change on to listeners of this control.
      this.OnTextChanged(e);
    }

    #endregion

    #region Fields

    private readonly Button _button;
    private const string _defaultButtonText = "...";
    private readonly TextBox _textBox;
    private string _defaultExt;
    private string _dialogTitle;
    private string _filter;
    private string _initialDirectory;
    /// <summary>
    /// Holds the caption exactly as set, including null, while the button shows the default text in
    /// that case.
    /// </summary>
    private string _buttonText;

    #endregion
  }
}
