/*
 * Displays a downloaded file with the first registered content viewer whose MIME patterns match
 * the file's content type, or shows a message label instead. Viewer controls are created on
 * demand, added as children and reused on later calls, and only the active one stays visible.
 */
using System.Drawing;
using System.IO;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Cyotek.ExceptionHandler;

namespace Cyotek.Web.Crawler.Ui
{
  /// <summary>
  /// Encapsulates a <see cref="Panel"/> containing a viewer for downloaded content.
  /// </summary>
  internal class LinkViewPanel : Panel
  {
    #region Fields

    /// <summary>
    /// Fills the panel and shows the reason nothing is displayed; it is hidden whenever a viewer
    /// succeeds.
    /// </summary>
    private readonly Label _messageLabel;

    #endregion

    #region Constructors

    public LinkViewPanel()
    {
      this._messageLabel = new Label
      {
        Text = "No data to display",
        TextAlign = ContentAlignment.MiddleCenter,
        AutoEllipsis = true,
        Dock = DockStyle.Fill,
        AutoSize = false
      };

      this.Controls.Add(this._messageLabel);
    }

    #endregion

    #region Methods

    public void ShowLink(LinkInfo link)
    {
      // A null link passes null for both values, which ends in "No file available".
      this.ShowContent(link?.ContentType, link?.LocalFileName);
    }

    public void ShowContent(string contentType, string filePath)
    {
      string errorMessage;
      Control supportedControl;

      errorMessage = null;
      supportedControl = null;

      // Checks run in order: a missing path is reported before a missing content type, and the
      // file's existence is tested last.
      if (string.IsNullOrEmpty(filePath))
      {
        errorMessage = "No file available";
      }
      else if (string.IsNullOrEmpty(contentType))
      {
        errorMessage = "No content type available";
      }
      else if (!File.Exists(filePath))
      {
        errorMessage = "File is no longer available";
      }
      else
      {
        // Viewers are tried in collection order, and the first match whose control can be obtained
        // wins; an existing child of the viewer's InstanceType is reused rather than created
        // again.
        foreach (IContentViewer all in ContentViewerCollection.All)
        {
          if (this.IsSupported(all.SupportedMimeTypes, contentType))
          {
            foreach (Control control in this.Controls)
            {
              if (control.GetType() == all.InstanceType)
              {
                supportedControl = control;
                break;
              }
            }

            if (supportedControl == null)
            {
              // If creation throws or returns null, supportedControl stays null, so the loop goes
              // on to the next matching viewer.
              ExceptionManager.PerformAction(() =>
              {
                supportedControl = (Control)all.CreateViewer();

                if (supportedControl != null)
                {
                  supportedControl.Dock = DockStyle.Fill;
                  this.Controls.Add(supportedControl);
                }
              }, "An unexpected error has occurred.", "Attempting to create a viewer instance for this content type");
            }

            if (supportedControl != null)
            {
              // Errors raised while viewing are handled inside PerformAction, and the loop still
              // stops, so the control counts as supported.
              ExceptionManager.PerformAction(() => all.View(supportedControl, null, filePath), "An unexpected error has occurred.", "Attempting to view the file");

              break;
            }
          }
        }

        if (supportedControl == null)
        {
          errorMessage = string.Format("Unsupported content type '{0}'", contentType);
        }
      }

      // The label is never supportedControl, so on success it is hidden along with unused viewers;
      // on any error every control is hidden and the label is then re-shown.
      foreach (Control control in this.Controls)
      {
        control.Visible = string.IsNullOrEmpty(errorMessage) && control == supportedControl;
      }

      if (!string.IsNullOrEmpty(errorMessage))
      {
        this._messageLabel.Text = errorMessage;
        this._messageLabel.Visible = true;
      }
    }

    /// <summary>
    /// Each entry is a case-insensitive regular expression matched anywhere in the content type; an
    /// empty array gives false.
    /// </summary>
    private bool IsSupported(string[] supported, string contentType)
    {
      bool isSupported;
      int index;

      isSupported = false;
      index = 0;

      while (index < supported.Length)
      {
        if (Cyotek.RegexFactory.GetRegex(supported[index], RegexOptions.IgnoreCase).IsMatch(contentType))
        {
          isSupported = true;
          break;
        }

        index++;
      }

      return isSupported;
    }

    #endregion
  }
}
