/*
 * A text command that edits the project's website address. When the value changes, it rewrites the
 * start of each form URI that began with the old address, then stores the new address on the
 * project. The IsUpdating flag makes a change raised during that work return at once instead of
 * re-entering the handler.
 */
using System;

namespace Cyotek.Web.Crawler.Ui.Commands
{
  public class SettingsUriCommand : CrawlerTextCommand
  {
    #region Constants

    private const string ResourceFieldUri = "The address of the website to crawl";

    #endregion

    #region Fields

    private bool _isUpdating;

    #endregion

    #region Constructors

    public SettingsUriCommand()
      : base("SettingsUri")
    {
      this.Text = "Website &address:";
      this.ToolTipText = ResourceFieldUri;
    }

    #endregion

    #region Properties

    protected bool IsUpdating
    {
      get => _isUpdating;
      set => _isUpdating = value;
    }

    #endregion

    #region Overrides

    protected override void OnValueChanged(EventArgs e)
    {
      WebCrawlerProject settings;
      string newValue;
      bool updating;

      updating = this.IsUpdating;

      if (updating)
      {
        return;
      }

      this.IsUpdating = true;

      base.OnValueChanged(e);

      newValue = this.Value;
      settings = this.Settings;

      if (settings != null)
      {
        // Forms are left untouched when there was no previous address or the new value is empty,
        // but the project address is still set below.
        if (settings.Uri != null && !string.IsNullOrEmpty(newValue))
        {
          string oldRoot;

          oldRoot = settings.Uri;

          // update any forms which begin with the same uri
          foreach (Form form in settings.Forms)
          {
            if (!string.IsNullOrEmpty(form.Uri) && form.Uri.StartsWith(oldRoot, StringComparison.InvariantCultureIgnoreCase))
            {
              form.Uri = newValue + form.Uri.Substring(oldRoot.Length);
            }
          }
        }

        // finally, change the actual website target
        settings.Uri = newValue;
      }

      this.IsUpdating = false;
    }

    #endregion
  }
}
