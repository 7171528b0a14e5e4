/*
 * Takes a snapshot of each screen's rectangle and of the smallest rectangle that encloses them
 * all, in desktop coordinates. Rectangles come from screen bounds, or from working areas when
 * UseWorkingArea is set. Changing that flag recomputes the snapshot, and nothing else refreshes
 * it. ToLocalRectangle shifts rectangles so the union's top-left corner becomes (0, 0).
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Cyotek.Windows.Forms
{
  internal sealed class MonitorLayout
  {
    #region Fields

    private Rectangle _displayRange;

    private int _screenCount;

    private Rectangle[] _screens;

    private bool _useWorkingArea;

    #endregion Fields

    #region Constructors

    public MonitorLayout()
    {
      this.CalculateTotalRange();
    }

    #endregion Constructors

    #region Properties

    public Rectangle UnionBounds
    {
      get
      {
        return _displayRange;
      }
    }

    public int ScreenCount
    {
      get
      {
        return _screenCount;
      }
    }

    public int UnionHeight
    {
      get
      {
        return _displayRange.Height;
      }
    }

    public int UnionWidth
    {
      get
      {
        return _displayRange.Width;
      }
    }

    public bool UseWorkingArea
    {
      get
      {
        return _useWorkingArea;
      }
      set
      {
        if (_useWorkingArea != value)
        {
          _useWorkingArea = value;
          this.CalculateTotalRange();
        }
      }
    }

    #endregion Properties

    #region Methods

    /// <summary>
    /// index must lie between 0 and ScreenCount - 1.
    /// </summary>
    public Rectangle GetScreenArea(int index)
    {
      return _screens[index];
    }

    public Rectangle GetLocalScreenArea(int index)
    {
      return this.ToLocalRectangle(_screens[index]);
    }

    public Rectangle ToLocalRectangle(Rectangle rectangle)
    {
      // Example: with a union starting at (-1280, 0), a screen at (0, 0) maps to (1280, 0).
      return new Rectangle(rectangle.X - _displayRange.X, rectangle.Y - _displayRange.Y, rectangle.Width, rectangle.Height);
    }

    private void CalculateTotalRange()
    {
      Screen[] screens;
      int minLeft;
      int minTop;
      int maxWidth;
      int maxHeight;

      screens = Screen.AllScreens;
      _screenCount = screens.Length;
      _screens = new Rectangle[_screenCount];

      for (int index = 0; index < _screenCount; index++)
      {
        Screen screen;

        screen = screens[index];
        _screens[index] = _useWorkingArea ? screen.WorkingArea : screen.Bounds;
      }

      // Starting at zero keeps the origin inside the union. maxWidth and maxHeight hold the
      // largest right and bottom edges, not sizes.
      minLeft = 0;
      minTop = 0;
      maxWidth = 0;
      maxHeight = 0;

      for (int index = 0; index < _screenCount; index++)
      {
        Rectangle r;

        r = _screens[index];
        minLeft = Math.Min(minLeft, r.X);
        minTop = Math.Min(minTop, r.Y);
        maxWidth = Math.Max(maxWidth, r.Right);
        maxHeight = Math.Max(maxHeight, r.Bottom);
      }

      // Example: screens (0, 0, 1920, 1080) and (-1280, 0, 1280, 1024) give a union of (-1280, 0,
      // 3200, 1080).
      _displayRange = new Rectangle(minLeft, minTop, maxWidth - minLeft, maxHeight - minTop);
    }

    #endregion Methods
  }
}
