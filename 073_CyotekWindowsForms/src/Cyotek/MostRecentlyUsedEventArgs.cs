/*
 * Event data for MostRecentlyUsed.Validate: carries the candidate entry, and the inherited Cancel
 * flag lets a handler reject it.
 */
namespace Cyotek
{
  using System.ComponentModel;

  public class MostRecentlyUsedEventArgs : CancelEventArgs
  {
    #region  Instance Fields 

    private string _entry;

    #endregion 

    #region  Constructors 

    public MostRecentlyUsedEventArgs(string entry)
      : this()
    {
      this.Entry = entry;
    }

    /// <summary>
    /// Lets subclasses construct first and set Entry through the protected setter.
    /// </summary>
    protected MostRecentlyUsedEventArgs()
    {
    }

    #endregion 
              
    #region  Properties

    public string Entry
    {
      get
      {
        return _entry;
      }
      protected set
      {
        _entry = value;
      }
    }

    #endregion 
  }
}
