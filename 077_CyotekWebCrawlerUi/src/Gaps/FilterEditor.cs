/*
 * Binds a text box to the Expression of one Filter and writes every text change straight into it.
 */
using System.Windows.Forms;

namespace Cyotek.Web.Crawler.Ui
{
  /// <summary>
  /// Embedded editor of one <see cref="Filter"/>: a caption and a text box bound to its expression.
  /// </summary>
  public class FilterEditor : UserControl
  {
    #region Fields

    private readonly TextBox _expressionTextBox;

    private readonly Label _label;

    private Filter _filter;

    #endregion

    #region Constructors

    public FilterEditor()
    {
      _label = new Label { AutoSize = true, Dock = DockStyle.Top };
      _expressionTextBox = new TextBox { Dock = DockStyle.Top };
      _expressionTextBox.TextChanged += (sender, e) =>
      {
        if (_filter != null)
        {
          _filter.Expression = _expressionTextBox.Text;
        }
      };
      // The label is added last, so it docks above the text box.
      this.Controls.Add(_expressionTextBox);
      this.Controls.Add(_label);
    }

    #endregion

    #region Properties

    public Filter Filter
    {
      get => _filter;
      set
      {
        // The field is cleared first so the text change raised below does not write into the
        // filter being replaced; a null filter disables the box.
        _filter = null;
        _expressionTextBox.Text = value?.Expression ?? string.Empty;
        _expressionTextBox.Enabled = value != null;
        _filter = value;
      }
    }

    public string LabelText
    {
      get => _label.Text;
      set => _label.Text = value;
    }

    public bool ShowExpressionEditor { get; set; }

    #endregion
  }
}
