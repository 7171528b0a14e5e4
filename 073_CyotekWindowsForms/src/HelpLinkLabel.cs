using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace Cyotek.Windows.Forms
{
  /// <summary>
  /// A link that opens a help topic when clicked.
  /// </summary>
  public class HelpLinkLabel : LinkLabel
  {
    #region Properties

    [DefaultValue(null)]
    public string HelpTopic { get; set; }

    #endregion Properties

    #region Methods

    protected override void OnLinkClicked(LinkLabelLinkClickedEventArgs e)
    {
      base.OnLinkClicked(e);

      if (!string.IsNullOrEmpty(this.HelpTopic))
      {
        WindowsHelp.ShowTopic(this.FindForm(), this.HelpTopic);
      }
    }

    #endregion Methods
  }
}
