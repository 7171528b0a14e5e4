using System;
using System.Collections.Generic;
using Cyotek.Collections;
using Cyotek.Drawing.Imaging.ColorReduction;

namespace Cyotek.Drawing
{
  /// <summary>
  /// Defines a collection of animation frames
  /// </summary>
  /// <seealso cref="T:System.Collections.Generic.IList`1"/>
  public interface IAnimationFrameCollection : IList<IAnimationFrame>
  {
    #region Events

    /// <summary>
    /// Occurs when the collection changes
    /// </summary>
    event EventHandler<ObservableCollectionChangedEventArgs<IAnimationFrame>> CollectionChanged;

    /// <summary>
    /// Occurs when the a property of an item within the collection changes
    /// </summary>
    event EventHandler<PropertyChangedEventArgs<IAnimationFrame>> ItemPropertyChanged;

    #endregion
  }
}
