using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace Cyotek.Windows.Forms
{
  /// <summary>
  /// Defines the <see cref="OptionsDialog"/> class.
  /// </summary>
  [DefaultEvent("ActivePageChanged")]
  public class OptionsDialog : Dialog
  {
    #region Fields

    private static readonly object _searchTextChangedKey = new object();

    private static readonly object _activePageChangedKey = new object();

    private readonly ServiceContainer _container;

    private readonly Dictionary<string, Control> _pageLookup;

    private readonly OptionPageCollection _pages;

    private OptionPageCollection _restrictedPages;

    private bool _allPagesLoaded;

    private string _searchText;

    private object _settingsObject;

    private bool _showOptionsPanel;

    private Button _okButton;

    private Button _applyButton;

    private Button _cancelButton;

    #endregion

    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="OptionsDialog"/> class.
    /// </summary>
    protected OptionsDialog()
    {
      this.InitializeComponent();

      _showOptionsPanel = true;
      _pages = new OptionPageCollection();
      _restrictedPages = null;
      // Page names are compared without regard to case, so two pages whose names differ only in
      // case share one entry.
      _pageLookup = new Dictionary<string, Control>(StringComparer.OrdinalIgnoreCase);
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="OptionsDialog"/> class.
    /// </summary>
    /// <param name="settingsObject">The settings object.</param>
    protected OptionsDialog(object settingsObject)
      : this(settingsObject, null)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="OptionsDialog"/> class.
    /// </summary>
    /// <param name="container">The service container.</param>
    protected OptionsDialog(ServiceContainer container)
      : this(null, container)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="OptionsDialog"/> class.
    /// </summary>
    /// <param name="settingsObject">The settings object.</param>
    /// <param name="container">The service container.</param>
    protected OptionsDialog(object settingsObject, ServiceContainer container)
      : this()
    {
      _settingsObject = settingsObject;
      _container = container;
    }

    #endregion

    #region Public Events

    /// <summary>
    /// Occurs when the active page is changed.
    /// </summary>
    [Category("Action")]
    public event EventHandler ActivePageChanged
    {
      add
      {
        this.Events.AddHandler(_activePageChangedKey, value);
      }
      remove
      {
        this.Events.RemoveHandler(_activePageChangedKey, value);
      }
    }

    /// <summary>
    /// Occurs when the search text is changed.
    /// </summary>
    [Category("Property Changed")]
    public event EventHandler SearchTextChanged
    {
      add
      {
        this.Events.AddHandler(_searchTextChangedKey, value);
      }
      remove
      {
        this.Events.RemoveHandler(_searchTextChangedKey, value);
      }
    }

    #endregion

    #region Public Properties

    /// <summary>
    /// Gets or sets the default page to be shown when the dialog first appears.
    /// </summary>
    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public string DefaultPage { get; set; }

    /// <summary>
    /// Gets the pages to be shown.
    /// </summary>
    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public OptionPageCollection Pages
    {
      get { return _pages; }
    }

    /// <summary>
    /// Gets or sets the search text.
    /// </summary>
    /// <value>
    /// The search text.
    /// </value>
    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public string SearchText
    {
      get { return _searchText; }
      set
      {
        if (_searchText != value)
        {
          // The field is stored before filtering runs, because SearchTextChanging reads
          // _searchText and not a parameter.
          _searchText = value;

          SearchTextChanging();

          this.OnSearchTextChanged(EventArgs.Empty);
        }
      }
    }

    /// <summary>
    /// Gets or sets an object that defines the current state of the options.
    /// </summary>
    /// <value>
    /// The settings object.
    /// </value>
    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public object SettingsObject
    {
      get { return _settingsObject; }
      protected set { _settingsObject = value; }
    }

    /// <summary>
    /// Gets or sets a value indicating whether the default options page will be displayed.
    /// </summary>
    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    [Obsolete("This property will be removed.")]
    public bool ShowOptionsPanel
    {
      get { return _showOptionsPanel; }
      set { _showOptionsPanel = value; }
    }

    #endregion

    #region Protected Properties

    /// <summary>
    /// Gets or sets the active page.
    /// </summary>
    protected OptionPage ActivePage { get; set; }

    #endregion

    #region Public Methods

    /// <summary>
    /// Loads all pages that are not currently loaded. This is useful if you are performing a search of the dialog.
    /// </summary>
    public void LoadAll()
    {
      // The flag means later searches skip this loop; pages already created by selection are found
      // in the lookup and not added twice.
      if (!_allPagesLoaded)
      {
        for (int i = 0; i < _pages.Count; i++)
        {
          OptionPage page = _pages[i];

          if (!_pageLookup.ContainsKey(page.Name))
          {
            this.AddPage(page);
          }
        }

        _allPagesLoaded = true;
      }
    }

    #endregion

    #region Protected Methods

    /// <summary>
    /// Activates the search UI.
    /// </summary>
    /// <remarks>
    /// The default implementation does nothing.
    /// </remarks>
    protected virtual void ActivateSearch()
    {
    }

    /// <summary>
    /// Adds the specified page.
    /// </summary>
    /// <param name="page">The page.</param>
    /// <returns>The page control that was created.</returns>
    protected Control AddPage(OptionPage page)
    {
      Control control;

      try
      {
        this.AddPageUiElement(page);

        if (page.EditorType != null)
        {
          control = (Control)Activator.CreateInstance(page.EditorType);

          ((IOptionPage)control).Initialize(_container, page.Tag);
          control.CreateControl();
        }
        else
        {
          control = null;
        }

        IOptionPage settable = control as IOptionPage;

        // A missing EditorType leaves control null and takes this same path, so such a page shows
        // a message panel rather than throwing.
        if (control == null || settable == null)
        {
          this.ShowError(page, $"Page '{page.Name}' does not inherit IOptionPage.", null);
        }
        else
        {
          control.Visible = false;
          control.Dock = DockStyle.Fill;
          control.Tag = page.Name;

          // host first as we could overwrite the bounds if later code resizes
          this.HostPage(page, control);
          // The settings object is assigned before ReadSettings so the page reads from the
          // dialog's current settings.
          settable.SettingsObject = _settingsObject;
          settable.ReadSettings();

          // The page is only recorded once it is fully set up; the error branch and the catch
          // record an error panel under the same name instead, so each page name is in the lookup
          // at most once.
          _pageLookup.Add(page.Name, control);
        }
      }
      catch (Exception ex)
      {
        control = null;

        // GetBaseException gives the innermost message, which is useful when Activator wraps a
        // constructor failure in a TargetInvocationException.
        this.ShowError(page, $"Unable to create '{page.Name}': {ex.GetBaseException().Message}", ex);
      }

      return control;
    }

    /// <summary>
    /// Adds the specified page to the underlying UI element used to host pages.
    /// </summary>
    /// <param name="page">The page.</param>
    /// <remarks>
    /// The default implementation does nothing.
    /// </remarks>
    protected virtual void AddPageUiElement(OptionPage page)
    {
    }

    /// <summary>
    /// Applies the changes to all pages.
    /// </summary>
    protected virtual void ApplyChanges()
    {
      this.ProcessPages(page =>
      {
        // Pages with no changes are not written. A write that fails is reported and the remaining
        // pages are still written.
        if (page.IsDirty)
        {
          try
          {
            page.WriteSettings();
          }
          catch (Exception ex)
          {
            MessageWindow.Show(ex);
          }
        }
      });
    }

    /// <summary>
    /// Performs any processing required before the pages are loaded.
    /// </summary>
    protected virtual void BeginLoadPages()
    {
    }

    /// <summary>
    /// Performs any processing required after the pages are loaded.
    /// </summary>
    protected virtual void EndLoadPages()
    {
    }

    /// <summary>
    /// Gets the page container the specified page will be rendered to.
    /// </summary>
    /// <param name="page">The page.</param>
    /// <returns>A <see cref="Control"/> instance used to host page content.</returns>
    /// <remarks>
    /// The default implementation always returns <see langword="null"/>.
    /// </remarks>
    protected virtual Control GetPageHost(OptionPage page)
    {
      return null;
    }

    /// <summary>
    /// Hosts the page.
    /// </summary>
    /// <param name="page">The page.</param>
    /// <param name="control">The control.</param>
    protected virtual void HostPage(OptionPage page, Control control)
    {
      Control host = this.GetPageHost(page);

      // A page already inside its host is left alone, so selecting it again does not reset its
      // bounds.
      if (host != control.Parent)
      {
        // size first because some of the controls use control anchoring; the handles (AddPage) and
        // the host's font come before that, as Mono resets the height of a multi-line text box when
        // its handle is made or its font changes
        control.Font = host.Font;
        control.Bounds = host.ClientRectangle;

        host.Controls.Add(control);
      }
    }

    /// <summary>
    /// Raises the <see cref="ActivePageChanged"/> event.
    /// </summary>
    /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
    protected virtual void OnActivePageChanged(EventArgs e)
    {
      EventHandler handler = (EventHandler)this.Events[_activePageChangedKey];

      handler?.Invoke(this, e);
    }

    /// <summary>
    /// Initializes and sets form default states based on the current user preferences.
    /// </summary>
    /// <param name="e">An <see cref="EventArgs"/> that contains the event data.</param>
    protected override void OnFormInitialized(EventArgs e)
    {
      int top, left;
      Size clientSize = this.ClientSize;

      // Buttons are placed 12 pixels in from the right and bottom edges with 6 pixels between
      // them. With the 624 by 441 design size and 75 by 23 buttons: top = 441 - 35 = 406, Apply
      // left = 612 - 75 = 537, Cancel left = 456, OK left = 375.
      top = clientSize.Height - (_applyButton.Height + 12);

      clientSize = this.ClientSize;
      left = clientSize.Width - 12;

      _applyButton.Top = top;
      _applyButton.Left = left - _applyButton.Width;

      _cancelButton.Top = top;
      _cancelButton.Left = left - (_applyButton.Width + _cancelButton.Width + 6);

      _okButton.Top = top;
      _okButton.Left = left - (_applyButton.Width + _cancelButton.Width + _okButton.Width + 12);

      base.OnFormInitialized(e);
    }

    /// <summary>
    /// Called when the control is first loaded.
    /// </summary>
    /// <param name="e">Event data.</param>
    /// <remarks>
    /// To avoid unexpected behavior, do not perform pre-processing of the dialog
    /// control, such as setting properties associated with visual appearance,
    /// in the constructor. Instead, verify the control has been loaded in
    /// the <see cref="OnLoad"/> processing method. This will ensure that the
    /// control will be completely initialized when used in a designer, when
    /// used as a standalone control, or when used as part of a composite control.
    /// </remarks>
    protected override void OnLoad(EventArgs e)
    {
      base.OnLoad(e);

      // In the designer no pages are loaded and the button text is not translated.
      if (!this.IsDesignTime())
      {
        TranslationServices.T(_okButton, "OK");
        TranslationServices.T(_cancelButton, "Cancel");
        TranslationServices.T(_applyButton, "&Apply", 'a');

        this.LoadPages();
      }
    }

    /// <summary>
    /// Raises the <see cref="SearchTextChanged"/> event.
    /// </summary>
    /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
    protected virtual void OnSearchTextChanged(EventArgs e)
    {
      EventHandler handler = (EventHandler)this.Events[_searchTextChangedKey];

      handler?.Invoke(this, e);
    }

    /// <summary>
    /// Processes a command key.
    /// </summary>
    /// <param name="msg">A <see cref="Message"/>, passed by reference, that represents the Win32 message to process.</param>
    /// <param name="keyData">One of the <see cref="Keys"/> values that represents the key to process.</param>
    /// <returns><see langword="true"/> if the character was processed by the control; otherwise, <see langword="false"/>.</returns>
    protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
    {
      bool result;

      switch (keyData)
      {
        // Ctrl+E is handled here before any child control sees it, and it is always reported as
        // handled.
        case Keys.Control | Keys.E:
          this.ActivateSearch();
          result = true;
          break;
        default:
          result = base.ProcessCmdKey(ref msg, keyData);
          break;
      }

      return result;
    }

    /// <summary>
    /// Selects the specified page.
    /// </summary>
    /// <param name="name">The name.</param>
    protected void SelectPage(string name)
    {
      if (_pages.Contains(name))
      {
        this.SelectPage(_pages[name]);
      }
    }

    /// <summary>
    /// Selects the specified page.
    /// </summary>
    /// <param name="page">The page.</param>
    protected void SelectPage(OptionPage page)
    {
      this.SuspendLayout();

      try
      {
        this.ActivePage = page;
        this.HelpTopic = page.HelpTopic;

        // All known pages, error panels included, are hidden first so only the selected one is
        // visible afterwards.
        foreach (Control editor in _pageLookup.Values)
        {
          editor.Visible = false;
        }

        if (_pageLookup.TryGetValue(page.Name, out Control control))
        {
          this.HostPage(page, control);
          control.Visible = true;
        }
        else
        {
          // A page not yet created is built the first time it is selected; this is how pages load
          // on demand.
          control = this.AddPage(page);

          if (control != null)
          {
            control.Visible = true;
          }
        }
      }
      finally
      {
        this.ResumeLayout();
      }

      // Raised after ResumeLayout, so handlers see the new page already laid out.
      this.OnActivePageChanged(EventArgs.Empty);
    }

    /// <summary>
    /// Shows an error while loading an option page.
    /// </summary>
    /// <param name="page">The page.</param>
    /// <param name="message">The message.</param>
    /// <param name="exception">The exception.</param>
    protected void ShowError(OptionPage page, string message, Exception exception)
    {
      Control errorPanel;

      if (exception == null)
      {
        errorPanel = new MessageOptionPanel
        {
          Text = message
        };
      }
      else
      {
        errorPanel = new ExceptionOptionPanel
        {
          Text = message,
          Exception = exception
        };
      }

      errorPanel.Visible = false;
      errorPanel.Dock = DockStyle.Fill;

      // The panel is hidden until its page is selected, and it is stored under the page name so it
      // is shown in place of the page.
      this.GetPageHost(page).Controls.Add(errorPanel);

      _pageLookup.Add(page.Name, errorPanel);
    }

    /// <summary>
    /// Validates the pages.
    /// </summary>
    /// <returns><see langword="true"/> if the user input is valid; otherwise <see langword="false"/>.</returns>
    protected virtual bool ValidatePages()
    {
      bool result = true;
      IOptionPage[] pages = this.GetOptionPages();

      for (int i = 0; i < pages.Length; i++)
      {
        IOptionPage page = pages[i];

        // Only changed pages are validated. The first invalid page is selected so the user sees
        // the problem, and checking stops there.
        if (page.IsDirty && !page.ValidateSettings())
        {
          this.SelectPage(page.Name);
          result = false;

          if (!result)
          {
            break;
          }
        }
      }

      return result;
    }

    #endregion

    #region Private Members

    private void LoadPages()
    {
      // While a search is active only the matching pages are listed.
      OptionPageCollection pages = _restrictedPages ?? _pages;
      OptionPage selectedPage = null;

      this.BeginLoadPages();

      for (int i = 0; i < pages.Count; i++)
      {
        OptionPage page = pages[i];

        // The active page is kept selected across reloads, such as a change of search text, as
        // long as it is still in the list being shown.
        if (page == this.ActivePage)
        {
          selectedPage = page;
        }

        this.AddPageUiElement(page);
      }

      this.EndLoadPages();

      if (selectedPage != null)
      {
        this.SelectPage(selectedPage.Name);
      }
      else if (pages.Count > 0)
      {
        this.SelectPage(pages[0].Name);
      }
    }

    private void ProcessPages(Action<IOptionPage> action)
    {
      // BeginAction and EndAction bracket the whole pass over the pages.
      this.BeginAction();

      IOptionPage[] pages = this.GetOptionPages();

      for (int i = 0; i < pages.Length; i++)
      {
        action(pages[i]);
      }

      this.EndAction();
    }

    private IOptionPage[] GetOptionPages()
    {
      // The result follows the lookup's order, which is the order the pages were created in and
      // not their order in Pages.
      Dictionary<string, Control>.ValueCollection values = _pageLookup.Values;
      IOptionPage[] pages = new IOptionPage[values.Count];

      int index = 0;

      foreach (Control value in values)
      {
        pages[index++] = (IOptionPage)value;
      }

      return pages;
    }

    private bool IsAnyTextInTreeMatchingSearchText(Control control)
    {
      // Matching is ordinal and ignores case, so "font" matches "Font Size"; a control whose own
      // text does not match is still a match when any descendant's text does.
      bool result = control.Text.Contains(_searchText, StringComparison.OrdinalIgnoreCase);

      if (!result && control.HasChildren)
      {
        Control.ControlCollection controls = control.Controls;
        int count = controls.Count;

        for (int i = 0; i < count; i++)
        {
          Control child = controls[i];

          if (this.IsAnyTextInTreeMatchingSearchText(child))
          {
            result = true;
            break;
          }
        }
      }

      return result;
    }

    private void OnFormAccepting(object sender, EventArgs e)
    {
      // Both OK and Apply come here. Apply saves but leaves DialogResult alone, so the dialog
      // stays open.
      bool result = this.ValidatePages();

      if (result)
      {
        this.ApplyChanges();

        if (sender == _okButton)
        {
          this.DialogResult = DialogResult.OK;
        }
      }
      else
      {
        // None cancels the close that the OK button, as AcceptButton, would otherwise cause when
        // validation fails.
        this.DialogResult = DialogResult.None;
      }
    }

    private void SearchTextChanging()
    {
      // Null and empty both mean no filter, which shows every page.
      if (string.IsNullOrEmpty(_searchText))
      {
        _restrictedPages = null;
      }
      else
      {
        // Every page has to be created before filtering, because matching walks the live controls
        // held in the lookup, and pages never opened would otherwise never match.
        this.LoadAll();

        // A fresh collection is built on every change, so an earlier search never narrows a later
        // one.
        _restrictedPages = new OptionPageCollection();

        // Pages that failed to load are in the lookup too, under the same name, so their error
        // panel text is searched as well.
        foreach (KeyValuePair<string, Control> pair in _pageLookup)
        {
          OptionPage page = _pages[pair.Key];
          Control control = pair.Value;

          if (this.IsAnyTextInTreeMatchingSearchText(control))
          {
            this.AddToSearchFilter(_restrictedPages, page);
          }
        }
      }

      // The page list is rebuilt for both a non-empty and a cleared search; a cleared search puts
      // the full list back.
      this.LoadPages();
    }

    private void AddToSearchFilter(OptionPageCollection target, OptionPage page)
    {
      // if any matches are on child pages, add the parent page as well
      OptionPage parent = page.Parent;

      while (parent != null)
      {
        this.AddToSearchFilter(target, parent);
        parent = null;
      }

      // A page that is already present is skipped, so a parent shared by several matching children
      // is added only once.
      if (!target.Contains(page.Name))
      {
        target.Add(page);
      }
    }

    #endregion

    #region IContainer

    /// <summary> 
    /// Clean up any resources being used.
    /// </summary>
    /// <param name="disposing">True if managed resources should be disposed; otherwise, false.</param>
    protected override void Dispose(bool disposing)
    {
      if (disposing)
      {
        // Pages that are not currently in a host would not be disposed with the form, so they are
        // disposed here; ones already disposed are skipped.
        foreach (Control control in _pageLookup.Values.Where(c => c != null && !c.IsDisposed))
        {
          control.Dispose();
        }
      }
      base.Dispose(disposing);
    }

    #region Component Designer generated code

    private void InitializeComponent()
    {
      _okButton = new Button();
      _cancelButton = new Button();
      _applyButton = new Button();
      this.SuspendLayout();
      // 
      // OK
      // 
      _okButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
      _okButton.Location = new Point(375, 406);
      _okButton.Name = "OK";
      _okButton.Size = new Size(75, 23);
      _okButton.TabIndex = 1;
      _okButton.Text = "OK";
      _okButton.UseVisualStyleBackColor = true;
      _okButton.Click += this.OnFormAccepting;
      // 
      // Apply
      // 
      _applyButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
      _applyButton.Location = new Point(537, 406);
      _applyButton.Name = "Apply";
      _applyButton.Size = new Size(75, 23);
      _applyButton.TabIndex = 3;
      _applyButton.Text = "&Apply";
      _applyButton.UseVisualStyleBackColor = true;
      _applyButton.Click += this.OnFormAccepting;
      // 
      // Cancel
      // 
      _cancelButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
      _cancelButton.DialogResult = DialogResult.Cancel;
      _cancelButton.Location = new Point(456, 406);
      _cancelButton.Name = "Cancel";
      _cancelButton.Size = new Size(75, 23);
      _cancelButton.TabIndex = 2;
      _cancelButton.Text = "Cancel";
      _cancelButton.UseVisualStyleBackColor = true;
      // 
      // OptionsDialog
      // 
      this.AcceptButton = _okButton;
      this.AutoScaleDimensions = new SizeF(6F, 13F);
      this.CancelButton = _cancelButton;
      this.ClientSize = new Size(624, 441);
      this.Controls.Add(_okButton);
      this.Controls.Add(_applyButton);
      this.Controls.Add(_cancelButton);
      this.FormBorderStyle = FormBorderStyle.Sizable;
      this.HelpButton = true;
      this.Name = "OptionsDialog";
      this.SizeGripStyle = SizeGripStyle.Show;
      this.Text = "Options";
      this.ResumeLayout(false);
    }

    #endregion

    #endregion
  }
}
