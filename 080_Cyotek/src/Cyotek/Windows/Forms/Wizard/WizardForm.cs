/*
 * Implements a modal dialog that steps through WizardPage controls. AddWizardPage creates each
 * page, hides it, and lists its StepText, and OnLoad then shows the first page. Next asks the
 * current page InvokeCanMoveNext and, if allowed, calls InvokeMoveNext, then either shows the
 * following page or sets DialogResult to OK on the last one. Back only moves to the previous page.
 * Pages exchange data through the Values dictionary.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Cyotek.Windows.Forms.Wizard
{
  /// <summary>
  /// Dialog that shows its pages one at a time with Back, Next (Finish on the last page) and Cancel. The pages share
  /// their data through <see cref="Values"/>; Finish closes the dialog with OK.
  /// </summary>
  public class WizardForm : Dialog
  {
    #region Fields

    private readonly Button _backButton;

    private readonly Button _nextButton;

    private readonly Panel _pagePanel;

    private readonly List<WizardPage> _pages;

    private readonly System.Windows.Forms.ListBox _stepsListBox;

    private readonly Label _titleLabel;

    private readonly Dictionary<string, object> _values;

    /// <summary>
    /// The index is -1 until OnLoad shows page 0, and ShowPage uses -1 to know there is no previous
    /// page to hide.
    /// </summary>
    private int _pageIndex;

    #endregion

    #region Constructors

    public WizardForm()
    {
      System.Windows.Forms.FlowLayoutPanel buttonPanel;
      Button cancelButton;

      _pages = new List<WizardPage>();
      _values = new Dictionary<string, object>();
      _pageIndex = -1;

      _titleLabel = new Label { Dock = DockStyle.Top, Height = 32, Padding = new Padding(8, 0, 0, 0), TextAlign = ContentAlignment.MiddleLeft, Font = new Font(this.Font, FontStyle.Bold) };
      // The step list is for display only: it is disabled, and ShowPage moves its selection to
      // follow the current page.
      _stepsListBox = new System.Windows.Forms.ListBox { Dock = DockStyle.Left, Width = 160, Enabled = false };
      _pagePanel = new Panel { Dock = DockStyle.Fill, Padding = new Padding(8) };
      buttonPanel = new System.Windows.Forms.FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, AutoSize = true, Padding = new Padding(4) };
      cancelButton = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
      _nextButton = new Button { Text = "&Next >" };
      _backButton = new Button { Text = "< &Back" };
      _nextButton.Click += this.NextButtonClickHandler;
      _backButton.Click += this.BackButtonClickHandler;
      buttonPanel.Controls.Add(cancelButton);
      buttonPanel.Controls.Add(_nextButton);
      buttonPanel.Controls.Add(_backButton);

      this.Controls.Add(_pagePanel);
      this.Controls.Add(_stepsListBox);
      this.Controls.Add(_titleLabel);
      this.Controls.Add(buttonPanel);
      // Enter presses Next, except inside the pages' multi-line boxes, which set AcceptsReturn and
      // keep Enter for new lines.
      this.AcceptButton = _nextButton;
      this.CancelButton = cancelButton;
    }

    #endregion

    #region Properties

    public bool ShowSteps
    {
      get => _stepsListBox.Visible;
      set => _stepsListBox.Visible = value;
    }

    public bool ShowTitle
    {
      get => _titleLabel.Visible;
      set => _titleLabel.Visible = value;
    }

    /// <summary>
    /// Gets the values the pages share, by name.
    /// </summary>
    public IDictionary<string, object> Values => _values;

    #endregion

    #region Methods

    /// <summary>
    /// Adds a page of the given type; pages are shown in the order they are added.
    /// </summary>
    public T AddWizardPage<T>()
      where T : WizardPage, new()
    {
      T page;

      // Wizard is set here because the project pages read Wizard.Values in OnInitialize. Each page
      // starts hidden until ShowPage makes it visible.
      page = new T { Wizard = this, Dock = DockStyle.Fill, Visible = false };

      _pages.Add(page);
      _pagePanel.Controls.Add(page);
      // Items are added in the same order as the pages, so the list's index matches the page index
      // that ShowPage selects.
      _stepsListBox.Items.Add(page.StepText);

      return page;
    }

    protected override void OnLoad(EventArgs e)
    {
      base.OnLoad(e);

      // At least one page must be added before the dialog loads, since ShowPage reads _pages[0].
      this.ShowPage(0);
    }

    private void BackButtonClickHandler(object sender, EventArgs e)
    {
      // Back is disabled on page 0, so the index never drops below zero. Back skips
      // InvokeCanMoveNext and InvokeMoveNext, so the current page's edits are neither checked nor
      // saved.
      this.ShowPage(_pageIndex - 1);
    }

    private void NextButtonClickHandler(object sender, EventArgs e)
    {
      WizardPage page;

      page = _pages[_pageIndex];

      // If the page refuses, nothing changes and the same page stays shown.
      if (page.InvokeCanMoveNext())
      {
        page.InvokeMoveNext();

        if (_pageIndex < _pages.Count - 1)
        {
          this.ShowPage(_pageIndex + 1);
        }
        else
        {
          // Setting DialogResult on a form shown with ShowDialog closes it, and the caller sees
          // OK.
          this.DialogResult = DialogResult.OK;
        }
      }
    }

    private void ShowPage(int index)
    {
      WizardPage page;

      if (_pageIndex != -1)
      {
        _pages[_pageIndex].Visible = false;
      }

      _pageIndex = index;
      page = _pages[index];
      // The page fills its controls from shared data before it is made visible, so it never
      // appears with stale values.
      page.InvokeMoveInto();
      page.Visible = true;
      page.Focus();

      _titleLabel.Text = page.StepText;
      _stepsListBox.SelectedIndex = index;
      _backButton.Enabled = index > 0;
      // With three pages, index 2 is the last page, so the button reads Finish; going back to
      // index 1 restores Next.
      _nextButton.Text = index < _pages.Count - 1 ? "&Next >" : "&Finish";
    }

    #endregion
  }
}
