/*
 * Drives a list view's filters from two checkable buttons. Each button's CheckedChanged event, and
 * each assignment of LinkListView, runs ApplyFilters, which copies both Checked states onto the
 * list's show-missing and show-excluded flags. The missing button starts checked and the excluded
 * one unchecked, so a newly attached list shows missing items and hides excluded ones.
 */
using System.Windows.Forms;

namespace Cyotek.Web.Crawler.Ui
{
  /// <summary>
  /// Tool strip of a links list: toggles which kinds of links the list shows.
  /// </summary>
  public class LinksToolStrip : ToolStrip
  {
    #region Fields

    private readonly ToolStripButton _excludedButton;

    private readonly ToolStripButton _missingButton;

    private LinkInfoListView _linkListView;

    #endregion

    #region Constructors

    public LinksToolStrip()
    {
      this.GripStyle = ToolStripGripStyle.Hidden;
      _missingButton = new ToolStripButton(EmbeddedStringTable.LookupString(1121)) { CheckOnClick = true, Checked = true };
      _excludedButton = new ToolStripButton(EmbeddedStringTable.LookupString(1122)) { CheckOnClick = true };
      _missingButton.CheckedChanged += (sender, e) => this.ApplyFilters();
      _excludedButton.CheckedChanged += (sender, e) => this.ApplyFilters();
      this.Items.AddRange(new ToolStripItem[] { _missingButton, _excludedButton });
    }

    #endregion

    #region Properties

    public LinkInfoListView LinkListView
    {
      get => _linkListView;
      set
      {
        _linkListView = value;
        this.ApplyFilters();
      }
    }

    #endregion

    #region Methods

    private void ApplyFilters()
    {
      // Buttons can be toggled before any list is attached; their states are applied later, when
      // LinkListView is set.
      if (_linkListView != null)
      {
        _linkListView.ShowMissingItems = _missingButton.Checked;
        _linkListView.ShowExcludedItems = _excludedButton.Checked;
      }
    }

    #endregion
  }
}
