// Stand-in for the analytics client library (Cyotek.Analytics.Client): the unit a counter counts in.

namespace Cyotek.Analytics.Client
{
  public enum Unit
  {
    None,

    Bytes,

    Requests,

    Results
  }
}
