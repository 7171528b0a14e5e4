using Cyotek.ApplicationServices;
using Cyotek.ApplicationServices.Commands;

namespace Cyotek.WebCopy.ApplicationServices.Commands
{
  [AutoLoad]
  public class AutoScrollToggleCommand : BooleanAppSettingsCommand
  {
    /// <summary>
    /// The two resource strings passed to the base identify the command and the boolean setting it
    /// toggles.
    /// </summary>
    public AutoScrollToggleCommand()
      : base(ResourceStrings.GetResourceString(11565), ResourceStrings.GetResourceString(11572))
    {
      this.Text = ResourceStrings.GetResourceString(11716);
      this.SmallImageName = ResourceStrings.GetResourceString(11729);
    }
  }
}
