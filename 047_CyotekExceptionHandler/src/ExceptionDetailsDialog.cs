using System;
using System.Drawing;
using System.Windows.Forms;

namespace Cyotek.ExceptionHandler
{
  /// <summary>
  /// Shows the text of the report that would be sent, read-only.
  /// </summary>
  internal class ExceptionDetailsDialog : ErrorDialog
  {
    #region Fields

    private readonly string _text;

    #endregion

    #region Constructors

    public ExceptionDetailsDialog(string text)
    {
      Button closeButton;

      _text = text;
      this.Text = "Error Details";
      this.ClientSize = new Size(500, 360);
      this.FormBorderStyle = FormBorderStyle.Sizable;

      this.DetailsTextBox = new TextBox
      {
        Multiline = true,
        ReadOnly = true,
        ScrollBars = ScrollBars.Both,
        WordWrap = false,
        Bounds = new Rectangle(12, 12, 476, 303),
        Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right
      };

      closeButton = new Button
      {
        Text = "Close",
        DialogResult = DialogResult.Cancel,
        Bounds = new Rectangle(413, 325, 75, 23),
        Anchor = AnchorStyles.Bottom | AnchorStyles.Right
      };

      this.Controls.Add(this.DetailsTextBox);
      this.Controls.Add(closeButton);
      this.CancelButton = closeButton;
    }

    #endregion

    #region Properties

    public TextBox DetailsTextBox { get; }

    #endregion

    #region Methods

    /// <summary>
    /// The report is set after the base load, so its braces are not taken for placeholders.
    /// </summary>
    protected override void OnLoad(EventArgs e)
    {
      base.OnLoad(e);

      this.DetailsTextBox.Text = _text;
    }

    #endregion
  }
}
