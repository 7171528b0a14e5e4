using System.Windows.Forms;
using Cyotek.ApplicationServices;

namespace Cyotek.Spriter.Addin.OptiPNG
{
  /// <summary>
  /// Registers a secondary viewer backed by OptimizeViewInterface.
  /// </summary>
  [AutoLoad]
  public class OptimizeView : ViewerBase
  {
    #region Constructors

    public OptimizeView()
      : base("View.OptimizeOutput")
    {
      this.Text = "Optimize";
      // loaded on first use: GetImage needs the service container, which the viewer manager supplies later
      this.SmallImageName = "OptiPng.png";
      // Sort position among viewers; a lower value places it earlier.
      this.OrderIndex = 90;
      this.Type = ViewerType.Tool;
    }

    #endregion

    #region Methods

    protected override Control CreateControl()
    {
      return new OptimizeViewInterface();
    }

    #endregion
  }
}
