/*
 * Carries a preset to load-event handlers and, through CancelEventArgs, gives them a Cancel flag
 * they can set.
 */
using System.ComponentModel;

namespace Cyotek.ApplicationServices.ResourceManager
{
  public class LoadPresetEventArgs : CancelEventArgs
  {
    #region Fields

    private Preset _preset;

    #endregion

    #region Constructors

    public LoadPresetEventArgs(Preset preset)
        : this()
    {
      this._preset = preset;
    }

    /// <summary>
    /// Lets derived classes build the arguments first and assign Preset later through its protected
    /// setter.
    /// </summary>
    protected LoadPresetEventArgs()
        : base()
    {
    }

    #endregion

    #region Properties

    public Preset Preset
    {
      get { return this._preset; }
      protected set { this._preset = value; }
    }

    #endregion
  }
}
