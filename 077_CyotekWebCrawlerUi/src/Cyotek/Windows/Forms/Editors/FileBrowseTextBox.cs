using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.Design;

using Cyotek.Windows.Forms.Editors.Design;

namespace Cyotek.Windows.Forms.Editors
{
  /// <summary>Provides a textbox control with an attached button</summary>
  [DefaultEvent("TextChanged")]
  [DefaultProperty("Text")]
  [Designer(typeof(FileBrowseTextBoxDesigner))]
  internal sealed class FileBrowseTextBox : Control
  {
    private readonly Button _button;

    private const string _DEFAULT_BUTTONTEXT = "...";

    private readonly TextBox _textBox;

    private string _defaultExtension;

    private string _dialogTitle;

    private string _dialogFilter;

    private string _initialFilePath;

    private string _buttonText;

    /// <summary>Gets or sets a value indicating whether the control should resize itself to accomodate its contents.</summary>
    /// <returns>true if the control automatically resizes; otherwise, false. The default is false.</returns>
    [EditorBrowsable(EditorBrowsableState.Advanced)]
    [DefaultValue(true)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
    [Browsable(true)]
    public override bool AutoSize
    {
      get
      {
        return base.AutoSize;
      }
      set
      {
        base.AutoSize = value;
      }
    }

    /// <summary>Gets or sets the default extension to use when showing the file dialog.</summary>
    /// <value>The default extension.</value>
    [DefaultValue(null)]
    [Category("Behavior")]
    public string DefaultExtension
    {
      get
      {
        return _defaultExtension;
      }
      set
      {
        _defaultExtension = value;
      }
    }

    /// <summary>Gets or sets the title to use when showing the file dialog.</summary>
    /// <value>The title.</value>
    [DefaultValue(null)]
    [Category("Behavior")]
    public string DialogTitle
    {
      get
      {
        return _dialogTitle;
      }
      set
      {
        _dialogTitle = value;
      }
    }

    /// <summary>Gets or sets the filter to use when showing the file dialog.</summary>
    /// <value>The filter.</value>
    [DefaultValue(null)]
    [Category("Behavior")]
    public string DialogFilter
    {
      get
      {
        return _dialogFilter;
      }
      set
      {
        _dialogFilter = value;
      }
    }

    /// <summary>Gets or sets the file path used to initialize the file dialog.</summary>
    /// <value>The initial file path.</value>
    [DefaultValue(null)]
    [Category("Behavior")]
    public string InitialFilePath
    {
      get
      {
        return _initialFilePath;
      }
      set
      {
        _initialFilePath = value;
      }
    }

    /// <summary>Gets or sets the text displayed on the button.</summary>
    /// <value>The button text.</value>
    [Category("Behavior")]
    [DefaultValue(null)]
    public string ButtonText
    {
      get
      {
        return _buttonText;
      }
      set
      {
        // An unchanged value returns early so the button is not remeasured and the layout is not
        // redone.
        bool flag = string.Equals(_buttonText, value);
        if (flag)
        {
          return;
        }
        _buttonText = value;
        // A null value shows the default "..." rather than an empty button, while ButtonText
        // itself still reports null.
        _button.Text = ((value == null) ? "..." : value);
        UpdateButton();
        UpdateLayout();
      }
    }

    /// <summary>Gets or sets the text associated with this control.</summary>
    /// <returns>The text associated with this control.</returns>
    public override string Text
    {
      get
      {
        return _textBox.Text;
      }
      set
      {
        _textBox.Text = value;
        if (_textBox.Focused)
        {
          _textBox.SelectAll();
        }
      }
    }

    /// <summary>Initializes a new instance of the <see cref="T:Cyotek.Windows.Forms.Editors.FileBrowseTextBox"></see> class.</summary>
    public FileBrowseTextBox()
    {
      // As a container with no selectable surface of its own, focus passes to the child text box
      // or button.
      SetStyle(ControlStyles.ContainerControl, true);
      SetStyle(ControlStyles.Selectable, false);
      _textBox = new TextBox
      {
        AutoCompleteMode = AutoCompleteMode.Suggest,
        AutoCompleteSource = AutoCompleteSource.FileSystem,
        MaxLength = 256
      };
      _button = new Button
      {
        Text = "..."
      };
      _button.Click += OnButtonClick;
      _textBox.TextChanged += OnTextBoxTextChanged;
      Controls.Add(_textBox);
      Controls.Add(_button);
      UpdateButton();
      // AutoSize is switched on last, through the base property, after both children exist and the
      // button is sized.
      base.AutoSize = true;
    }

    #pragma warning disable S2953

    /// <summary>Releases the unmanaged resources used by the <see cref="T:System.Windows.Forms.Control"></see> and its child controls and optionally releases the managed resources.</summary>
    /// <param name="disposing">true to release both managed and unmanaged resources; false to release only unmanaged resources.</param>
    protected override void Dispose(bool disposing)
    {
      if (disposing)
      {
        // The handlers are detached before the base class disposes the child controls.
        _button.Click -= OnButtonClick;
        _textBox.TextChanged -= OnTextBoxTextChanged;
      }
      base.Dispose(disposing);
    }

    #pragma warning restore S2953

    /// <summary>Raises the <see cref="E:System.Windows.Forms.Control.FontChanged"></see> event.</summary>
    /// <param name="e">An <see cref="T:System.EventArgs"></see> that contains the event data.</param>
    protected override void OnFontChanged(EventArgs e)
    {
      base.OnFontChanged(e);
      // A font change alters the measured button text, so the button is resized before the layout
      // is redone.
      UpdateButton();
      UpdateLayout();
    }

    /// <summary>Raises the <see cref="E:System.Windows.Forms.Control.Resize"></see> event.</summary>
    /// <param name="e">An <see cref="T:System.EventArgs"></see> that contains the event data.</param>
    protected override void OnResize(EventArgs e)
    {
      base.OnResize(e);
      UpdateLayout();
    }

    private void OnButtonClick(object sender, EventArgs e)
    {
      FileDialog fileDialog = new OpenFileDialog
      {
        Filter = _dialogFilter,
        DefaultExt = _defaultExtension,
        Title = _dialogTitle
      };
      try
      {
        // The current text takes part in picking the dialog's starting file, alongside
        // InitialFilePath.
        fileDialog.SetFileName(Text, _initialFilePath);
        // Owning the dialog by the containing form keeps it modal to that window.
        if (fileDialog.ShowDialog(FindForm()) == DialogResult.OK)
        {
          // Assigning through Text selects the new path when the text box has focus.
          Text = fileDialog.FileName;
        }
      }
      finally
      {
        if (fileDialog != null)
        {
          fileDialog.Dispose();
        }
      }
    }

    private void UpdateButton()
    {
      // Measured with the control's font rather than the button's, so the button grows with this
      // control's font.
      Size size = TextRenderer.MeasureText(_button.Text, Font);
      // For example, text measuring 15 by 23 gives a button 27 wide and 33 high.
      _button.Height = size.Height + 10;
      _button.Width = size.Width + 12;
    }

    private void UpdateLayout()
    {
      // The base constructor can raise resize or font events before the child fields are assigned,
      // so layout must tolerate null children.
      if (_button == null)
      {
        return;
      }
      if (_textBox == null)
      {
        return;
      }
      Size size = ClientSize;
      // The button is pinned to the right edge and centred vertically; with a 100-pixel-high
      // client and a 33-pixel button, its top sits at 33.
      _button.Location = new Point(size.Width - _button.Width, (size.Height - _button.Height) / 2);
      // Only X, Y and Width are applied, so the text box keeps the height it takes from its font
      // and stops at the button's left margin.
      _textBox.SetBounds(0, 0, _button.Left - _button.Margin.Left, 0, BoundsSpecified.X | BoundsSpecified.Y | BoundsSpecified.Width);
      if (AutoSize)
      {
        // With AutoSize, the control's height follows whichever child is taller, so it cannot be
        // stretched vertically.
        Height = Math.Max(_textBox.Height, _button.Height);
      }
    }

    private void OnTextBoxTextChanged(object sender, EventArgs e)
    {
      // Raising this control's TextChanged lets callers see edits typed into the inner text box.
      OnTextChanged(e);
    }
  }
}
