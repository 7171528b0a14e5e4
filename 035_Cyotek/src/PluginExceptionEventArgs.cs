/*
 * Exception event data that also names the plugin Type and the instance of T involved, each
 * settable only in the constructor or by derived classes.
 */
using System;

namespace Cyotek
{
  public class PluginExceptionEventArgs<T> : ExceptionEventArgs
  {
    #region Fields

    private T _instance;
    private Type _type;

    #endregion

    #region Constructors

    public PluginExceptionEventArgs(Type type, T instance, Exception exception)
      : base(exception)
    {
      this.Instance = instance;
      this.Type = type;
    }

    #endregion

    #region Properties

    public T Instance
    {
      get { return this._instance; }
      protected set { this._instance = value; }
    }

    public Type Type
    {
      get { return this._type; }
      protected set { this._type = value; }
    }

    #endregion
  }
}
