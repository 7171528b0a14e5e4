/*
 * Carries a snapshot of a download's progress to event handlers. Because it derives from
 * CancelEventArgs, a handler can set Cancel, which the raising code can read back afterward.
 * Values are only stored here, never computed or checked. The setters are limited to derived
 * classes and this assembly, so handlers outside can read the values but not change them.
 */
using System;
using System.ComponentModel;

namespace Cyotek.Net.Http
{
  public class DownloadProgressEventArgs : CancelEventArgs
  {
    #region Fields

    private long _bytesReceived;

    private TimeSpan _elapsedTime;

    private TimeSpan _estimatedTimeLeft;

    private int _progressPercentage;

    private double _speed;

    private long _totalBytesToReceive;

    private Uri _uri;

    #endregion

    #region Constructors

    /// <summary>
    /// Each argument is copied into its property unchanged; nothing checks that bytesReceived stays
    /// within totalBytesToReceive or that progressPercentage lies between 0 and 100.
    /// </summary>
    public DownloadProgressEventArgs(Uri uri, long totalBytesToReceive, long bytesReceived, int progressPercentage, TimeSpan elapsedTime, TimeSpan estimatedTimeLeft, double speed) : this()
    {
      this.Uri = uri;
      this.TotalBytesToReceive = totalBytesToReceive;
      this.BytesReceived = bytesReceived;
      this.ProgressPercentage = progressPercentage;
      this.ElapsedTime = elapsedTime;
      this.EstimatedTimeLeft = estimatedTimeLeft;
      this.Speed = speed;
    }

    /// <summary>
    /// Leaves every value at its default (a null Uri and zero counts, times and speed), so code in
    /// this assembly or a subclass can fill the properties one at a time through the restricted
    /// setters.
    /// </summary>
    protected internal DownloadProgressEventArgs()
    {
    }

    #endregion

    #region Properties

    public long BytesReceived
    {
      get
      {
        return this._bytesReceived;
      }
      protected internal set
      {
        this._bytesReceived = value;
      }
    }

    public TimeSpan ElapsedTime
    {
      get
      {
        return this._elapsedTime;
      }
      protected internal set
      {
        this._elapsedTime = value;
      }
    }

    public TimeSpan EstimatedTimeLeft
    {
      get
      {
        return this._estimatedTimeLeft;
      }
      protected internal set
      {
        this._estimatedTimeLeft = value;
      }
    }

    public int ProgressPercentage
    {
      get
      {
        return this._progressPercentage;
      }
      protected internal set
      {
        this._progressPercentage = value;
      }
    }

    public double Speed
    {
      get
      {
        return this._speed;
      }
      protected internal set
      {
        this._speed = value;
      }
    }

    public long TotalBytesToReceive
    {
      get
      {
        return this._totalBytesToReceive;
      }
      protected internal set
      {
        this._totalBytesToReceive = value;
      }
    }

    public Uri Uri
    {
      get
      {
        return this._uri;
      }
      protected internal set
      {
        this._uri = value;
      }
    }

    #endregion
  }
}
