/*
 * Holds the settings for one external tool run: the program, an argument template, a working
 * directory and an expected exit code.
 */
using Cyotek.Text;

namespace Cyotek.PostProcessingRunner
{
  public class OptimizationProfile
  {
    #region Properties

    public string Tool { get; set; }

    public string Arguments { get; set; }

    public string WorkingDirectory { get; set; }

    public int ExpectedExitCode { get; set; }

    [JsonExclude]
    public string Name { get; set; }

    #endregion
  }
}
