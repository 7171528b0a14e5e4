/*
 * Runs the optimisation wizard over the current animation and, only when the user confirms with
 * OK, opens the wizard's optimized animation in a new document added to the application.
 */
using System.Windows.Forms;
using Cyotek.ApplicationServices;
using Cyotek.GifAnimator.Windows.Forms;

namespace Cyotek.GifAnimator.ApplicationServices.Commands
{
  public class AnimationOptimizeCommand : AnimatorCommand
  {
    #region  Constructors

    public AnimationOptimizeCommand(IApplication application) : base(application, "&Optimize...")
    {
      this.Accelerator = 'z';
    }

    #endregion

    #region  Methods

    public override void Execute(CommandSource source, params object[] arguments)
    {
      base.Execute(source, arguments);

      // The using block disposes the wizard however it closes.
      using (OptimizeAnimationWizard dialog = new OptimizeAnimationWizard(this.Animation))
      {
        if (dialog.ShowDialog() == DialogResult.OK)
        {
          AnimationDocument document = new GifAnimationDocument(this.Application, dialog.OptimizedAnimation);
          this.Application.Documents.Add(document);
        }
      }
    }
    #endregion
  }
}
