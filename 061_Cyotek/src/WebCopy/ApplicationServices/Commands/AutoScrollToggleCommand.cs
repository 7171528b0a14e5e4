using Cyotek.ApplicationServices;
using Cyotek.ApplicationServices.Commands;

namespace Cyotek.WebCopy.ApplicationServices.Commands
{
  [AutoLoad]
  public class AutoScrollToggleCommand : BooleanAppSettingsCommand
  {
    /// <summary>
    /// The resource string passed to the base identifies the command; the boolean setting it toggles is the
    /// application settings' AutoScroll.
    /// </summary>
    public AutoScrollToggleCommand()
      : base(ResourceStrings.GetResourceString(11565), "AutoScroll")
    {
      this.Text = ResourceStrings.GetResourceString(11716);
      this.SmallImageName = ResourceStrings.GetResourceString(11729);
    }
  }
}
