/*
 * Routes notifications from the shared form collection and clicks on the status strip. Every form
 * load is counted in the session under its form name, this form included. Load and close
 * notifications for other forms are raised again as this form's ApplicationFormLoaded and
 * ApplicationFormClosed events.
 */
using System.Windows.Forms;
using Cyotek.ApplicationServices.Windows.Forms.Properties;
using Cyotek.Windows.Forms;

namespace Cyotek.ApplicationServices.Windows.Forms
{
  public partial class ApplicationForm
  {
    #region Event Handler Methods

    private void Forms_FormClosed(object sender, Cyotek.Windows.Forms.FormEventArgs e)
    {
      if (sender != this)
      {
        this.OnApplicationFormClosed(new FormEventArgs(e.Form));
      }
    }

    private void Forms_FormLoaded(object sender, Cyotek.Windows.Forms.FormEventArgs e)
    {
      const string category = "Form Loaded";

      // The count is taken before the sender check, so loads of this form are counted too, even
      // though they raise no event.
      Session.IncrementCounter(category, e.Form.Name);

      if (sender != this)
      {
        this.OnApplicationFormLoaded(new FormEventArgs(e.Form));
      }
    }

    private void HandleStatusItemClicked(object sender, ToolStripItemClickedEventArgs e)
    {
      // Only link labels with a non-null Tag react, and the Tag's text is passed as the process to
      // start. Plain labels and other item kinds do nothing.
      if (e.ClickedItem is ToolStripLabel label && label.IsLink && label.Tag != null)
      {
        ProcessHelpers.StartProcess(label.Tag.ToString());
      }
    }

    #endregion Event Handler Methods
  }
}
