/*
 * Adds a 'Tools.EffectBuilder' command that opens the effect builder dialog modally. When one is
 * available, it passes the dialog a bitmap of the active animation's selected frame as a preview,
 * and disposes that bitmap once the dialog closes.
 */
using Cyotek.ApplicationServices;
using Cyotek.GifAnimator.ApplicationServices;
using Cyotek.GifAnimator.ApplicationServices.Commands;

namespace Cyotek.GifAnimator.Extensions.EffectBuilder
{
    public class EffectBuilderCommand : AnimatorCommand
    {
        #region Constructors

        public EffectBuilderCommand(IApplication application)
          : base(application, "Tools.EffectBuilder")
        {
            this.Accelerator = 'e';
            this.SmallImageName = "Icon16.png";
        }

        #endregion

        #region Methods

        public override void Execute(CommandSource commandSource, params object[] arguments)
        {
            base.Execute(commandSource, arguments);

            using (EffectBuilderDialog dialog = new EffectBuilderDialog(this.Application))
            {
                IAnimationDocument document;
                System.Drawing.Bitmap image;

                document = this.Application.ActiveDocument as IAnimationDocument;
                // This is null when there is no active animation document, no selected frame, or
                // the frame fails IsValid, and the dialog then gets no preview.
                image = document?.SelectedFrame != null && document.SelectedFrame.IsValid() ? document.SelectedFrame.GetImage() : null;
                dialog.PreviewImage = image;
                dialog.ShowDialog();

                if (image == null)
                {
                    return;
                }

                // Disposed only after ShowDialog returns, because the dialog may show the bitmap
                // while it is open.
                image.Dispose();
            }
        }

        #endregion
    }
}
