/*
 * Feedback command for the smile feedback type, with accelerator 's'; it starts disabled, and
 * nothing here enables it or defines what executing it does.
 */
using Cyotek.ApplicationServices.Windows.Forms.Properties;

namespace Cyotek.ApplicationServices.Windows.Forms.Commands
{
  public sealed class SendASmileCommand : SendFeedbackCommand
  {
    #region  Constructors

    public SendASmileCommand(IApplication application)
      : base(application, Resources.SendASmileCommand_Name, FeedbackType.Smile)
    {
      this.Accelerator = 's';
      this.SmallImageName = Resources.SendASmileCommand_SmallImageName;
      this.Enabled = false;
    }

    #endregion  Constructors
  }
}
