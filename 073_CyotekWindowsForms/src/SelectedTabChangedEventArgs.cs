namespace Cyotek.Windows.Forms
{
  using System;

  /// <summary>
  /// Provides information about a change in <see cref="TabStrip.SelectedTab"/> property values.
  /// </summary>
  public class SelectedTabChangedEventArgs : EventArgs
  {
    #region Fields

    private TabStripButton _selectedTab;

    #endregion
    
    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="SelectedTabChangedEventArgs"/> class.
    /// </summary>
    /// <param name="selectedTab">The selected tab.</param>
    public SelectedTabChangedEventArgs(TabStripButton selectedTab)
      : this()
    {
      // Goes through the protected setter, which derived classes can also use.
      this.SelectedTab = selectedTab;
    }

    /// <summary>
    /// Initializes a new instance of the 
    /// <see cref="SelectedTabChangedEventArgs"/> class.
    /// </summary> 
    protected SelectedTabChangedEventArgs()
    {
    }

    #endregion
    
    #region Public Properties

    /// <summary>
    /// Gets the selected tab.
    /// </summary>
    public TabStripButton SelectedTab
    {
      get { return _selectedTab; }
      protected set { _selectedTab = value; }
    }

    #endregion
  }
}
