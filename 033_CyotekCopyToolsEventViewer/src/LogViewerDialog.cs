/*
 * Shows logged entries in a floating dialog, one row per entry with its timestamp and message. On
 * load it subscribes to the system log so new events are appended live, and once shown it fills
 * the list from the entry list registered as a service by the addin.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Cyotek.ApplicationServices;

namespace Cyotek.CopyTools.EventViewer
{
  internal sealed partial class LogViewerDialog : Windows.Forms.FloatingDialog
  {
    #region Constructors

    public LogViewerDialog()
    {
      this.InitializeComponent();
    }

    #endregion

    #region Methods

    protected override void OnLoad(EventArgs e)
    {
      base.OnLoad(e);

      SystemLog.Log += this.SystemLog_Log;
    }

    protected override void OnShown(EventArgs e)
    {
      base.OnShown(e);

      this.PopulateList();
    }

    private void PopulateList()
    {
      List<LogEntry> items;
      ListView.ListViewItemCollection listItems;

      items = ServiceManager.Current.GetService<List<LogEntry>>();

      listView1.BeginUpdate();

      listItems = listView1.Items;

      // Clearing first makes the method rebuild the rows from scratch instead of appending to any
      // existing ones.
      listItems.Clear();

      // The service is only registered in standard GUI mode, so a null list leaves the view empty.
      if (items != null)
      {
        for (int i = 0; i < items.Count; i++)
        {
          ListViewItem listItem;

          listItem = this.CreateListViewItem(items[i]);

          listItems.Add(listItem);
        }
      }

      listView1.EndUpdate();
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing && this.components != null)
      {
        this.components.Dispose();
      }

      base.Dispose(disposing);
    }

    private ListViewItem CreateListViewItem(LogEntry item)
    {
      return new ListViewItem
      {
        Text = item.Timestamp.ToString(),
        SubItems = { item.Message }
      };
    }

    private void SystemLog_Log(object sender, SystemLogEventArgs e)
    {
      if (this.InvokeRequired)
      {
        // Log events may be raised on another thread; this re-runs the handler on the UI thread
        // and waits for it.
        this.Invoke((EventHandler<SystemLogEventArgs>)this.SystemLog_Log, new object[] { sender, e });
      }
      else
      {
        this.listView1.Items.Add(this.CreateListViewItem(new LogEntry(e)));

        // Scrolls so the newest entry, always the last row, is visible.
        this.listView1.EnsureVisible(this.listView1.Items.Count - 1);
      }
    }

    #endregion
  }
}
