using Cyotek.Windows.Forms;

namespace Cyotek.GifAnimator.Extensions.EffectBuilder
{
  /// <summary>
  /// Base of the builder's windows.
  /// </summary>
  internal class BaseForm : CyotekForm
  {
  }
}
