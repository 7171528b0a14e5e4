using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace Cyotek.Windows.Forms
{
  /// <summary>
  /// A button that opens a help topic when clicked.
  /// </summary>
  public class HelpButton : Button
  {
    #region Properties

    [DefaultValue(null)]
    public string HelpTopic { get; set; }

    #endregion Properties

    #region Methods

    protected override void OnClick(EventArgs e)
    {
      base.OnClick(e);

      if (!string.IsNullOrEmpty(this.HelpTopic))
      {
        WindowsHelp.ShowTopic(this.FindForm(), this.HelpTopic);
      }
    }

    #endregion Methods
  }
}
