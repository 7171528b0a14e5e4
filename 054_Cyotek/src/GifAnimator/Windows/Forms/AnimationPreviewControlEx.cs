/*
 * Extends an image preview control to hold two animation references, an original and a preview,
 * each with its own change event. Setting either property stores the new reference and, only when
 * it differs from the current one, calls the matching protected On method. That method invokes
 * subscribers through the control's inherited Events list, and derived classes can override it to
 * react to the change.
 */
using System;
using System.ComponentModel;
using Cyotek.Drawing;
using Cyotek.Windows.Forms;
using Cyotek.Windows.Forms.Editors.Imaging;

namespace Cyotek.GifAnimator.Windows.Forms
{
  public class AnimationPreviewControlEx : ImagePreviewControl
  {
    #region Event Handlers

    /// <summary>
    /// Static keys identify each event's delegate in the inherited Events list; the key is shared
    /// across instances while handlers are stored per instance.
    /// </summary>
    private static readonly object _originalAnimationChanged = new object();

    private static readonly object _previewAnimationChanged = new object();

    [Category("Property Changed")]
    public event EventHandler OriginalAnimationChanged
    {
      add { Events.AddHandler(_originalAnimationChanged, value); }
      remove { Events.RemoveHandler(_originalAnimationChanged, value); }
    }

    [Category("Property Changed")]
    public event EventHandler PreviewAnimationChanged
    {
      add { Events.AddHandler(_previewAnimationChanged, value); }
      remove { Events.RemoveHandler(_previewAnimationChanged, value); }
    }

    #endregion

    private IAnimation _originalAnimation;

    private IAnimation _previewAnimation;

    /// <summary>
    /// Hidden from the property grid and kept out of designer-generated code.
    /// </summary>
    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public IAnimation OriginalAnimation
    {
      get
      {
        return _originalAnimation;
      }
      set
      {
        // The interface type has no overloaded operator, so this compares references: assigning
        // the same instance again raises nothing, and null is accepted.
        if (_originalAnimation != value)
        {
          _originalAnimation = value;
          OnOriginalAnimationChanged(EventArgs.Empty);
        }
      }
    }

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public IAnimation PreviewAnimation
    {
      get
      {
        return _previewAnimation;
      }
      set
      {
        if (_previewAnimation != value)
        {
          _previewAnimation = value;
          OnPreviewAnimationChanged(EventArgs.Empty);
        }
      }
    }

    protected virtual void OnOriginalAnimationChanged(EventArgs e)
    {
      // Looking up a key nobody subscribed to yields null, hence the check below.
      EventHandler handler = (EventHandler)Events[_originalAnimationChanged];

      if (handler != null)
      {
        handler(this, e);
      }
    }

    protected virtual void OnPreviewAnimationChanged(EventArgs e)
    {
      EventHandler handler = (EventHandler)Events[_previewAnimationChanged];

      if (handler != null)
      {
        handler(this, e);
      }
    }
  }
}
