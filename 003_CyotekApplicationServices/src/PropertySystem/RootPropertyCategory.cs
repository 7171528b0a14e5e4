/*
 * A sealed PropertyCategory whose constructor sets Id to Guid.Empty after the base constructor
 * runs.
 */
using System;
using System.Diagnostics.CodeAnalysis;

namespace Cyotek.ApplicationServices.PropertySystem
{
  public sealed class RootPropertyCategory : PropertyCategory
  {
    #region Constructors

    public RootPropertyCategory()
      : base()
    {
      Id = Guid.Empty;
    }

    #endregion Constructors
  }
}
