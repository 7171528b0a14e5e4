/*
 * A Help drop-down menu item whose entries open web pages, show help, run an About dialog, or
 * raise CustomFeedbackOptionsRequest for the host to handle. InitializeComponent builds and wires
 * the items. The first time the drop-down is shown, UpdateMenu enables items from the current help
 * resolver, product code and feedback flag, assigns images and applies translations. It then sets
 * a flag so later shows skip that work.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Cyotek.Web;
using Cyotek.Windows.Forms.Properties;

namespace Cyotek.Windows.Forms;

/// <summary>
/// A menu that can be used in standard help menus
/// </summary>
public partial class HelpMenu : ToolStripMenuItem
{
    /// <summary>
    /// Key object for this event's handlers in the component's Events list; lookups match by
    /// reference, so this one instance must be used for add, remove and raise.
    /// </summary>
    private static readonly object CustomerFeedbackOptionsRequestEvent = new();

    /// <summary>
    /// Read only inside UpdateMenu, so a change made after the first drop-down show does not change
    /// the Receive Updates item's enabled state.
    /// </summary>
    private bool _allowCustomerFeedbackOptions;

    /// <summary>
    /// Set true by UpdateMenu; while true, OnDropDownShow skips UpdateMenu, so the setup runs once
    /// per instance.
    /// </summary>
    private bool _dropdownClosed;

    #region  Constructors 

    /// <summary>
    /// Initializes a new instance of the <see cref="HelpMenu"/> class.
    /// </summary>
    public HelpMenu()
        : this(null)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="HelpMenu"/> class.
    /// </summary>
    public HelpMenu(IContainer container)
    {
        // The parameterless constructor passes null here, and then the menu is not added to any
        // container.
        if (container != null)
        {
            container.Add(this);
        }

        this.InitializeComponent();
    }

    #endregion  Constructors 

    #region  Public Events 

    /// <summary>
    /// Occurs when the receive updates menu item is clicked.
    /// </summary>
    [Category("Action")]
    public event EventHandler<EventArgs> CustomFeedbackOptionsRequest
    {
        // Handlers are kept in the inherited Events list, keyed by the static object, rather than
        // in a delegate field.
        add => this.Events.AddHandler(CustomerFeedbackOptionsRequestEvent, value);
        remove => this.Events.RemoveHandler(CustomerFeedbackOptionsRequestEvent, value);
    }

    #endregion  Public Events 

    #region  Public Properties 

    /// <summary>
    /// Gets or sets a value indicating whether the user can configure feedback options. This enables the receive updates menu item.
    /// </summary>
    [DefaultValue(false)]
    [Category("Behavior")]
    public bool AllowCustomerFeedbackOptions
    {
        get => _allowCustomerFeedbackOptions;
        set => _allowCustomerFeedbackOptions = value;
    }

    #endregion  Public Properties

    #region  Public Methods 

    /// <summary>
    /// Applies translated text to the menu items.
    /// </summary>
    public void Localize()
    {
        // Without language folders, the designer-assigned English text stays in place.
        if (TranslationProvider.LanguageFoldersPresent)
        {
            TranslationServices.T(_helpTopicsMenuItem, "Show Help", 'v');
            TranslationServices.T(_checkForUpdatesMenuItem, "Check for Updates", 'u');
            TranslationServices.T(_openKbMenuItem, "Visit Cyotek Knowledge Base...", 'k');
            TranslationServices.T(_reportIssueMenuItem, "Report Issue", 'r');
            TranslationServices.T(_receiveUpdatesMenuItem, "Receive Updates", 'f');
            TranslationServices.T(_supportMenuItem, "Visit Support Center", 'u');
            TranslationServices.T(_visitForumsMenuItem, "Visit Forums...", 'o');
            TranslationServices.T(_privacyPolicyMenuItem, "View Privacy Policy", 'p');
            TranslationServices.T(_donateMenuItem, "Support Cyotek with a Donation", 'd');
            // The About caption is a format string; the product name fills its {0} placeholder.
            TranslationServices.T(_aboutMenuItem, "About {0}...", 'a', Application.ProductName);
        }
    }

    #endregion  Public Methods 

    #region  Protected Methods 

    /// <summary>
    /// Raises the <see cref="HelpMenu.CustomFeedbackOptionsRequest"/> event.
    /// </summary>
    /// <param name="e">A <see cref="EventArgs"/> that contains the event data.</param>
    protected virtual void OnCustomFeedbackOptionsRequest(EventArgs e)
    {
        EventHandler<EventArgs> handler;

        // The lookup yields null when no handler is attached, and the null-conditional call below
        // then does nothing.
        handler = (EventHandler<EventArgs>)this.Events[CustomerFeedbackOptionsRequestEvent];

        handler?.Invoke(this, e);
    }

    /// <summary>
    /// Raises the <see cref="ToolStripDropDownItem.DropDownOpening"/> event.
    /// </summary>
    /// <param name="e">The <see cref="EventArgs"/> object associated with the event.</param>
    protected override void OnDropDownShow(EventArgs e)
    {
        // Only the first show prepares the menu; every show still reaches the base call.
        if (!_dropdownClosed)
        {
            this.UpdateMenu();
        }

        base.OnDropDownShow(e);
    }

    #endregion  Protected Methods

    #region  Event Handling 

    private void HandleAboutMenuItemClick(object sender, EventArgs e)
    {
        AboutDialog dialog;

        dialog = new AboutDialog();

        // The dialog is disposed even if Run throws.
        try
        {
            dialog.Run();
        }
        finally
        {
            dialog?.Dispose();
        }
    }

    private void HandleCheckForUpdatesMenuItemClick(object sender, EventArgs e)
    {
        ProcessHelpers.OpenWebPage(CyotekUri.GetClientUpdateCheckUri());
    }

    private void HandleHelpTopicsMenuItemClick(object sender, EventArgs e)
    {
        // Without a resolver, the click does nothing; UpdateMenu also disables this item in that
        // case.
        if (HelpSystem.HelpRequestResolver != null)
        {
            // A null topic is passed, with the form that owns the menu strip.
            HelpSystem.ShowTopic(this.Owner.FindForm(), null);
        }
    }

    private void HandleInstalledVersionMenuClick(object sender, EventArgs e)
    {
        // The Receive Updates item only forwards its click as this event; what happens next is up
        // to the subscriber.
        this.OnCustomFeedbackOptionsRequest(e);
    }

    private void HandleOpenDonateMenuItemClick(object sender, EventArgs e)
    {
        ProcessHelpers.OpenWebPage(CyotekUri.GetDonateUri());
    }

    private void HandleOpenForumMenuItemClick(object sender, EventArgs e)
    {
        ProcessHelpers.OpenWebPage(CyotekUri.GetForumUri());
    }

    private void HandleOpenKBMenuItemClick(object sender, EventArgs e)
    {
        ProcessHelpers.OpenWebPage(CyotekUri.GetKbUri());
    }

    private void HandleOpenPrivacyPolicyMenuItemClick(object sender, EventArgs e)
    {
        ProcessHelpers.OpenWebPage(CyotekUri.GetPrivacyPolicyUri());
    }

    private void HandleReportIssueMenuItemClick(object sender, EventArgs e)
    {
        ProcessHelpers.OpenWebPage(CyotekUri.GetCreateIssueUri());
    }

    private void HandleSupportMenuItemClick(object sender, EventArgs e)
    {
        ProcessHelpers.OpenWebPage(CyotekUri.GetSupportUri());
    }

    #endregion  Event Handling

    #region  Private Methods 

    private void UpdateMenu()
    {
        bool hasProductCode;

        _helpTopicsMenuItem.Enabled = HelpSystem.HelpRequestResolver != null;

        // A null or empty product code disables five items; Visit Forums and View Privacy Policy
        // stay enabled either way.
        hasProductCode = !string.IsNullOrEmpty(AssemblyHelpers.GetProductCode());
        _reportIssueMenuItem.Enabled = hasProductCode;
        _supportMenuItem.Enabled = hasProductCode;
        _checkForUpdatesMenuItem.Enabled = hasProductCode;
        _openKbMenuItem.Enabled = hasProductCode;
        _donateMenuItem.Enabled = hasProductCode;
        _receiveUpdatesMenuItem.Enabled = _allowCustomerFeedbackOptions;

        _helpTopicsMenuItem.Image = Resources.bmi;
        _reportIssueMenuItem.Image = Resources.bmm;
        _visitForumsMenuItem.Image = Resources.bmk;
        _openKbMenuItem.Image = Resources.bml;
        _donateMenuItem.Image = Resources.bmj;
        // Localize is called here so translated text is applied when the menu is first shown, even
        // if the host never calls it.
        this.Localize();

        _dropdownClosed = true;
    }

    #endregion  Private Methods
}
