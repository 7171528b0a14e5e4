using System;
using System.ComponentModel;

namespace Cyotek.ApplicationServices
{
  /// <summary>
  /// Defines the base class for commands which operate on text.
  /// </summary>
  public abstract class TextCommandBase :
    CommandBase,
    ITextCommand
  {
    #region Static Fields

    /// <summary>
    /// Key object for the shared Events handler list; static so every instance uses the same key.
    /// </summary>
    private static readonly object EventValueChanged = new object();

    #endregion

    #region Instance Fields

    private string _value;

    #endregion

    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="TextCommandBase"/> class.
    /// </summary>
    /// <param name="name">The name.</param>
    protected TextCommandBase(string name)
      : base(name)
    {
    }

    #endregion

    #region Events

    /// <summary>
    /// Occurs when the value changes.
    /// </summary>
    [Category("Property Changed")]
    public event EventHandler ValueChanged
    {
        add { Events.AddHandler(EventValueChanged, value); }
        remove {Events.RemoveHandler(EventValueChanged, value); }
    }

    #endregion

    #region Public Properties

    /// <summary>
    /// Specifies the value to use.
    /// </summary>
    /// <value>The value.</value>
    public string Value
    {
      get { return _value; }
      // Setting an equal string, ordinal comparison, raises no event, so handlers run only on an
      // actual change.
      set
      {
        bool changed;

        changed = _value != value;

        if (changed)
        {
          _value = value;

          this.OnValueChanged(EventArgs.Empty);
        }
      }
    }

    #endregion

    #region Protected Methods

    /// <summary>
    /// Raises the <see cref="ValueChanged" /> event.
    /// </summary>
    /// <param name="e">The <see cref="System.EventArgs" /> instance containing the event data.</param>
    protected virtual void OnValueChanged(EventArgs e)
    {
      EventHandler handler;

      // The handler is fetched once into a local so a handler removed during the call does not
      // cause a null invocation.
      handler = (EventHandler)Events[EventValueChanged];

      if (handler != null)
      {
        handler(this, e);
      }
    }

    #endregion
  }
}
