/*
 * Opens the destination locations of the selected profiles by passing EndPoints.Destination to
 * ViewFilesCommand.
 */
using Cyotek.CopyTools.ApplicationServices;

namespace Cyotek.CopyTools.Commands
{
  public class ViewDestinationFiles : ViewFilesCommand
  {
    #region Public Constructors

    public ViewDestinationFiles() : base(e.ay(38817), EndPoints.Destination)
    {
      this.Text = e.ay(36954);
      this.ToolTipText = e.ay(36979);
    }

    #endregion Public Constructors
  }
}
