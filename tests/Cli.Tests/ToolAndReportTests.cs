/*
 * Checks two things. OptimizationProfileRunner runs an external tool with the file tokens in its
 * arguments replaced and reports the tool's exit code and output. A ReportDefinition saved into a
 * folder also loads back, field by field, through ReportDefinitionCollection.Load, which skips a
 * .rpt file that is not a report.
 */
using System.IO;
using Cyotek.PostProcessingRunner;
using Cyotek.Web.Crawler;
using Xunit;

namespace Cli.Tests
{
  public class ToolAndReportTests
  {
    #region Methods

    [Fact]
    public void ToolRunsWithFileTokensExpanded()
    {
      RunResult result;

      // Worked case: for <temp>/sprite.png, $(FileFileNameWithoutExtension) becomes "sprite" and
      // $(FileFileExtension) becomes ".png"; pwd is expected to print the file's folder, and "exit
      // 3" sets ExitCode.
      result = OptimizationProfileRunner.Run(new OptimizationProfile
      {
        Tool = "/bin/sh",
        Arguments = "-c \"echo $(FileFileNameWithoutExtension) $(FileFileExtension) `pwd`; exit 3\""
      }, Path.Combine(Path.GetTempPath(), "sprite.png"));

      Assert.Equal(3, result.ExitCode);
      // GetTempPath ends with a slash, but pwd prints none, so the slash is trimmed before
      // comparing.
      Assert.Equal("sprite .png " + Path.GetTempPath().TrimEnd('/'), result.Output.Trim());
    }

    [Fact]
    public void ReportDefinitionSavesAndLoadsBack()
    {
      string folder;
      ReportDefinition report;
      ReportDefinitionCollection reports;

      folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
      Directory.CreateDirectory(folder);

      try
      {
        report = new ReportDefinition { Name = "Broken links", Type = ReportType.UriList, Description = "Links that failed", Query = "status >= 400", ShowInUi = false };
        report.Save(Path.Combine(folder, "broken.rpt"));
        // Assert.Single below expects Load to skip this file, since it is not a report.
        File.WriteAllText(Path.Combine(folder, "notes.rpt"), "not a report");

        reports = new ReportDefinitionCollection();
        reports.Load(folder);

        Assert.Single(reports);
        Assert.Equal(report.Id, reports[0].Id);
        Assert.Equal("Broken links", reports[0].Name);
        Assert.Equal(ReportType.UriList, reports[0].Type);
        Assert.Equal("Links that failed", reports[0].Description);
        Assert.Equal("status >= 400", reports[0].Query);
        Assert.False(reports[0].ShowInUi);
      }
      finally
      {
        // The recursive delete runs even when an assertion fails.
        Directory.Delete(folder, true);
      }
    }

    #endregion
  }
}
