/*
 * Abstract base for feedback commands that only records which FeedbackType a subclass represents;
 * it overrides nothing, so the stored type has effect only through code that reads the protected
 * property.
 */
using Cyotek.ApplicationServices.Commands;

namespace Cyotek.ApplicationServices.Windows.Forms.Commands
{
  public abstract class SendFeedbackCommand : Command
  {
    #region Fields

    private FeedbackType _feedbackType;

    #endregion Fields

    #region Constructors

    protected SendFeedbackCommand(IApplication application, string name, FeedbackType feedbackType)
      : base(application, name)
    {
      this.FeedbackType = feedbackType;
    }

    #endregion Constructors

    #region Properties

    protected FeedbackType FeedbackType
    {
      get { return _feedbackType; }
      set { _feedbackType = value; }
    }

    #endregion Properties
  }
}
