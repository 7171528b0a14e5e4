// Stand-in for the analytics client library (Cyotek.Analytics.Client): a name/value pair describing
// the machine, written into the journal's environment section.

namespace Cyotek.Analytics.Client
{
  public sealed class EnvironmentEntry
  {
    #region Constructors

    public EnvironmentEntry(string name, string value)
    {
      this.Name = name;
      this.Value = value;
    }

    #endregion

    #region Properties

    public string Name { get; }

    public string Value { get; }

    #endregion
  }
}
