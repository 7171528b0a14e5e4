#region Using Directives

using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.ServiceModel.Syndication;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Serialization;
using Cyotek.ApplicationServices;
using Cyotek.Extensions.Rss.Commands;
using Timer = System.Threading.Timer;

#endregion

namespace Cyotek.Extensions.Rss
{
  public sealed partial class RssExtension : Extension
  {
    #region Fields

    /// <summary>
    /// The accepted categories
    /// </summary>
    private string[] _categories;

    /// <summary>
    /// All feed data, keyed by category.
    /// </summary>
    private IDictionary<string, List<RssFeedData>> _feedData;

    /// <summary>
    /// The latest news command bar item
    /// </summary>
    private ICommandBarItem _latestNewsCommandBarItem;

    /// <summary>
    /// The latest news URI
    /// </summary>
    private Uri _latestNewsUri;

    /// <summary>
    /// The files serializer
    /// </summary>
    private XmlSerializer _serializer;

    /// <summary>
    /// The extension settings
    /// </summary>
    private RssSettings _settings;

    /// <summary>
    /// The RSS command bar
    /// </summary>
    private ICommandBar _rssCommandBar;

    /// <summary>
    /// The news command bar item
    /// </summary>
    private ICommandBarItem _newsCommandBarItem;

    /// <summary>
    /// The timer controlling the update of the latest news
    /// </summary>
    private Timer _updateNewsTimer;

    #endregion

    #region Constructors

    public RssExtension(IApplication application)
      : base(application)
    {
    }

    #endregion

    #region Methods

    public override void Initialize(StartupMode startupMode)
    {
      this._settings = new RssSettings(this.Application.Settings.GetSubKey(RssExtension.ExtensionId));

      // Category keys are compared case-insensitively, so categories from files and from the feed
      // that differ only in case share one list.
      this._feedData = new Dictionary<string, List<RssFeedData>>(StringComparer.OrdinalIgnoreCase);
      this._latestNewsUri = new Uri(string.Format(StringResources.Rss_LatestNews_Uri, this.Application.ProductCode));

      this._rssCommandBar = this.Application.CommandBars.Add(StringResources.GeneralRssName, RssExtension.ExtensionId);

      IMenuItems menu = this.Application.MenuItems;
      ICommandBarItem help = menu[KnownMenuItems.Help];

      this.SetupFeedCategories();

      this._latestNewsCommandBarItem = this._rssCommandBar.Items.Add(CommandBarItemType.DropDownButton, RssExtension.ExtensionId, string.Empty, RssIcons.ReadLatestNewsIcon);

      // Inserting at 0 twice puts the news item first, followed by the separator.
      help.Items.InsertSeparator(0);
      this._newsCommandBarItem = help.Items.Insert(0, RssExtension.ExtensionId, StringResources.Rss_Title, RssIcons.ReadLatestNewsIcon);

      this.AddCommands(this._newsCommandBarItem.Items);
      this.AddCommands(this._latestNewsCommandBarItem.Items);

      this.UpdateLatestNewsCommand();
      this.ConfigureAutomaticUpdate();
    }

    internal void MarkSelectedFeedsRead()
    {
      List<string> uris;

      // Only accepted categories are marked read, but MarkItemAsRead clears matching Uris in all
      // categories, so shared items are cleared everywhere.
      uris = this._feedData.Where(this.CategoryFilter).SelectMany(pair => pair.Value).Where(item => item.Unread).Select(item => item.Uri).Distinct().ToList();

      foreach (string uri in uris)
      {
        this.MarkItemAsRead(uri);
      }

      this.UpdateToolBar();
    }

    internal void RequestRefresh()
    {
      this.ProcessFeed(null);
    }

    private void AddCommands(ICommandBarItems items)
    {
      items.Add<RssReadLatestNewsCommand>();
      items.AddSeparator();
      items.Add<RssAutomaticUpdateToggleCommand>();
      items.AddSeparator();
      items.Add<RssUpdateNowCommand>();
      items.Add<RssMarkAllAsReadCommand>();
    }

    private string GetFeedFileName(string category)
    {
      return Path.Combine(Path.Combine(this.Application.Configuration.CommonDataPath, "RssFeeds"), category + ".xml");
    }

    private List<RssFeedData> GetLatestNews()
    {
      // a feed item can belong to multiple categories, so we use distinct to ensure
      // we do not get duplicate items in the news feed
      return ((from pair in this._feedData
               from item in pair.Value
      select item).Distinct()).OrderByDescending(item => item.Date).Take(this._settings.MaxItems).ToList();
    }

    private void ConfigureAutomaticUpdate()
    {
      DateTime next;

      next = this._settings.LastUpdated.AddDays(1);

      // A check is scheduled only when automatic update is on and there has never been an update
      // or the last one is more than a day old. For example, LastUpdated 09:00 UTC means no timer
      // before 09:00 the next day. The first tick comes after 30 seconds.
      if (this._settings.AutomaticUpdate && (this._settings.LastUpdated == DateTime.MinValue || DateTime.UtcNow > next))
      {
        this._updateNewsTimer = new Timer(this.ProcessFeed, null, 30000, 30000);
      }
    }

    private void LoadFile(string category)
    {
      string file;

      file = this.GetFeedFileName(category);

      if (File.Exists(file))
      {
        List<RssFeedData> feeds;

        try
        {
          using (Stream stream = File.OpenRead(file))
          {
            this.SetupSerializer();

            feeds = (List<RssFeedData>)this._serializer.Deserialize(stream);
          }
        }
        catch (Exception ex)
        {
          feeds = new List<RssFeedData>();

          this.PostException(ex);
        }

        // A file that cannot be read still adds an empty list for its category, so the category
        // exists and the next save overwrites the bad file.
        this._feedData.Add(category, feeds);
      }
    }

    private static string ConvertCategoryToFileName(string category)
    {
      // The category is lower-cased and each colon becomes ", "; for example "A:B" becomes "a, b".
      return category.Replace(":", ", ").ToLowerInvariant();
    }

    private void MarkItemAsRead(string uri)
    {
      foreach (KeyValuePair<string, List<RssFeedData>> pair in this._feedData)
      {
        bool modified = false;

        foreach (RssFeedData data in pair.Value)
        {
          // Every copy of the item in every category is marked read, because one item can be
          // stored under several categories; only lists that changed are written back.
          if (uri.Equals(data.Uri, StringComparison.OrdinalIgnoreCase))
          {
            modified = true;
            data.Unread = false;

            this.RemoveCommand(this._latestNewsCommandBarItem, data.Uri);
            this.RemoveCommand(this._newsCommandBarItem, data.Uri);
          }
        }

        if (modified)
        {
          this.SaveFeed(pair.Key, pair.Value);
        }
      }
    }

    private void ProcessFeed(object state)
    {
      try
      {
        // The timer is stopped and discarded on the first run, so automatic checking fires at most
        // once per session; a manual refresh also cancels any pending timed check.
        if (this._updateNewsTimer != null)
        {
          this._updateNewsTimer.Change(Timeout.Infinite, Timeout.Infinite);
          this._updateNewsTimer.Dispose();
          this._updateNewsTimer = null;
        }

        SyndicationFeed f = SyndicationFeed.Load(XmlReader.Create(this._latestNewsUri.OriginalString));
        bool updated = false;

        if (f == null)
        {
          throw new InvalidOperationException(StringResources.Exceptions_InvalidLatestNewsFeed);
        }

        foreach (SyndicationItem item in f.Items)
        {
          // An item is stored once per category it lists, creating categories on first sight; an
          // item with no categories is never stored.
          foreach (SyndicationCategory category in item.Categories)
          {
            string key = category.Name;
            List<RssFeedData> categoryFeed;

            if (!this._feedData.TryGetValue(key, out categoryFeed))
            {
              categoryFeed = new List<RssFeedData>();
              this._feedData.Add(key, categoryFeed);
            }

            // Items are matched by Id within each category; an item already stored under that
            // category is skipped, so existing read/unread state survives a refresh.
            if (!categoryFeed.Exists(f1 => f1.Id.Equals(item.Id, StringComparison.OrdinalIgnoreCase)))
            {
              updated = true;
              categoryFeed.Add(new RssFeedData
              {
                Id = item.Id,
                Title = item.Title.Text,
                Uri = item.Links[0].Uri.OriginalString,
                Date = item.PublishDate.UtcDateTime,
                Unread = true
              });
            }
          }
        }

        // LastUpdated advances even when nothing new arrived, which postpones the next automatic
        // check by a day; it is not set when the load throws.
        this._settings.LastUpdated = DateTime.UtcNow;

        if (updated)
        {
          this.SaveFeeds();

          this.UpdateLatestNewsCommand();
        }
      }
      catch (Exception ex)
      {
        this.PostException(ex);
      }
    }

    private void ReadLatestNewsHandler(object sender, EventArgs e)
    {
      RssFeedData data;

      ICommandBarItem commandBarItem = (ICommandBarItem)sender;
      data = (RssFeedData)commandBarItem.Tag;

      this.MarkItemAsRead(data.Uri);
      this.UpdateToolBar();

      try
      {
        this.Application.LaunchUri(new Uri(data.Uri));
      }
      catch (Exception ex)
      {
        MessageBox.Show(string.Format("There was a problem opening the feed item:\r\n\r\n{0}\r\n\r\nError detail:\r\n\r\n{1}", data.Uri, ex.GetBaseException().Message), this.Application.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Error);
      }
    }

    /// <summary>
    /// Nothing is removed here; clearing the unread icon on a matching entry is enough.
    /// </summary>
    private void RemoveCommand(ICommandBarItem item, string uri)
    {
      foreach (ICommandBarItem subItem in item.Items)
      {
        RssFeedData login = subItem.Tag as RssFeedData;

        if (login != null && login.Uri.Equals(uri, StringComparison.OrdinalIgnoreCase))
        {
          subItem.SmallImage = null;
        }
      }
    }

    private void SaveFeed(string key, List<RssFeedData> value)
    {
      try
      {
        string file;
        string folder;

        file = this.GetFeedFileName(key);
        folder = Path.GetDirectoryName(file);

        // A category name comes from the feed and could hold path segments; this rejects any name
        // whose file would land outside the RssFeeds folder. The failure is logged and the other
        // categories are still saved.
        if (!string.Equals(Path.GetFullPath(folder).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar), Path.GetFullPath(Path.Combine(this.Application.Configuration.CommonDataPath, "RssFeeds")).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar), StringComparison.OrdinalIgnoreCase))
        {
          throw new InvalidOperationException(string.Format("The feed category '{0}' cannot be used as a file name.", key));
        }

        if (!Directory.Exists(folder))
        {
          Directory.CreateDirectory(folder);
        }

        this.SetupSerializer();

        using (Stream stream = File.Open(file, FileMode.Create, FileAccess.Write, FileShare.Read))
        {
          this._serializer.Serialize(stream, value);
        }
      }
      catch (Exception ex)
      {
        this.PostException(ex);
      }
    }

    private void SaveFeeds()
    {
      foreach (KeyValuePair<string, List<RssFeedData>> pair in this._feedData)
      {
        this.SaveFeed(pair.Key, pair.Value);
      }
    }

    private void SetupSerializer()
    {
      if (this._serializer == null)
      {
        this._serializer = new XmlSerializer(typeof(List<RssFeedData>));
      }
    }

    private void UpdateLatestNewsCommand()
    {
      Control window = (Control)this.Application.ApplicationWindow;

      // ProcessFeed runs on a timer thread, so menu changes are marshalled to the UI thread.
      if (window.InvokeRequired)
      {
        window.Invoke((MethodInvoker)this.UpdateLatestNewsCommand);
      }
      else
      {
        this.UpdateLatestNewsCommand(this._latestNewsCommandBarItem);
        this.UpdateLatestNewsCommand(this._newsCommandBarItem);
      }
    }

    private void UpdateLatestNewsCommand(ICommandBarItem item)
    {
      int index;

      index = item.Items.Count;

      // This walks backwards so RemoveAt does not shift items that have not yet been visited.
      // Anything with a Tag was added by this method (feed entries and the closing separator); the
      // fixed commands have no Tag and stay.
      while (index > 0)
      {
        ICommandBarItem subItem = item.Items[index - 1];

        object o = subItem.Tag;

        if (o != null)
        {
          subItem.Click -= this.ReadLatestNewsHandler;
          item.Items.RemoveAt(index - 1);
        }

        index--;
      }

      List<RssFeedData> feedData;

      feedData = this.GetLatestNews();

      if (feedData.Count > 0)
      {
        int insertTo;

        // insertTo starts just after the read-latest command and is pre-incremented, so the first
        // entry lands two places after it, after the separator that AddCommands placed there.
        insertTo = item.Items.IndexOf<RssReadLatestNewsCommand>() + 1;

        foreach (RssFeedData data in feedData)
        {
          ICommandBarItem newSubItem;

          newSubItem = item.Items.Insert(++insertTo);
          newSubItem.Tag = data;
          newSubItem.Text = data.Title;
          newSubItem.Click += this.ReadLatestNewsHandler;

          if (data.Unread)
          {
            newSubItem.SmallImage = RssIcons.FeedAltIcon;
          }
        }

        item.Items.InsertSeparator(++insertTo);
        // The separator is tagged only so that the next rebuild treats it as generated and removes
        // it.
        item.Items[insertTo].Tag = StringResources.ClearAllNotifications;

        item.SmallImage = feedData.Any(f => f.Unread) ? RssIcons.FeedAltIcon : RssIcons.ReadLatestNewsIcon;
      }
    }

    private void SetupFeedCategories()
    {
      this._categories = new[]
      {
        "Visual Studio .NET 2005:Orcas",
        ConvertCategoryToFileName(this.Application.ApplicationName)
      };

      foreach (string category in this._categories)
      {
        this.LoadFile(category);
      }
    }

    private void UpdateToolBar()
    {
      this.UpdateToolBar(this._latestNewsCommandBarItem);
      this.UpdateToolBar(this._newsCommandBarItem);
    }

    private void UpdateToolBar(ICommandBarItem item)
    {
      List<RssFeedData> feedData;

      feedData = this.GetLatestNews();
      item.SmallImage = feedData.Any(f => f.Unread) ? RssIcons.FeedAltIcon : RssIcons.ReadLatestNewsIcon;
      item.ToolTipText = string.Empty;
    }

    private void PostException(Exception exception)
    {
      Control window = (Control)this.Application.ApplicationWindow;

      // Exceptions can come from the timer thread; logging and the toolbar error state are applied
      // on the UI thread.
      if (window.InvokeRequired)
      {
        window.Invoke(new Action<Exception>(this.PostException), exception);
      }
      else
      {
        this.Application.Logs.TryWriteLine(StringResources.Rss_LogSource, DateTime.Now.ToString("u") + " - " + exception.GetBaseException().Message);

        // This can run before the toolbar item exists, for example when a feed file fails to load
        // during startup.
        if (this._latestNewsCommandBarItem != null)
        {
          this._latestNewsCommandBarItem.SmallImage = RssIcons.FeedIcon;
          this._latestNewsCommandBarItem.ToolTipText = exception.GetBaseException().Message;
        }
      }
    }

    private bool CategoryFilter(KeyValuePair<string, List<RssFeedData>> pair)
    {
      return this._categories.Contains(pair.Key);
    }

    #endregion
  }
}
