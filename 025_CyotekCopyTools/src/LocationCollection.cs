namespace Cyotek.CopyTools
{
  using System.Collections.Generic;
  using Cyotek.Collections;

  /// <summary>
  /// Strongly typed collection of string values representing copy source locations.
  /// </summary>
  public sealed class LocationCollection : ObservableCollection<string>
  {
    #region Constructors

    public LocationCollection()
    {
    }

    /// <summary>
    /// Adds every location from the sequence in enumeration order, after the parameterless
    /// constructor has run.
    /// </summary>
    public LocationCollection(IEnumerable<string> locations)
      : this()
    {
      this.AddRange(locations);
    }

    #endregion
  }
}
