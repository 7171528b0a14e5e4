/*
 * Main window subclass that supplies the application's own menu, status bar and toolbar managers
 * through factory overrides. It makes sure the animation player toolbar exists once the base has
 * loaded its command bars. When the layout is set up, it sizes the right dock area, adds the
 * preview and frame properties windows, then activates the projects window.
 */
using System.ComponentModel;
using System.Drawing;
using Cyotek.ApplicationServices;
using Cyotek.ApplicationServices.Windows.Forms;
using Cyotek.Windows.Forms.Docking;

namespace Cyotek.GifAnimator.ApplicationServices
{
  public class AnimatorApplicationWindow : WindowsFormsApplicationWindow
  {
    private IContainer _components;

    public AnimatorApplicationWindow()
    {
      this.InitializeComponent();
    }

    protected override Cyotek.ApplicationServices.Windows.Forms.CommandBarManager GetMenuManager()
    {
      return new AnimatorMenuManager(this.Application);
    }

    protected override Cyotek.ApplicationServices.Windows.Forms.CommandBarManager GetStatusbarManager()
    {
      return new AnimatorStatusbarManager(this.Application);
    }

    protected override Cyotek.ApplicationServices.Windows.Forms.CommandBarManager GetToolbarManager()
    {
      return new AnimatorToolbarManager(this.Application);
    }

    protected override void LoadAllCommandbars()
    {
      base.LoadAllCommandbars();

      // The returned bar is discarded; the call only matters because it adds the player toolbar
      // when no bar of that name was loaded by the base call.
      AnimatorToolbarManager.GetAnimationPlayerToolbar(this.Application);
    }

    protected override void OnInitializeLayout()
    {
      base.OnInitializeLayout();

      this.DockPanel.DockRightPortion = 300;
      this.Application.Windows.Add(AnimatorWindowNames.AnimationPreviewWindow);
      this.Application.Windows.Add(AnimatorWindowNames.FramePropertiesWindow);
      ((IWindowComponent)this.Application.Windows[AnimatorWindowNames.ProjectsWindow]).Activate();
    }

    protected override void Dispose(bool disposing)
    {
      // Container components are released only on explicit disposal; the base call runs in both
      // cases.
      if (disposing && (_components != null))
      {
        _components.Dispose();
      }

      base.Dispose(disposing);
    }



    #region Windows Form Designer generated code

    private void InitializeComponent()
    {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AnimatorApplicationWindow));
      this.SuspendLayout();
      // 
      // AnimatorApplicationWindow
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.ClientSize = new System.Drawing.Size(784, 561);
      this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
      this.MinimumSize = new System.Drawing.Size(640, 480);
      this.Name = "AnimatorApplicationWindow";
      this.ResumeLayout(false);
      this.PerformLayout();

    }

    #endregion
  }
}
