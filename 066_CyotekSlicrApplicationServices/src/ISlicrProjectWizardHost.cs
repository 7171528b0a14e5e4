/*
 * Gives a project wizard read-only access to its host's project.
 */
using System.Windows.Forms;
using Cyotek.Slicr.ApplicationServices;
using Cyotek.Slicr.Ui;

namespace Cyotek.Slicr.ApplicationServices
{
  public interface ISlicrProjectWizardHost
  {
    #region Interfaces

    SlicrProject Project { get; }

    #endregion
  }
}
