/*
 * Carries a Bookmark with an event. The protected constructor and setter let derived classes set
 * the bookmark after construction.
 */
using System;

namespace Cyotek.Net.Ftp.Profiles.Ui
{
  /// <summary>
  /// Contains Bookmark-specific arguments.
  /// </summary>
  public class BookmarkEventArgs : EventArgs
  {
    #region  Fields

    private Bookmark _bookmark;

    #endregion

    #region  Constructors

    public BookmarkEventArgs(Bookmark bookmark)
    {
      _bookmark = bookmark;
    }

    protected BookmarkEventArgs()
    {
    }

    #endregion

    #region  Properties

    public Bookmark Bookmark
    {
      get
      {
        return _bookmark;
      }
      protected set
      {
        _bookmark = value;
      }
    }

    #endregion
  }
}
