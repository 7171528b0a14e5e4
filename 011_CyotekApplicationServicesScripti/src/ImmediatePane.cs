/*
 * Registers the immediate window as a tool viewer with a translated caption, sort position and
 * icon name; its content is an ImmediatePaneControl that the viewer base asks for through
 * CreateControl.
 */
using Cyotek.ApplicationServices;
using Cyotek.ApplicationServices.Scripting;
using Cyotek.ApplicationServices.Windows.Forms;


#region Using Directives

using System;
using System.Windows.Forms;

#endregion Using Directives

namespace Cyotek.ApplicationServices.Scripting
{
  public class ImmediatePane : ViewerBase
  {
    #region Constructors

    public ImmediatePane() : base("ClarimImmediatePane")
    {
      this.Text = TranslationProvider.Translate("Immediate");
      this.Type = ViewerType.Tool;
      this.OrderIndex = 100;
      this.SmallImageName = "ImmediatePane";
    }

    #endregion Constructors

    #region Methods

    protected override Control CreateControl()
    {
      // Each call returns a new control instance.
      return new ImmediatePaneControl();
    }

    #endregion Methods
  }
}
