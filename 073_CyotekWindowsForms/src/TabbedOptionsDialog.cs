/*
 * An options dialog that hosts each option page on a tab, matched by page name, with a search box
 * above the tabs. Selecting a tab selects the page of that name, and a change of active page
 * selects the matching tab, so the two stay in step in both directions. Typing in the search box
 * passes the text to SearchText.
 */
using System;
using System.ComponentModel.Design;
using System.Drawing;
using System.Windows.Forms;

namespace Cyotek.Windows.Forms
{
  public class TabbedOptionsDialog : OptionsDialog
  {
    #region  Fields

    private TabControl _tabControl;

    private TextBox _searchTextBox;

    #endregion

    #region  Constructors

    public TabbedOptionsDialog()
      : this(null)
    {
    }

    public TabbedOptionsDialog(ServiceContainer container)
      : base(container)
    {
      this.InitializeComponent();
    }

    #endregion

    #region  Instance Methods

    protected override void ActivateSearch()
    {
      base.ActivateSearch();

      if (_searchTextBox.CanFocus)
      {
        _searchTextBox.Focus();
      }
    }

    protected override void AddPageUiElement(OptionPage page)
    {
      // Tabs are keyed by page name, so a second page with the same name reuses the first tab
      // instead of adding another.
      if (!_tabControl.TabPages.ContainsKey(page.Name))
      {
        TabPage tab = new TabPage
        {
          Name = page.Name,
          Text = page.Name,
          UseVisualStyleBackColor = true,
          Padding = new Padding(9)
        };

        _tabControl.TabPages.Add(tab);
      }
    }

    protected override void BeginLoadPages()
    {
      base.BeginLoadPages();
      _tabControl.TabPages.Clear();
    }

    protected override Control GetPageHost(OptionPage page)
    {
      // Returns null when no tab has that name.
      return _tabControl.TabPages[page.Name];
    }

    protected override void OnActivePageChanged(EventArgs e)
    {
      OptionPage optionPage;

      base.OnActivePageChanged(e);

      optionPage = this.ActivePage;

      if (optionPage != null)
      {
        // The key check and the null test stop a page without a tab from changing the selection.
        if (_tabControl.TabPages.ContainsKey(optionPage.Name))
        {
          TabPage tab;

          tab = _tabControl.TabPages[optionPage.Name];

          if (tab != null)
          {
            _tabControl.SelectedTab = tab;
          }
        }
      }
    }

    protected override void OnLoad(EventArgs e)
    {
      base.OnLoad(e);

      if (_tabControl.SelectedTab != null)
      {
        // Applies the tab selected at load time as the active page.
        this.SelectPage(_tabControl.SelectedTab.Name);
      }
    }

    private void tabControl_SelectedIndexChanged(object sender, EventArgs e)
    {
      TabPage tabPage;

      tabPage = _tabControl.SelectedTab;

      if (tabPage != null)
      {
        this.SelectPage(tabPage.Name);
      }
    }

    private void txtSearch_TextChanged(object sender, EventArgs e)
    {
      this.SearchText = _searchTextBox.Text;
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing)
      {
        foreach (TabPage tabPage in _tabControl.TabPages)
        {
          // Each tab's controls are detached first, so disposing the form's children does not
          // reach the option page controls through their tabs.
          tabPage.Controls.Clear();
        }

        _tabControl.TabPages.Clear();
      }

      base.Dispose(disposing);
    }

    /// <summary>
    /// Builds the tab control and search box by hand. The last two SetChildIndex calls leave the
    /// search box in front of the tab control in z-order.
    /// </summary>
    private void InitializeComponent()
    {
      _tabControl = new TabControl();
      _searchTextBox = new TextBox();
      this.SuspendLayout();
      // 
      // tabControl
      // 
      _tabControl.SelectedIndex = 0;
      _tabControl.Location = new Point(12, 38);
      _tabControl.Multiline = true;
      _tabControl.SizeMode = TabSizeMode.FillToRight;
      _tabControl.TabIndex = 0;
      _tabControl.Size = new Size(424, 482);
      _tabControl.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
      _tabControl.Name = "tabControl";
      _tabControl.SelectedIndexChanged += this.tabControl_SelectedIndexChanged;
      // 
      // txtSearch
      // 
      _searchTextBox.CueText = "Search";
      _searchTextBox.Location = new Point(247, 12);
      _searchTextBox.Name = "txtSearch";
      _searchTextBox.Size = new Size(189, 20);
      _searchTextBox.TabIndex = 4;
      _searchTextBox.TextChanged += this.txtSearch_TextChanged;
      _searchTextBox.Anchor = AnchorStyles.Top | AnchorStyles.Right;
      // 
      // Options
      // 
      this.AutoScaleDimensions = new SizeF(6F, 13F);
      AutoScaleMode = AutoScaleMode.Font;
      ClientSize = new Size(448, 561);
      this.Controls.Add(_searchTextBox);
      this.Controls.Add(_tabControl);
      this.Name = "TabbedOptions";
      this.Controls.SetChildIndex(_tabControl, 0);
      this.Controls.SetChildIndex(_searchTextBox, 0);
      this.ResumeLayout(false);
      this.PerformLayout();
    }

    #endregion
  }
}
