/*
 * Log listener that stores each written line in a circular buffer, then tells its output window
 * which log changed so the window can show that line. The buffer starts with room for 1000
 * entries; OutputHostForm sets Capacity from settings after constructing it.
 */
using System;
using Cyotek.Collections.Generic;

namespace Cyotek.ApplicationServices.Windows.Forms
{
  public sealed class OutputWindowLogListener : LogListener
  {
    #region Instance Fields

    private readonly CircularBuffer<String> _buffer;

    private readonly IOutputWindow _host;

    private readonly String _name;

    #endregion

    #region Constructors

    public OutputWindowLogListener(IOutputWindow host, String name)
    {
      _name = name;
      _host = host;
      _buffer = new CircularBuffer<String>(1000, true);
    }

    #endregion

    #region Overridden Methods

    public override void WriteLine(String message)
    {
      // Buffers first, then notifies, because the host reads the newest buffer entry in response.
      _buffer.Put(message);
      _host.NotifyLogUpdate(_name);
    }

    #endregion

    #region Properties

    public CircularBuffer<String> Buffer
    {
      get { return _buffer; }
    }

    public Int32 Capacity
    {
      get { return _buffer.Capacity; }
      set { _buffer.Capacity = value; }
    }

    public String Name
    {
      get { return _name; }
    }

    /// <summary>
    /// Declared thread-safe; the host form copes with off-thread writes by marshalling to the UI
    /// thread.
    /// </summary>
    protected override Boolean IsThreadSafe
    {
      get { return true; }
    }

    #endregion
  }
}
