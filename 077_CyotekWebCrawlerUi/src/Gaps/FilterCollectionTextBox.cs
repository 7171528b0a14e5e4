/*
 * Edits a filter list as plain text in a multi-line box. Assigning Filters writes one filter a
 * line, and the list changes only when UpdateFiltersFromText rebuilds it.
 */
using System;
using System.Windows.Forms;

namespace Cyotek.Web.Crawler.Ui
{
  /// <summary>
  /// Multi-line text box editing a filter list, one filter a line; edits reach the list on UpdateFiltersFromText.
  /// </summary>
  public class FilterCollectionTextBox : TextBox
  {
    #region Fields

    private FilterCollection _filters;

    #endregion

    #region Constructors

    public FilterCollectionTextBox()
    {
      this.Multiline = true;
      this.ScrollBars = ScrollBars.Both;
      this.WordWrap = false;
      this.AcceptsReturn = true;
    }

    #endregion

    #region Properties

    public string CueText { get; set; }

    public FilterCollection Filters
    {
      get => _filters;
      set
      {
        _filters = value;
        // Each filter is written in its string form; null shows an empty box.
        this.Text = value != null ? string.Join(Environment.NewLine, value) : string.Empty;
      }
    }

    #endregion

    #region Methods

    public void UpdateFiltersFromText()
    {
      if (_filters != null)
      {
        // The list is cleared and refilled from non-blank trimmed lines, so 'a', '' and ' b ' give
        // 'a' and 'b'; without Filters nothing happens.
        _filters.Clear();

        foreach (string line in this.Lines)
        {
          if (!string.IsNullOrWhiteSpace(line))
          {
            _filters.Add(line.Trim());
          }
        }
      }
    }

    #endregion
  }
}
