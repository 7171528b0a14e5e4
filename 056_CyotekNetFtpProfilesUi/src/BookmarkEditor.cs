/*
 * Edits the remote directory of one Bookmark through a text box on a tab page. Setting Bookmark
 * reloads the text box and raises BookmarkChanged. From then on each text change writes straight
 * into that bookmark, so there is no separate save step. _skipUpdates keeps the reload from
 * writing back into the bookmark.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Cyotek.Windows.Forms;

namespace Cyotek.Net.Ftp.Profiles.Ui
{
  [ToolboxItem(false)]
  public partial class BookmarkEditor : UserControl
  {
    #region  Constants

    /// <summary>
    /// Key for this control's Events handler list, so the event needs no delegate field of its own.
    /// </summary>
    private static readonly object _eventBookmarkChanged = new object();

    #endregion

    #region  Fields

    private Bookmark _bookmark;

    /// <summary>
    /// True only while LoadBookmark fills the text box, so TextChanged ignores that change made by
    /// code.
    /// </summary>
    private bool _skipUpdates;

    #endregion

    #region  Constructors

    public BookmarkEditor()
    {
      InitializeComponent();
    }

    #endregion

    #region  Events

    [Category("Property Changed")]
    public event EventHandler BookmarkChanged
    {
      add
      {
        this.Events.AddHandler(_eventBookmarkChanged, value);
      }
      remove
      {
        this.Events.RemoveHandler(_eventBookmarkChanged, value);
      }
    }

    #endregion

    #region  Properties

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public Bookmark Bookmark
    {
      get
      {
        return _bookmark;
      }
      set
      {
        // Setting the same bookmark again neither reloads the box nor raises the event.
        if (_bookmark != value)
        {
          _bookmark = value;
          this.OnBookmarkChanged(System.EventArgs.Empty);
        }
      }
    }

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public TabPage GeneralTabPage
    {
      get
      {
        return this.bookmarkTabPage;
      }
    }

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public Cyotek.Windows.Forms.TabControl TabControl
    {
      get
      {
        return this.tabControl;
      }
    }

    #endregion

    #region  Methods

    public bool ValidateFields()
    {
      bool result;

      result = false;

      // Only a null or empty value is rejected; a directory of spaces passes.
      if (String.IsNullOrEmpty(this.remoteDirectoryTextBox.Text))
      {
        MessageWindow.Show("Please enter the remote directory.", Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
      }
      else
      {
        result = true;
      }

      return result;
    }

    protected virtual void OnBookmarkChanged(EventArgs e)
    {
      // The box is reloaded before handlers run, so they see the control already showing the new
      // bookmark.
      this.LoadBookmark();

      ((EventHandler)(this.Events[_eventBookmarkChanged]))?.Invoke(this, e);
    }

    private void LoadBookmark()
    {
      Bookmark bookmark;

      // With no bookmark, a new Bookmark supplies the text, so the box shows that default rather
      // than the previous bookmark's directory.
      bookmark = _bookmark ?? new Bookmark();

      _skipUpdates = true;

      try
      {
        this.remoteDirectoryTextBox.Text = bookmark.RemoteDirectory;
      }
      finally
      {
        // Reset in finally so a throwing setter cannot leave later edits ignored.
        _skipUpdates = false;
      }
    }

    private void remoteDirectoryTextBox_TextChanged(Object sender, EventArgs e)
    {
      // With no bookmark set, typed text stays only in the box.
      if (!_skipUpdates && _bookmark != null)
      {
        _bookmark.RemoteDirectory = remoteDirectoryTextBox.Text;
      }
    }

    #endregion
  }
}
