/*
 * Runs a wizard in which the user picks an import/export provider from a list and then moves
 * through pages that the provider supplies. _pageIndex drives everything: 0 shows the provider
 * list, and any n above 0 shows _pages[n - 1]. The Next button either builds or reveals the next
 * page, or finishes the wizard, depending on the stage that the provider reports for that page.
 * Pages are created the first time they are reached and cached, and are disposed when the provider
 * changes or the form closes. Provider calls run through HandleFormAction, which reports
 * exceptions instead of letting them escape unless a debugger is attached.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using Cyotek.ApplicationServices.ImportExport.Properties;
using Cyotek.Windows.Forms;
using Cyotek.ExceptionHandler;

namespace Cyotek.ApplicationServices.ImportExport
{
  /// <summary>
  /// Import / export wizard form.
  /// </summary>
  internal partial class ImportExportForm : Form
  {
    #region Constants

    /// <summary>
    /// The Windows system command sent when the title-bar help button is pressed; the designer
    /// turns that button on with HelpButton.
    /// </summary>
    private const int SC_CONTEXTHELP = 0xF180;

    /// <summary>
    /// The Windows message that carries system commands such as SC_CONTEXTHELP.
    /// </summary>
    private const int WM_SYSCOMMAND = 0x0112;

    #endregion

    #region Fields

    /// <summary>
    /// Pages created so far, in order, so _pages[k] is page k + 1; they are parented to
    /// _panelPageHost and owned by this form.
    /// </summary>
    private readonly List<WizardPage> _pages;

    /// <summary>
    /// 0 means the provider list is showing; a value n above 0 means page n, that is _pages[n - 1].
    /// </summary>
    private int _pageIndex;

    /// <summary>
    /// Set from the provider's NextStage for the current page; while it is Step, Next advances to
    /// another page, and any other value makes Next finish the wizard.
    /// </summary>
    private WizardStage _pageStage;

    private IImportExportProvider _provider;

    /// <summary>
    /// Help topic used while the provider list is showing; pages take their topics from the
    /// provider.
    /// </summary>
    private string _helpTopic;

    #endregion

    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="ImportExportForm"/> class.
    /// </summary>
    public ImportExportForm()
    {
      this.InitializeComponent();

      _pages = new List<WizardPage>();
      // Starting at 0 means the form opens on the provider list.
      _pageIndex = 0;
    }

    #endregion

    #region Properties

    /// <summary>
    /// Gets the provider.
    /// </summary>
    /// <value>
    /// The provider.
    /// </value>
    protected IImportExportProvider Provider => _provider;

    /// <summary>
    /// Gets the list box.
    /// </summary>
    /// <value>
    /// The list box.
    /// </value>
    protected ListBox PageList => this._listBox;

    #endregion

    #region Methods

    /// <summary>
    /// Shows the help topic for the current page.
    /// </summary>
    public void ShowHelp()
    {
      // Help is shown only when a resolver is registered with HelpSystem.
      Action<object, string, string> invoker = HelpSystem.HelpRequestResolver;
      if(invoker != null)
      {
        string topic = null;

        if(_pageIndex == 0)
        {
          topic = this._helpTopic;
        }
        else
        {
          // For example, on page 2 the provider is asked for topic 2; an empty or null topic shows
          // nothing.
          topic = _provider.GetHelpTopic(_pageIndex);
        }

        if(!string.IsNullOrEmpty(topic))
        {
          HelpSystem.ShowTopic(this, topic);
        }
      }
    }

    /// <summary>
    /// Gets or sets the help topic.
    /// </summary>
    /// <value>
    /// The help topic.
    /// </value>
    [DefaultValue(null)]
    [Category("Behavior")]
    public string HelpTopic
    {
      get { return _helpTopic; }
      set { _helpTopic = value; }
    }

    /// <summary>
    /// Processes a command key.
    /// </summary>
    /// <param name="msg">A <see cref="T:System.Windows.Forms.Message"/>, passed by reference, that represents the Win32 message to process.</param>
    /// <param name="keyData">One of the <see cref="T:System.Windows.Forms.Keys"/> values that represents the key to process.</param>
    /// <returns>
    /// true if the character was processed by the control; otherwise, false.
    /// </returns>
    protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
    {
      bool result;

      switch(keyData)
      {
        case Keys.F1:
          this.ShowHelp();
          result = true;
          break;
        default:
          result = base.ProcessCmdKey(ref msg, keyData);
          break;
      }

      return result;
    }

    private bool HandleSysCommand(ref Message msg)
    {
      bool handled = false;

      // Returning true stops WndProc from passing the message on, so the window's default handling
      // of the help button is replaced by ShowHelp.
      if(msg.WParam.ToInt32() == SC_CONTEXTHELP)
      {
        this.ShowHelp();
        handled = true;
      }

      return handled;
    }

    /// <summary>
    /// Called when a windows message is received.
    /// </summary>
    /// <param name="msg">A <see cref="T:System.Windows.Forms.Message"/>, passed by reference, that represents the Win32 message.</param>
    protected override void WndProc(ref Message msg)
    {
      if(msg.Msg != WM_SYSCOMMAND || !this.HandleSysCommand(ref msg))
      {
        base.WndProc(ref msg);
      }
    }

    /// <summary>
    /// Each provider is wrapped in a ProviderItem, and the selection handler casts the selected
    /// item back to that type; a null sequence adds nothing.
    /// </summary>
    protected void LoadProviders(IEnumerable<IImportExportProvider> providers)
    {
      if(providers != null)
      {
        foreach(IImportExportProvider provider in providers)
        {
          this.PageList.Items.Add(new ProviderItem(provider));
        }
      }
    }
    
    /// <summary>
    /// Returning None keeps the form open after CompleteWizard; only a result other than None
    /// closes it.
    /// </summary>
    protected virtual DialogResult ResolveDialogResult()
    {
      return DialogResult.None;
    }

    /// <summary>
    /// Raises the <see cref="E:System.Windows.Forms.Form.FormClosing"/> event.
    /// </summary>
    /// <param name="e">A <see cref="T:System.Windows.Forms.FormClosingEventArgs"/> that contains the event data.</param>
    protected override void OnFormClosing(FormClosingEventArgs e)
    {
      base.OnFormClosing(e);

      // Pages are disposed only when no handler cancelled the close, so a cancelled close leaves
      // the wizard as it was.
      if(!e.Cancel)
      {
        this.UnloadPages();
      }
    }

    /// <summary>
    /// Raises the <see cref="E:System.Windows.Forms.Control.Load"/> event.
    /// </summary>
    /// <param name="e">An <see cref="T:System.EventArgs"/> that contains the event data.</param>
    protected override void OnLoad(EventArgs e)
    {
      base.OnLoad(e);

      ControlExtensions.ApplyMessageBoxFont(this);

      // Without language folders the designer's English captions are kept.
      if(TranslationProvider.LanguageFoldersPresent)
      {
        this.Text = TranslationProvider.Translate(@"HelpDisplayName");

        this._buttonNext.Text = TranslationProvider.Translate(@"strings.GenericNextButtonText", 'n');
        this._labelCaption.Text = TranslationProvider.Translate(@"strings.GenericListBoxCaption", 'c');
        this._buttonBack.Text = TranslationProvider.Translate(@"strings.GenericCancelButtonText", 'b');
        this._groupBoxImportExportDescription.Text = TranslationProvider.Translate(@"strings.ImportExportDescriptionCaption");
        this._buttonCancel.Text = TranslationProvider.Translate(@"strings.FinishButtonText");
      }
    }

    protected virtual void OnPageChanged()
    {

    }

    /// <summary>
    /// Raises the <see cref="E:System.Windows.Forms.Control.Resize"/> event.
    /// </summary>
    /// <param name="e">An <see cref="T:System.EventArgs"/> that contains the event data.</param>
    protected override void OnResize(EventArgs e)
    {
      base.OnResize(e);

      // _panelPageHost has no anchors, so it is resized by hand to cover the list panel; pages
      // fill it with DockStyle.Fill.
      this._panelPageHost.Size = this._panel.Size;
      this._panelPageHost.Location = this._panel.Location;
    }

    private void ShowStep()
    {
      this.HandleFormAction(LoadPagesAndBeginWizard, Resources.ErrorTitle_OperationFailed);
    }

    private void _buttonBack_Click(object sender, EventArgs e)
    {
      // Pages are not disposed when moving back, so a later Next reuses the cached page instead of
      // asking the provider again.
      _pageIndex -= 1;

      if(_pageIndex == 0)
      {
        // Going back to the list resets the stage, so the next Next goes through
        // LoadPagesAndBeginWizard again.
        _pageStage = WizardStage.Step;
      }

      this.UpdatePages();
    }

    private void _buttonCancel_Click(object sender, EventArgs e)
    {
      this.Close();
    }

    private void UnloadPages()
    {
      // Disposes every cached page and returns to the list index; the caller is responsible for
      // refreshing the visible panels.
      _pageIndex = 0;

      for(int i = 0; i < _pages.Count; i++)
      {
        WizardPage page = _pages[i];

        this._panelPageHost.Controls.Remove(page);
        page.Dispose();
      }

      _pages.Clear();
    }

    private void RunWizard()
    {
      this.HandleFormAction(CompleteWizard, Resources.ErrorTitle_OperationFailed);
    }

    private string ApplicationName
    {
      get
      {
        // Used as the caption when reporting errors, falling back to Application.ProductName when
        // there is no form text.
        Form form = this.FindForm();

        string applicationName = form?.Text;

        if(applicationName == null)
        {
          applicationName = Application.ProductName;
        }

        return applicationName;
      }
    }

    private void _buttonNext_Click(object sender, EventArgs e)
    {
      switch(this._provider.WizardMode)
      {
        case WizardMode.Embedded:
          if(this._pageStage == WizardStage.Step)
          {
            ShowStep();
          }
          else
          {
            // Before finishing, the current page gets a chance to cancel through its move-next
            // handling.
            if(this.CallOnLeavePage())
            {
              this.RunWizard();
            }
          }
          break;
        case WizardMode.Custom:
          this.RunCustomWizard();
          break;
        default:
          // Any wizard mode other than Embedded or Custom is rejected.
          throw new ArgumentOutOfRangeException(@"WizardMode", _provider.WizardMode, Resources.ImportExportWrapper_UnknownWizardMode);
      }
    }

    private void HandleFormAction(Action callback, string title)
    {
      this.HandleFormAction(callback, null, title);
    }

    private void HandleFormAction(Action invoker, Action<Exception> failed, string title)
    {
      // With a debugger attached, the failed callback never runs because the exception propagates.
      if(Debugger.IsAttached)
      {
        // just run the operation and let any exceptions bubble to the top
        // allows more accurate stack traces during development
        invoker();
      }
      else
      {
        try
        {
          invoker();
        }
        catch(Exception ex)
        {
          // After the error is reported, the optional failed callback lets the caller react, for
          // example by cancelling navigation.
          ExceptionManager.ProcessUserException(ex, ApplicationName, title);
          if(failed != null)
          {
            failed(ex);
          }
        }
      }
    }

    private bool CallOnLeavePage()
    {
      WizardPageEventArgs e = new WizardPageEventArgs(this._provider);

      this.HandleFormAction(delegate
                                  {
                                    this._pages[this._pageIndex - 1].InvokeMoveNext(e);
                                  },
                                  delegate
                                  {
                                    // A page that throws is treated as having cancelled, so the
                                    // wizard stays on that page.
                                    e.Cancel = true;

                                  },
                                  Resources.ErrorTitle_OperationFailed);

      return !e.Cancel;
    }

    private void RunCustomWizard()
    {
      DialogResult result = DialogResult.Cancel;

      MetricsExtensions.RecordTypeEvent(@"ShowCustomWizard", _provider.GetType());

      // The form is hidden while the provider shows its own wizard.
      this.Hide();

      this.HandleFormAction(delegate
      {
        result = this._provider.ShowCustomWizard();
      },
                                      Resources.ErrorTitle_OperationFailed);

      // CompleteWizard runs only when the custom wizard returns OK; in Custom mode it skips the
      // page step.
      if(result == DialogResult.OK)
      {
        this.RunWizard();
      }

      // The custom wizard's result replaces any DialogResult set by CompleteWizard, and the form
      // closes either way.
      DialogResult = result;

      this.Close();
    }

    private void _listBox_MouseDoubleClick(object sender, MouseEventArgs e)
    {
      // IndexFromPoint returns -1 when the click is not on an item, and that case is ignored.
      int index = this._listBox.IndexFromPoint(e.Location);
      if(index != -1)
      {
        this._listBox.SelectedIndex = index;
        // Double-clicking an item selects it and acts as pressing Next.
        this._buttonNext.PerformClick();
      }
      
    }

    private void _listBox_SelectedIndexChanged(object sender, EventArgs e)
    {
      // Cached pages belong to the previously selected provider, so they are discarded before
      // switching.
      this.UnloadPages();

      int selectedIndex = this._listBox.SelectedIndex;
      if(selectedIndex == -1)
      {
        this._provider = null;
        this._labelDescription.Text = string.Empty;
        this._buttonNext.Enabled = false;
      }
      else
      {
        ProviderItem item = (ProviderItem)this._listBox.SelectedItem;
        this._provider = item.Provider;

        this._labelDescription.Text = this._provider.Description;
        this._buttonNext.Enabled = true;
      }

      this.OnPageChanged();
    }

    private void UpdatePages()
    {
      if(this._pageIndex == 0)
      {
        this._panel.Visible = true;
        this._panelPageHost.Visible = false;
        this._listBox.Focus();
        this._buttonBack.Enabled = false;
      }
      else
      {
        this._panelPageHost.Visible = true;
        this._panel.Visible = false;
        this._buttonBack.Enabled = true;

        int i = 0;

        while(i < _pages.Count)
        {
          Control page = _pages[i];

          // For example, with _pageIndex 2 only _pages[1] is made visible and focused, and every
          // other page is hidden.
          if(this._pageIndex == i + 1)
          {
            page.Visible = true;
            ControlExtensions.FocusFirstTabStop(page);
          }
          else
          {
            page.Visible = false;
          }

          i++;
        }
      }
    }

    private void LoadPagesAndBeginWizard()
    {
      // Leaving an existing page needs that page's approval; leaving the list does not.
      if(_pageIndex != 0 && !this.CallOnLeavePage())
      {
        return;
      }

      if(_pageIndex == 0)
      {
        // This event is recorded only on the first advance from the provider list.
        MetricsExtensions.RecordTypeEvent(@"({0}) attempted invalid retreat", _provider.GetType());
      }

      _pageIndex += 1;

      // A page is requested from the provider only the first time its index is reached; after
      // going back, the cached page is shown again.
      if(_pageIndex > _pages.Count)
      {
        WizardPage newPage = _provider.GetPage(_pageIndex);

        if(newPage == null)
        {
          // A provider that has no page for the requested index stops the wizard with an error
          // that HandleFormAction reports.
          throw new InvalidOperationException(string.Format(Resources.Operation_PageNotFound, _pageIndex));
        }

        newPage.Dock = DockStyle.Fill;
        ControlExtensions.ApplyMessageBoxFont(newPage);
        this._panelPageHost.Controls.Add(newPage);
        _pages.Add(newPage);
        // Initialization runs after the page is added to the host and the cache, so it is already
        // parented when it starts.
        newPage.InvokeInitialize(new WizardPageEventArgs(_provider));
      }

      // The stage of the new page decides whether the next Next advances again or finishes.
      _pageStage = _provider.NextStage(_pageIndex);
      this.UpdatePages();
    }

    private void CompleteWizard()
    {
      DialogResult result;

      WizardPageEventArgs args = new WizardPageEventArgs(_provider);

      WizardMode wizardMode = _provider.WizardMode;

      if(wizardMode == WizardMode.Embedded)
      {
        // Only embedded wizards have a current page to notify; custom wizards go straight to
        // resolving the result.
        WizardPage page = this._pages[this._pageIndex - 1];
        page.InvokeMoveNext(args);
      }

      if(args.Cancel == false)
      {
        result = this.ResolveDialogResult();

        DialogResult = result;

        // The form closes only when ResolveDialogResult gives a result other than None.
        if(result != DialogResult.None)
        {
          this.Close();
        }
      }
    }

    #endregion
  }



}
