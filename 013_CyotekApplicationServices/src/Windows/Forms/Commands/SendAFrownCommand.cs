/*
 * Feedback command of type FeedbackType.Frown with accelerator f and a small image from the
 * resources.
 */
using Cyotek.ApplicationServices.Windows.Forms;

namespace Cyotek.ApplicationServices.Windows.Forms.Commands
{
  public sealed class SendAFrownCommand : SendFeedbackCommand
  {
    public SendAFrownCommand(IApplication application)
      : base(application, StringResourceLoader.LookupString(4746), FeedbackType.Frown)
    {
      this.Accelerator = 'f';
      this.SmallImageName = StringResourceLoader.LookupString(4782);
      // The command is constructed disabled.
      this.Enabled = false;
    }
  }
}
