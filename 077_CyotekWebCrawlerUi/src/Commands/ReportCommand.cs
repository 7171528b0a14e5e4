/*
 * Abstract base for report commands. It holds a required ReportDefinition and takes its tooltip
 * and display text from it. Each time it runs, it counts one use in the session under the Report
 * counter.
 */
using System;
using Cyotek.ApplicationServices;

namespace Cyotek.Web.Crawler.Ui.Commands
{
  public abstract class ReportCommand : CommandBase
  {
    #region Fields

    private readonly ReportDefinition _reportDefinition;

    #endregion Fields

    #region Constructors

    protected ReportCommand(string name, ReportDefinition reportDefinition)
      : base(name)
    {
      // A null definition is rejected here because the text, the tooltip and the usage counting
      // all read it.
      if (reportDefinition == null)
      {
        throw new ArgumentNullException(nameof(reportDefinition));
      }

      _reportDefinition = reportDefinition;

      this.ToolTipText = reportDefinition.Description;
      // For example, a definition named Broken Links shows its text as "Broken Links…".
      this.Text = reportDefinition.Name + "…";
    }

    #endregion Constructors

    #region Properties

    protected ReportDefinition ReportDefinition
    {
      get { return _reportDefinition; }
    }

    #endregion Properties

    #region Methods

    public override void Execute(CommandSource commandSource, params object[] arguments)
    {
      base.Execute(commandSource, arguments);

      // Built-in reports are counted under their Id formatted with the "D" specifier, while all
      // custom reports share the single key Custom.
      Session.IncrementCounter("Report", _reportDefinition.BuiltIn ? _reportDefinition.Id.ToString("D") : "Custom");
    }

    #endregion Methods
  }
}
