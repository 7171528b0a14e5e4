/*
 * Shows the outcome of a submitted error report. On load, a relative event path is derived from
 * the result's URIs, a status message is written into the top label, and one control per returned
 * action is stacked in the scrollable panel. Actions of type "visit" become plain labels; all
 * others become command link buttons handled by FormOnButtonClicked. Every navigation passes
 * through NavigateTo, and the derived _eventUri feeds the message, the footer text box and the
 * go-back link.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using Cyotek.ErrorVault.Client;
using Cyotek.ErrorVault.Client.Serialization;

namespace Cyotek.ExceptionHandler
{
  internal partial class ErrorReportForm : ErrorDialog
  {
    #region Fields

    private const string BaseUri = "https://errors.example/projects/";

    private readonly EventActionResult _actionResult;

    private string _eventUri;

    #endregion

    #region Constructors

    public ErrorReportForm()
    {
      this.InitializeComponent();
    }

    public ErrorReportForm(EventActionResult actionResult)
      : this()
    {
      _actionResult = actionResult;
    }

    #endregion

    #region Methods

    protected override void OnLoad(EventArgs e)
    {
      base.OnLoad(e);

      // With the parameterless constructor there is no result, so the designer text stays and the
      // panel is left empty. ProcessActionResult must run first because the next two steps and the
      // text box read _eventUri.
      if (_actionResult != null)
      {
        this.ProcessActionResult(_actionResult);
        this.ProcessErrorResult(_actionResult);
        this.AddButtons(_actionResult.Actions);
        _eventUriTextBox.Text = _eventUri;
      }
    }

    protected override void OnShown(EventArgs e)
    {
      base.OnShown(e);

      // Gives focus to the first action control if any were added, otherwise to the close button.
      if (_buttonPanel.Controls.Count > 0)
      {
        _buttonPanel.Controls[0].Focus();
      }
      else
      {
        _closeButton.Focus();
      }
    }

    private void AddButtons(List<EventAction> actions)
    {
      _buttonPanel.SuspendLayout();

      Control button;
      int y = 0;
      // Subtracts the scroll bar width so the controls stay fully visible when the panel scrolls.
      int width = _buttonPanel.ClientSize.Width - SystemInformation.VerticalScrollBarWidth;

      // Places the panel below the message label and above the close button, using its margins as
      // gaps.
      _buttonPanel.Top = _errorMessageLabel.Bottom + _buttonPanel.Margin.Top;
      _buttonPanel.Height = _closeButton.Top - (_buttonPanel.Top + _buttonPanel.Margin.Bottom);

      foreach (EventAction action in actions)
      {
        if (string.Equals(action.Type, "visit", StringComparison.InvariantCultureIgnoreCase))
        {
          button = new AutoHeightLabel
          {
            Margin = new Padding(0, 0, 0, 12)
          };
        }
        else
        {
          button = new CommandLinkButton();
          button.Click += this.FormOnButtonClicked;
        }

        button.Width = width;
        button.Left = 0;
        button.Tag = action;
        button.Top = y;
        button.Text = action.Description;
        _buttonPanel.Controls.Add(button);

        // Stacks the controls downward; a control 30 high with the label's bottom margin of 12
        // moves y from 0 to 42.
        y += button.Height + button.Margin.Vertical;
      }

      _buttonPanel.ResumeLayout();
    }

    private void CloseButtonOnClick(object sender, EventArgs e)
    {
      this.Close();
    }

    private void FormOnButtonClicked(object sender, EventArgs e)
    {
      EventAction action;

      action = (EventAction)((Control)sender).Tag;
      if (string.Equals(action.Type ?? string.Empty, "visit", StringComparison.OrdinalIgnoreCase))
      {
        this.NavigateTo(action.Command);
      }
      else
      {
        MessageBox.Show(string.Format(Strings.UnsupportedButtonActionMessage, action.Type), this.Text, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
      }
    }

    private void GoBackLinkOnClick(object sender, EventArgs e)
    {
      // The go-back path and _eventUri are joined and escaped together, then appended to BaseUri.
      this.NavigateTo(BaseUri + Uri.EscapeUriString(Strings.GoBackUriPath + _eventUri));
    }

    private void ProcessActionResult(EventActionResult actionResult)
    {
      // OccurrenceUri wins over EventUri, and only a URI under BaseUri is used, with that prefix
      // removed; BaseUri + "p/e/1" gives "p/e/1". Anything else falls back to the home path.
      if (!string.IsNullOrEmpty(actionResult.OccurrenceUri) && actionResult.OccurrenceUri.StartsWith(BaseUri, StringComparison.OrdinalIgnoreCase))
      {
        _eventUri = actionResult.OccurrenceUri.Substring(BaseUri.Length);
      }
      else if (!string.IsNullOrEmpty(actionResult.EventUri) && actionResult.EventUri.StartsWith(BaseUri, StringComparison.OrdinalIgnoreCase))
      {
        _eventUri = actionResult.EventUri.Substring(BaseUri.Length);
      }
      else
      {
        _eventUri = Strings.HomeUriPath;
      }
    }

    private void RectanglePanelPaint(object sender, PaintEventArgs e)
    {
      int width;
      Size size;

      size = _gradientPanel.ClientSize;
      width = size.Width;

      // A dark line above a light one draws an etched separator along the footer's top edge.
      e.Graphics.DrawLine(SystemPens.ControlDark, 0, 0, width, 0);
      e.Graphics.DrawLine(SystemPens.ControlLight, 0, 1, width, 1);
    }

    private void NavigateTo(string uri)
    {
      Uri target;

      // Relative or malformed strings and any scheme other than http or https are ignored without
      // a message.
      if (!Uri.TryCreate(uri, UriKind.Absolute, out target) || (target.Scheme != Uri.UriSchemeHttp && target.Scheme != Uri.UriSchemeHttps))
      {
        return;
      }

      try
      {
        Process.Start(uri);
      }
      catch (Exception ex)
      {
        MessageBox.Show(string.Format(Strings.NavigationFailedMessage, uri, ex.GetBaseException().Message));
      }
    }

    private void ProcessErrorResult(EventActionResult result)
    {
      string reason;

      // A new event takes precedence over a resolved one; otherwise the event counts as updated.
      reason = result.NewEvent ? Strings.EventSucceededNew : (result.Resolved ? Strings.EventSucceededResolved : Strings.EventSucceededUpdated);
      // Placeholders are expanded before the time token is replaced with the event path.
      _errorMessageLabel.Text = Strings.BackButtonFormat + ErrorReporter.ExpandPlaceholders(reason).Replace(TokenStrings.TimeToken, _eventUri);
    }

    #endregion
  }
}
