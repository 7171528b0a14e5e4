using System.Drawing;

namespace Cyotek.ApplicationServices
{
  /// <summary>
  /// Contains parameters which may be used to control the initial properties of a new window.
  /// </summary>
  public class WindowCreateParams
  {
    #region Fields

    private DockAlignment _alignment;
    private bool _allowUserDocking;
    private DockArea _dockableAreas;
    private DockState _dockState;
    /// <summary>
    /// Pane shares the DockAlignment type with Alignment.
    /// </summary>
    private DockAlignment _pane;
    /// <summary>
    /// Defaults to 0.0 and no range is enforced; how the value is used is left to the consumer.
    /// </summary>
    private double _proportion;
    /// <summary>
    /// Defaults to Size.Empty (0 by 0) unless it is set.
    /// </summary>
    private Size _size;

    #endregion Fields

    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="WindowCreateParams"/> class.
    /// </summary>
    public WindowCreateParams()
    {
      // Without these defaults the enum would be zero and the bool false. Here a window can dock
      // anywhere and the user can dock it, unless the caller overrides this.
      this.DockableAreas = DockArea.All;
      this.AllowUserDocking = true;
    }

    #endregion Constructors

    #region Properties

    /// <summary>
    /// Gets or sets a value indicating where the new window should be positioned.
    /// </summary>
    /// <value>The dock alignment value.</value>
    public DockAlignment Alignment
    {
      get
      {
        return _alignment;
      }
      set
      {
        _alignment = value;
      }
    }

    /// <summary>
    /// Gets or sets a value that indicates whether the user should be allowed to dock the new window.
    /// </summary>
    /// <value><c>true</c> if allow user docking; otherwise, <c>false</c>.</value>
    public bool AllowUserDocking
    {
      get
      {
        return _allowUserDocking;
      }
      set
      {
        _allowUserDocking = value;
      }
    }

    /// <summary>
    /// Gets or sets a value representing the possible areas the window may be docked into.
    /// </summary>
    /// <value>The dockable areas.</value>
    public DockArea DockableAreas
    {
      get
      {
        return _dockableAreas;
      }
      set
      {
        _dockableAreas = value;
      }
    }

    /// <summary>
    /// Gets or sets the current dock state of the window.
    /// </summary>
    /// <value>The state of the dock.</value>
    public DockState DockState
    {
      get
      {
        return _dockState;
      }
      set
      {
        _dockState = value;
      }
    }

    /// <summary>
    /// Gets or sets the dock pane.
    /// </summary>
    /// <value>The pane to dock into.</value>
    public DockAlignment Pane
    {
      get
      {
        return _pane;
      }
      set
      {
        _pane = value;
      }
    }

    /// <summary>
    /// Gets or sets the proportion.
    /// </summary>
    /// <value>The proportion.</value>
    public double Proportion
    {
      get
      {
        return _proportion;
      }
      set
      {
        _proportion = value;
      }
    }

    /// <summary>
    /// Gets or sets the size of the window.
    /// </summary>
    /// <value>The size.</value>
    public Size Size
    {
      get
      {
        return _size;
      }
      set
      {
        _size = value;
      }
    }

    #endregion Properties
  }
}
