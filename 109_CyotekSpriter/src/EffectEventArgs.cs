/*
 * Event data that carries the effect an event concerns. The protected parameterless constructor
 * leaves Effect null for derived classes to set.
 */
using System;

namespace Cyotek.Spriter
{
  public class EffectEventArgs : EventArgs
  {
    private Effect _effect;

    public EffectEventArgs(Effect effect)
      : this()
    {
      this.Effect = effect;
    }

    protected EffectEventArgs()
    {
    }

    public Effect Effect
    {
      get { return this._effect; }
      set { this._effect = value; }
    }
  }
}
