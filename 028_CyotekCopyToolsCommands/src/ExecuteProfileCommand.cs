/*
 * Base for commands that run a set of profiles: Execute calls BeforeExecute, then passes the array
 * from GetProfiles to ExecuteProfiles, then calls AfterExecute. By default each profile is queued
 * on the application's profile runner with QueueReason.CopyProfile. A failure on one profile is
 * reported without stopping the others.
 */
using System;
using System.Collections.Generic;
using Cyotek.ApplicationServices;
using Cyotek.CopyTools.ApplicationServices;
using Cyotek.ExceptionHandler;
using Cyotek.Windows.Forms;

namespace Cyotek.CopyTools.Commands
{
  public abstract class ExecuteProfileCommand : CopyToolsProfileCommand
  {
    #region Public Methods

    public abstract Profile[] GetProfiles();

    public override void Execute(CommandSource commandSource, params object[] arguments)
    {
      base.Execute(commandSource, arguments);

      this.BeforeExecute();
      ExecuteProfiles(this.GetProfiles());
      this.AfterExecute();
    }

    #endregion

    #region Protected Constructors

    protected ExecuteProfileCommand(string name) : base(name)
    {
    }

    #endregion

    #region Protected Members

    protected virtual void AfterExecute()
    {
    }

    protected virtual void BeforeExecute()
    {
    }

    protected virtual void ExecuteProfile(Profile profile)
    {
      // The default action only queues the profile; the copy itself is left to the runner.
      this.Application.ProfilerRunner.Enqueue(profile, QueueReason.CopyProfile);
    }

    protected virtual void ExecuteProfiles(IEnumerable<Profile> profiles)
    {
      foreach (Profile profile in profiles)
      {
        // Errors are caught per profile so one failing profile does not end the loop. A
        // CopyToolsException is shown directly, and any other exception goes to ExceptionManager
        // with the profile's name formatted into the message.
        try
        {
          this.ExecuteProfile(profile);
        }
        catch (CopyToolsException ex)
        {
          MessageWindow.Show(ex);
        }
        catch (Exception ex)
        {
          ExceptionManager.ProcessUserException(ex, e.ay(38309), string.Format(e.ay(38467), profile.Name));
        }
      }
    }

    #endregion
  }
}
