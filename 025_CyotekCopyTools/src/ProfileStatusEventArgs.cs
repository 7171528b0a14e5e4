/*
 * Carries a profile's progress report to event handlers: how the update is meant, a percentage,
 * and the file operation involved. The public constructors chain down to the four-argument one and
 * fill in a percent of 0 and FileOperation.Empty where these are left out. Only Cancel can be set
 * from outside, so it is the one value a handler can change on the arguments it receives.
 */
namespace Cyotek.CopyTools
{
  public class ProfileStatusEventArgs : ProfileEventArgs
  {
    private bool _cancel;

    private FileOperation _operation;

    private int _percent;

    private StatusUpdateMode _updateMode;

    public ProfileStatusEventArgs(Profile profile, StatusUpdateMode updateMode) : this(profile, updateMode, 0)
    {
    }

    public ProfileStatusEventArgs(Profile profile, StatusUpdateMode updateMode, int percent) : this(profile, updateMode, percent, FileOperation.Empty)
    {
    }

    public ProfileStatusEventArgs(Profile profile, StatusUpdateMode updateMode, int percent, FileOperation operation) : base(profile)
    {
      this.UpdateMode = updateMode;
      // No range check is applied here, so any int is stored as given.
      this.Percent = percent;
      this.Operation = operation;
    }

    /// <summary>
    /// Leaves every field at its default for derived types, which can then fill them through the
    /// protected setters.
    /// </summary>
    protected ProfileStatusEventArgs()
    {
    }

    #region  Instanced Properties 

    public bool Cancel
    {
      get
      {
        return _cancel;
      }

      set
      {
        _cancel = value;
      }
    }

    public FileOperation Operation
    {
      get
      {
        return _operation;
      }

      protected set
      {
        _operation = value;
      }
    }

    public int Percent
    {
      get
      {
        return _percent;
      }

      protected set
      {
        _percent = value;
      }
    }

    public StatusUpdateMode UpdateMode
    {
      get
      {
        return _updateMode;
      }

      protected set
      {
        _updateMode = value;
      }
    }

    #endregion

  }
}
