using System;
using System.Drawing;
using Cyotek.ApplicationServices;
using Cyotek.Spriter.ApplicationServices;
using Cyotek.Windows.Forms;

namespace Cyotek.Spriter.Ui
{
  /// <summary>
  /// The image box the Spriter views use (the base of <see cref="SpriteImageBox"/>): it takes its grid,
  /// pixel grid, selection colour and interpolation from the application settings.
  /// </summary>
  public class ThemedImageBox : ImageBox
  {
    #region Properties

    public new virtual Image Image
    {
      get { return base.Image; }
      set { base.Image = value; }
    }

    #endregion

    #region Methods

    public virtual void SetTheme()
    {
      SpriterAppSettings settings;

      settings = (SpriterAppSettings)ServiceManager.Current.Settings;

      this.GridColor = settings.GridColor;
      this.InterpolationMode = settings.InterpolationMode;
      this.SelectionColor = settings.SelectionColor;
      this.ShowPixelGrid = settings.ShowPixelGrid;

      // a number parses too, so only the named sizes are taken
      if (Enum.TryParse(settings.GridSize, true, out ImageBoxGridScale gridScale) && Enum.IsDefined(typeof(ImageBoxGridScale), gridScale))
      {
        this.GridScale = gridScale;
      }
    }

    protected override void OnHandleCreated(EventArgs e)
    {
      base.OnHandleCreated(e);

      if (!this.DesignMode && ServiceManager.Current != null && ServiceManager.Current.Settings != null)
      {
        this.SetTheme();
      }
    }

    #endregion
  }
}
