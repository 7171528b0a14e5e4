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
      this.SmallImage = this.GetImage("OptiPng.png");
      // Sort position among viewers; a lower value places it earlier.
      this.OrderIndex = 90;
      this.Type = ViewerType.Secondary;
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
