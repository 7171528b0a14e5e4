// A tool strip whose TabStripButtons act as tabs (used by CategoriesTabStrip; missing from 073).
using System;
using System.Windows.Forms;

namespace Cyotek.Windows.Forms
{
  public class TabStrip : ToolStrip
  {
    #region Fields

    private TabStripButton _selectedTab;

    #endregion

    #region Constructors

    public TabStrip()
    {
      this.GripStyle = ToolStripGripStyle.Hidden;
    }

    #endregion

    #region Events

    public event EventHandler<SelectedTabChangedEventArgs> SelectedTabChanged;

    #endregion

    #region Properties

    [System.ComponentModel.DefaultValue(false)]
    public bool FlipButtons { get; set; }

    /// <summary>
    /// How the strip is drawn; Custom keeps the strip's own renderer.
    /// </summary>
    public ToolStripRenderMode RenderStyle
    {
      get { return this.RenderMode; }
      set
      {
        // Custom is skipped because RenderMode itself rejects Custom; a custom look comes from
        // assigning Renderer instead.
        if (value != ToolStripRenderMode.Custom)
        {
          this.RenderMode = value;
        }
      }
    }

    public TabStripButton SelectedTab
    {
      get { return _selectedTab; }
      set
      {
        // Assigning the current tab again does nothing and raises no event; otherwise every
        // TabStripButton's Checked is set so only the new tab is checked, and null unchecks them
        // all.
        if (_selectedTab != value)
        {
          _selectedTab = value;

          foreach (ToolStripItem item in this.Items)
          {
            if (item is TabStripButton button)
            {
              button.Checked = button == value;
            }
          }

          // Raised only after the Checked states are updated, so handlers see the final state.
          this.OnSelectedTabChanged(new SelectedTabChangedEventArgs(value));
        }
      }
    }

    [System.ComponentModel.DefaultValue(false)]
    public bool UseVisualStyles { get; set; }

    #endregion

    #region Methods

    protected override void OnItemClicked(ToolStripItemClickedEventArgs e)
    {
      // The base call runs first, so ItemClicked handlers run before the tab changes and
      // SelectedTabChanged is raised.
      base.OnItemClicked(e);

      if (e.ClickedItem is TabStripButton button)
      {
        this.SelectedTab = button;
      }
    }

    protected virtual void OnSelectedTabChanged(SelectedTabChangedEventArgs e)
    {
      this.SelectedTabChanged?.Invoke(this, e);
    }

    #endregion
  }
}
