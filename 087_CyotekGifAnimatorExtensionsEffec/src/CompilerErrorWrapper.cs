using System.CodeDom.Compiler;

namespace Cyotek.GifAnimator.Extensions.EffectBuilder
{
  /// <summary>
  /// Formats a compiler error for display, with the line of the user's code it refers to.
  /// </summary>
  internal static class CompilerErrorWrapper
  {
    #region Methods

    public static string GetString(CompilerError error, int line)
    {
      return string.Format("Line {0}: {1} ({2})", line, error.ErrorText, error.ErrorNumber);
    }

    #endregion
  }
}
