/*
 * Main window that runs one link check at a time and shows each link it checks as a row.
 * CheckLinks validates the typed address, adds it to the most-recently-used list, clears the rows
 * and starts a new LinkCrawler in the background. The crawler's LinkChecked events are queued onto
 * the UI thread to add rows. Its completion turns the controls back on and writes a summary to the
 * status bar. Stop cancels the current crawler, and the other toolbar buttons open the selected
 * address, clear the history or show the about box.
 */
namespace Cyotek.WebCopy.LinkCheckerClient
{
  using System;
  using System.Drawing;
  using System.Windows.Forms;
  using Cyotek.Net.Http;
  using Cyotek.Web.Crawler;
  using Cyotek.Windows.Forms;
  using Cyotek.WebCopy.LinkChecker;
  using Form = System.Windows.Forms.Form;

  /// <summary>
  /// Main window of the link checker: checks the links of an address with a LinkCrawler and lists
  /// each link with its status.
  /// </summary>
  public partial class LinkCheckerClientForm : Form
  {
    #region Fields

    /// <summary>
    /// Replaced on every check; Stop and the completion handler always use the latest crawler.
    /// </summary>
    private LinkCrawler _crawler;

    /// <summary>
    /// Loaded once in the constructor and assigned to the address box again after each change, so
    /// the dropdown shows the new list.
    /// </summary>
    private readonly MostRecentlyUsed _mru;

    #endregion Fields

    #region Constructors

    public LinkCheckerClientForm()
    {
      this.InitializeComponent();

      this.Icon = Icon.FromHandle(Properties.Resources.ImageOne.GetHicon());

      this._mru = new MostRecentlyUsed("LinkChecker");
      this._mru.Load();
      this.urlToolStripComboBox.MostRecentlyUsed = this._mru;
    }

    #endregion Constructors

    #region Methods

    /// <summary>
    /// Starts checking the address in the address box; a crawler serves one run only, so each
    /// check creates a new one.
    /// </summary>
    private void CheckLinks()
    {
      Uri uri;

      // SafeCreateHttpUri gives null for text it cannot turn into an address, and the scheme check
      // then rejects anything but http or https.
      uri = UriHelpers.SafeCreateHttpUri(this.urlToolStripComboBox.Text.Trim());

      if (uri == null || !UriHelpers.IsHttpOrHttps(uri))
      {
        MessageBox.Show(this, "Enter the address of a website.", this.Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
      }
      else
      {
        this._mru.Add(UriHelpers.ToRawString(uri));
        this.urlToolStripComboBox.MostRecentlyUsed = this._mru;

        // Rows from the previous check are cleared before the new crawler starts adding its own.
        this.linksListView.Items.Clear();
        this.SetBusy(true);
        this.statusToolStripStatusLabel.Text = "Checking " + UriHelpers.ToRawString(uri) + "...";

        // A crawler serves only one run, so each check builds a new one with its own handlers.
        this._crawler = new LinkCrawler(uri);
        this._crawler.LinkChecked += this.CrawlerLinkCheckedHandler;
        this._crawler.AnalyzeAsyncCompleted += this.CrawlerAnalyzeAsyncCompletedHandler;
        this._crawler.AnalyzeAsync();
      }
    }

    private void AddLink(LinkInfo link)
    {
      ListViewItem item;
      int status;

      status = (int)link.HttpStatus;

      item = new ListViewItem(UriHelpers.ToRawString(link.Uri));
      // A status of 0 means the link was never checked, so it shows no number and "Not checked".
      item.SubItems.Add(status == 0 ? string.Empty : status.ToString());
      item.SubItems.Add(status == 0 ? "Not checked" : HttpClient.GetStatusDesription(link.HttpStatus));
      // The index follows the order of images in the designer's image list: 3 for unchecked, 1 for
      // redirects, 2 for 400 and above, otherwise 0. For example, 404 gives 2 and 200 gives 0.
      item.ImageIndex = status == 0 ? 3 : HttpClient.IsRedirectResponse(link.HttpStatus) ? 1 : status >= 400 ? 2 : 0;
      item.Tag = link;

      this.linksListView.Items.Add(item);
    }

    private void SetBusy(bool busy)
    {
      // While busy, Check and the address box are off and only Stop is on; the Enter key handler
      // checks the same flag, so a second check cannot start over a running one.
      this.checkToolStripButton.Enabled = !busy;
      this.urlToolStripComboBox.Enabled = !busy;
      this.stopToolStripButton.Enabled = busy;
    }

    #endregion Methods

    #region Event Handlers

    /// <summary>
    /// BeginInvoke queues the row onto the UI thread without waiting, so the crawler is not held up
    /// by the list view.
    /// </summary>
    private void CrawlerLinkCheckedHandler(object sender, LinkCheckedEventArgs e)
    {
      // Raised on the crawler's worker thread.
      this.BeginInvoke(new Action<LinkInfo>(this.AddLink), e.LinkInfo);
    }

    private void CrawlerAnalyzeAsyncCompletedHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e)
    {
      LinkCrawler crawler;

      crawler = this._crawler;

      this.SetBusy(false);
      // e.Cancelled chooses between "Stopped" and "Done", and the counts are read from the crawler
      // that has just finished.
      this.statusToolStripStatusLabel.Text = string.Format("{0}: {1} links, {2} errors, {3} not found, {4} redirects, {5} external, {6} not checked", e.Cancelled ? "Stopped" : "Done", crawler.Settings.LinkMap.Count, crawler.ErrorCount2, crawler.NotFoundCount2, crawler.RedirectCount2, crawler.InternalLinkCount2, crawler.ExceptionCount2);
    }

    private void checkToolStripButton_Click(object sender, EventArgs e)
    {
      this.CheckLinks();
    }

    private void stopToolStripButton_Click(object sender, EventArgs e)
    {
      // The null check lets Stop do nothing before any check has been started.
      this._crawler?.Cancel();
    }

    private void urlToolStripComboBox_KeyDown(object sender, KeyEventArgs e)
    {
      // Enter starts a check only when Check is enabled, that is, when no crawl is running;
      // SuppressKeyPress keeps the key from reaching the combo box.
      if (e.KeyCode == Keys.Enter && this.checkToolStripButton.Enabled)
      {
        e.SuppressKeyPress = true;
        this.CheckLinks();
      }
    }

    /// <summary>
    /// Also wired to the list view's ItemActivate event; with MultiSelect off, it opens the address
    /// text of the single selected row.
    /// </summary>
    private void openToolStripButton_Click(object sender, EventArgs e)
    {
      if (this.linksListView.SelectedItems.Count != 0)
      {
        ProcessHelpers.OpenUrl(this.linksListView.SelectedItems[0].Text);
      }
    }

    private void clearToolStripButton_Click(object sender, EventArgs e)
    {
      // The emptied list is assigned again so the dropdown drops its entries at once.
      this._mru.Clear();
      this.urlToolStripComboBox.MostRecentlyUsed = this._mru;
    }

    private void aboutToolStripButton_Click(object sender, EventArgs e)
    {
      AboutDialog.ShowAboutDialog();
    }

    #endregion Event Handlers
  }
}
