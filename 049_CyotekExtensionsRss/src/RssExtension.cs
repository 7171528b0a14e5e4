/*
 * Downloads a syndication feed, caches its items in a Store and lists the newest of them as
 * entries in the drop-down of a toolbar button. Initialize builds the store, icons and fixed menu,
 * but only when the host is not in settings mode and a product code exists. OnStartupComplete may
 * start a timer whose callback, CheckFeed, downloads the feed, rewrites the store while keeping
 * each item's read flag, and then marshals PopulateMenu onto the main form's thread. Clicking a
 * feed entry marks it read and opens it, and user options persist in a settings subkey read lazily
 * through UserSettings.
 */
namespace Cyotek.Extensions.Rss
{
  #region Using Directives

  using System;
  using System.Collections.Generic;
  using System.ComponentModel.Design;
  using System.Drawing;
  using System.Globalization;
  using System.Linq;
  using System.ServiceModel.Syndication;
  using System.Threading;
  using System.Windows.Forms;
  using System.Xml;
  using Cyotek.ApplicationServices;
  using Cyotek.Data;
  using Timer = System.Threading.Timer;

  #endregion Using Directives

  public class RssExtension : AddinBase
  {
    #region Fields

    /// <summary>
    /// Product code that also forms part of the update-check address; when it is empty Initialize
    /// creates no store, icons or menu.
    /// </summary>
    private string _applicationCode;

    private Image _errorIcon;

    private Store _feedStore;

    private ToolStripMenuItem _feedToolStripItem;

    private Image _icon;

    private Image _readIcon;

    private Uri _updateCheckUri;

    private Settings _userSettings;

    /// <summary>
    /// Created only in OnStartupComplete and disposed on entry to CheckFeed, so the automatic check
    /// fires at most once per session.
    /// </summary>
    private Timer _updateTimer;

    #endregion Fields

    #region Properties

    public override string Author => "Alex Example";

    public override string AuthorUri => "http://www.vendor.example";

    public bool AutomaticUpdateCheck
    {
      get => this.UserSettings.GetBoolean(nameof(this.AutomaticUpdateCheck), true);
      set => this.UserSettings.SaveSetting(nameof(this.AutomaticUpdateCheck), value);
    }

    public override string Description => "Allows SBookmark to check a RSS/Atom feed for updates and sync those changes locally.";

    /// <summary>
    /// Persisted as the invariant text of DateTime.ToBinary; text that fails to parse becomes 0,
    /// which FromBinary turns into DateTime.MinValue.
    /// </summary>
    public DateTime LastUpdateCheck
    {
      get
      {
        DateTime result;

        long value;

        if (!long.TryParse(this.UserSettings.GetString(nameof(this.LastUpdateCheck), long.MinValue.ToString(CultureInfo.InvariantCulture)), out value))
        {
          value = 0;
        }

        result = DateTime.FromBinary(value);

        return result;
      }
      set => this.UserSettings.SaveSetting(nameof(this.LastUpdateCheck), value.ToBinary().ToString(CultureInfo.InvariantCulture));
    }

    /// <summary>
    /// Caps how many feed entries PopulateMenu shows, defaulting to 20.
    /// </summary>
    public int MaxFeedItems
    {
      get => this.UserSettings.GetInt(nameof(this.MaxFeedItems), 20);
      set => this.UserSettings.SaveSetting(nameof(this.MaxFeedItems), value);
    }

    public override string Title => "Rss Feed";

    /// <summary>
    /// Fetches the subkey on first use and caches it in _userSettings.
    /// </summary>
    private Settings UserSettings => this._userSettings ?? (this._userSettings = this.Application.Settings.GetSubKey(nameof(RssExtension)));

    #endregion Properties

    #region Methods

    public override void Initialize(ServiceContainer serviceContainer, StartupMode startupMode)
    {
      base.Initialize(serviceContainer, startupMode);

      IApplication application;

      application = this.Application;

      // When the Settings flag is set, none of the fields below are assigned and the add-in stays
      // inert.
      if ((startupMode & StartupMode.Settings) == 0)
      {
        this._applicationCode = AssemblyHelpers.GetProductCode();

        if (!string.IsNullOrEmpty(this._applicationCode))
        {
          this._feedStore = this.CreateStore(application);

          this._icon = AssemblyHelpers.GetImage(this.GetType().Assembly, "feed.png");
          this._errorIcon = AssemblyHelpers.GetImage(this.GetType().Assembly, "error.png");

          this._readIcon = AssemblyHelpers.GetImage(this.GetType().Assembly, "read.png");
          this._updateCheckUri = new Uri(string.Format("https://www.vendor.example/extensions/{0}/rss-update.json", this._applicationCode));

          IToolbar toolbar;

          toolbar = application.Toolbars.Add("Rss");

          // The top-level item has no text, only an image. Its five fixed drop-down entries carry
          // no Tag, so PopulateMenu never removes them. Feed entries are inserted at index 2,
          // after "Go to Feed" and the separator.
          this._feedToolStripItem = new ToolStripMenuItem(string.Empty, this._icon);

          ToolStripMenuItem autoUpdateItem;

          autoUpdateItem = new ToolStripMenuItem
          {
            Text = TranslationProvider.TranslateWithFallback("Automatic update check", 'a', "Automatic update check"),
            Checked = this.AutomaticUpdateCheck
          };

          autoUpdateItem.Click += this.AutoUpdateItem_Click;

          ((ToolStrip)toolbar).Items.Add(this._feedToolStripItem);

          this._feedToolStripItem.DropDownItems.Add(TranslationProvider.TranslateWithFallback("&Go to Feed", 'r', "Go to Feed"), this._icon, this.GoToFeedMenuItem_Click);
          this._feedToolStripItem.DropDownItems.Add(new ToolStripSeparator());
          this._feedToolStripItem.DropDownItems.Add(autoUpdateItem);
          this._feedToolStripItem.DropDownItems.Add(TranslationProvider.TranslateWithFallback("Chec&k for &Updates", 'u', "Check for Updates"), null, this.CheckForUpdatesMenuItem_Click);
          this._feedToolStripItem.DropDownItems.Add(TranslationProvider.TranslateWithFallback("Mar&k as Read", 'm', "Mark as Read"), null, this.CheckFeedMenuItem_Click);

          this.PopulateMenu();
        }
      }
    }

    public override void OnStartupComplete()
    {
      DateTime since;

      since = this.LastUpdateCheck;

      // A check is scheduled only when enabled and more than a day has passed since the last
      // successful check. A never-set value reads as DateTime.MinValue, so a first run always
      // qualifies.
      if (this.AutomaticUpdateCheck && SystemTime.UtcNow > since.AddDays(1))
      {
        // First tick after 30 seconds; the period is moot because CheckFeed stops and disposes the
        // timer straight away.
        this._updateTimer = new Timer(this.CheckFeed, null, 30000, 30000);
      }

      base.OnStartupComplete();
    }

    private void AutoUpdateItem_Click(object sender, EventArgs e)
    {
      this.AutomaticUpdateCheck = !this.AutomaticUpdateCheck;
      ((ToolStripMenuItem)sender).Checked = this.AutomaticUpdateCheck;
    }

    /// <summary>
    /// Maps each stored Id to its read flag, ignoring case, so CheckFeed can carry flags across a
    /// rewrite. Two records whose ids differ only by case make Add throw.
    /// </summary>
    private Dictionary<string, bool> BuildRecordDictionary()
    {
      Dictionary<string, bool> result;

      bool read;

      result = new Dictionary<string, bool>(this._feedStore.RecordCount, StringComparer.OrdinalIgnoreCase);

      if (this._feedStore.HasRecords)
      {
        if (this._feedStore.SeekFirst())
        {
          do
          {
            string id;

            id = this._feedStore["Id"].ToString();
            read = Convert.ToBoolean(this._feedStore["Read"]);

            result.Add(id, read);
          } while (this._feedStore.SeekNext());
        }
      }

      return result;
    }

    /// <summary>
    /// Date is held as a long from DateTime.ToBinary, and PopulateMenu converts it back and marks
    /// it UTC.
    /// </summary>
    private StoreSchema CreateSchema()
    {
      StoreSchema result;
      StoreColumn titleColumn;
      StoreColumn idColumn;
      StoreColumn urlColumn;

      StoreColumn flagsColumn;
      StoreColumn dateColumn;

      titleColumn = new StoreColumn("Title", typeof(string));
      idColumn = new StoreColumn("Id", typeof(string));
      urlColumn = new StoreColumn("Url", typeof(string));

      flagsColumn = new StoreColumn("Read", typeof(bool));
      dateColumn = new StoreColumn("Date", typeof(long));

      result = new StoreSchema(new[] { titleColumn, idColumn, urlColumn, flagsColumn, dateColumn });

      return result;
    }

    private void PopulateMenu()
    {
      // clear up
      int i;

      // Walks backwards so RemoveAt never shifts an item not yet visited. Only tagged items go:
      // feed entries (tagged with their Id) and the trailing separator.
      i = this._feedToolStripItem.DropDownItems.Count;

      while (i > 0)
      {
        object tag;

        tag = this._feedToolStripItem.DropDownItems[i - 1].Tag;

        if (tag != null)
        {
          this._feedToolStripItem.DropDownItems.RemoveAt(i - 1);
        }

        i--;
      }

      // repopulate
      if (this._feedStore.HasRecords)
      {
        List<RssItem> items;
        Image icon;

        items = new List<RssItem>();
        icon = this._icon;

        if (this._feedStore.SeekFirst())
        {
          do
          {
            RssItem rssItem;

            rssItem = new RssItem
            {
              Title = this._feedStore["Title"].ToString(),
              Id = this._feedStore["Id"].ToString(),
              Date = DateTime.SpecifyKind(DateTime.FromBinary(Convert.ToInt64(this._feedStore["Date"])), DateTimeKind.Utc),
              Read = Convert.ToBoolean(this._feedStore["Read"])
            };

            items.Add(rssItem);

            // The top-level image becomes _readIcon if any record is unread, and stays _icon
            // otherwise.
            if (!rssItem.Read)
            {
              icon = this._readIcon;
            }
          } while (this._feedStore.SeekNext());
        }

        this._feedToolStripItem.Image = icon;
        this._feedToolStripItem.ToolTipText = "Blogroll\nWhat's new?";

        int index;

        index = 2;

        // Newest first, limited to MaxFeedItems. For example, 30 records with a limit of 20 fill
        // indexes 2 to 21, and the closing separator lands at 22.
        foreach (RssItem rssItem in items
                  .OrderByDescending(c => c.Date)
                  .Take(this.MaxFeedItems))
        {
          ToolStripMenuItem feedToolStripButton;

          feedToolStripButton = new ToolStripMenuItem
          {
            Text = rssItem.Title,
            Tag = rssItem.Id,
            ShortcutKeyDisplayString = rssItem.Date.ToLocalTime().ToLongDateString(),
            Image = rssItem.Read ? null : this._readIcon
          };

          feedToolStripButton.Click += this.ToolStripButton_Click;

          this._feedToolStripItem.DropDownItems.Insert(index, feedToolStripButton);

          index++;
        }

        // Tagged so that the next PopulateMenu call removes it along with the entries.
        this._feedToolStripItem.DropDownItems.Insert(index, new ToolStripSeparator
        {
          Tag = "tag"
        });
      }
    }

    /// <summary>
    /// If the application store cannot be opened, the error is reported and an XmlStore with the
    /// same file name and schema is used instead.
    /// </summary>
    private Store CreateStore(IApplication application)
    {
      Store result;
      string fileName;

      try
      {
        result = Store.GetApplicationStore("Data.db", this.CreateSchema);
      }
      catch (Exception ex)
      {
        application.ReportException(ex, false);
        fileName = Store.GetApplicationStoreFileName("Data.db");
        result = new XmlStore
        {
          FileName = fileName,
          Schema = this.CreateSchema()
        };
      }

      return result;
    }

    /// <summary>
    /// Runs on a timer thread when scheduled, or on the UI thread from the menu command; either way
    /// it first stops and clears any pending timer.
    /// </summary>
    private void CheckFeed(object state)
    {
      try
      {
        SyndicationFeed feed;

        Timer timer;

        timer = this._updateTimer;

        if (timer != null)
        {
          this._updateTimer.Change(-1, -1);
        }

        timer?.Dispose();
        this._updateTimer = null;

        feed = SyndicationFeed.Load(XmlReader.Create(this._updateCheckUri.OriginalString));

        string baseUri;

        // Host plus path with no scheme. It becomes the StoreKey and is stripped from item ids and
        // links to shorten them.
        baseUri = feed.BaseUri.Host + feed.BaseUri.AbsolutePath;

        Dictionary<string, bool> previousRecords;

        previousRecords = this.BuildRecordDictionary();

        // The store is cleared and refilled inside one batch, so previousRecords must be captured
        // beforehand. Ids absent from it get TryGetValue's default of false, i.e. unread.
        this._feedStore.StartBatch();
        this._feedStore.StoreKey = baseUri;
        this._feedStore.Clear();

        foreach (SyndicationItem item in feed.Items)
        {
          string id;

          id = this.RemoveBaseUri(baseUri, item.Id);

          bool readFlag;

          previousRecords.TryGetValue(id, out readFlag);

          this._feedStore.AddNew();
          this._feedStore.SetString("Id", id);
          this._feedStore.SetInt64("Date", item.PublishDate.UtcDateTime.ToBinary());
          this._feedStore.SetString("Title", item.Title.Text);
          // Each item must have at least one link, otherwise indexing throws and the catch below
          // handles it.
          this._feedStore.SetString("Url", this.RemoveBaseUri(baseUri, item.Links[0].Uri.ToString()));
          this._feedStore.SetBoolean("Read", readFlag);
        }

        this._feedStore.CommitBatch();

        // Updated only after a successful commit, so a failed check is retried on the next
        // startup.
        this.LastUpdateCheck = SystemTime.UtcNow;

        // Menu items belong to the UI thread, so the rebuild is invoked through the main form.
        this.Application.MainForm.Invoke(new Action(this.PopulateMenu));
      }
      catch (Exception ex)
      {
        IApplication application;

        Form mainForm;

        application = this.Application;
        mainForm = application?.MainForm;

        // Failures are shown only while the main form still exists; ReportException swaps in the
        // error icon and puts the base exception's message in the tooltip.
        if (mainForm != null && !mainForm.IsDisposed)
        {
          mainForm.Invoke(new Action<Exception>(this.ReportException), ex);
        }
      }
    }

    /// <summary>
    /// Sets Read on every record in one batch and then rebuilds the menu so the unread images
    /// disappear. Any failure is shown in a dialog.
    /// </summary>
    private void CheckFeedMenuItem_Click(object sender, EventArgs e)
    {
      try
      {
        this._feedStore.StartBatch();

        this._feedStore.SeekFirst();

        do
        {
          this._feedStore.SetBoolean("Read", true);
        } while (this._feedStore.SeekNext());

        this._feedStore.CommitBatch();

        this.PopulateMenu();
      }
      catch (Exception ex)
      {
        this.Application.ShowExceptionDialog(ex, TranslationProvider.Translate("Unable to mark the feed items as read."), TranslationProvider.Translate("Rss Feed"));
      }
    }

    private void CheckForUpdatesMenuItem_Click(object sender, EventArgs e)
    {
      this.CheckFeed(null);
    }

    private void GoToFeedMenuItem_Click(object sender, EventArgs e)
    {
      this.Application.LaunchUri(new Uri("http://www.vendor.example/extensions/rss-feed"));
    }

    private void ReportException(Exception ex)
    {
      ToolStripMenuItem toolbarItem;

      toolbarItem = this._feedToolStripItem;

      if (toolbarItem != null && ex != null)
      {
        this._feedToolStripItem.Image = this._errorIcon;
        this._feedToolStripItem.ToolTipText = ex.GetBaseException().Message;
      }
    }

    private string RemoveBaseUri(string baseUri, string input)
    {
      bool match;

      match = input.StartsWith("http://" + baseUri, StringComparison.OrdinalIgnoreCase);

      if (match)
      {
        input = input.Substring(baseUri.Length + 7);
      }
      else
      {
        match = input.StartsWith("https://" + baseUri, StringComparison.OrdinalIgnoreCase);

        if (match)
        {
          input = input.Substring(baseUri.Length + 8);
        }
      }

      return input;
    }

    private void ToolStripButton_Click(object sender, EventArgs e)
    {
      ToolStripMenuItem button;
      string id;

      button = (ToolStripMenuItem)sender;
      id = button.Tag.ToString();

      // The entry's Tag holds the stored Id; only a found record is marked read and opened.
      if (this._feedStore.Find("Id", id, true) != -1)
      {
        button.Image = null;

        // The trailing separator is tagged but has no image, so it never blocks resetting the
        // top-level icon.
        if (this._feedToolStripItem.DropDownItems
          .Cast<ToolStripItem>()
          .Where(c => c.Tag != null)
          .All(c => c.Image == null))
        {
          this._feedToolStripItem.Image = this._icon;
        }

        this._feedStore.SetBoolean("Read", true);

        string address;

        // The launched address appends the store key and the record's Id as the query text.
        address = "http://www.vendor.example/extensions/rss-feed?" + this._feedStore.StoreKey + this._feedStore["Id"];

        this.Application.LaunchUri(new Uri(address));
      }
    }

    #endregion Methods

    #region Nested Types

    /// <summary>
    /// Plain holder for one store record, used by PopulateMenu to sort by Date and build entries.
    /// </summary>
    public class RssItem
    {
      #region Properties

      public DateTime Date { get; set; }

      public string Id { get; set; }

      public bool Read { get; set; }

      public string Title { get; set; }

      #endregion Properties
    }

    #endregion Nested Types
  }
}
