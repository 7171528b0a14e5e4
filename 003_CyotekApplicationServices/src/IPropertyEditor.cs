/*
 * An editor for one property. It is attached to a host that exposes validation-error methods and
 * is told when a dependency changes. It reports its validity, flags and auto-size strategy.
 */
using System;

namespace Cyotek.ApplicationServices
{
  public interface IPropertyEditor
  {
    #region  Properties

    AutoSizeStrategy AutoSize { get; }

    PropertyEditorFlags Flags { get; }

    bool IsValid { get; }

    IProperty Property { get; set; }
    #endregion

    #region  Methods

    void Attach(IPropertyEditorHost host);

    void DependencyChanged();
    #endregion
  }
}
