using System;
using System.Collections.Generic;

namespace Cyotek.ApplicationServices
{
  /// <summary>
  /// Named template arguments (key to value) merged into external tool command lines.
  /// </summary>
  internal sealed class ArgumentCollection : Dictionary<string, string>
  {
    #region Constructors

    public ArgumentCollection()
      : base(StringComparer.OrdinalIgnoreCase)
    {
    }

    #endregion
  }
}
