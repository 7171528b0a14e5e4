using Cyotek.CopyTools.ApplicationServices;

namespace Cyotek.CopyTools.Commands
{
  /// <summary>
  /// Opens the source locations of the selected profiles.
  /// </summary>
  public class ViewSourceFilesCommand : ViewFilesCommand
  {
    #region Public Constructors

    public ViewSourceFilesCommand() : base(e.ay(38896), EndPoints.Source)
    {
      this.Text = e.ay(38785);
      this.ToolTipText = e.ay(38803);
    }

    #endregion Public Constructors
  }
}
