namespace Cyotek.Slicr.ApplicationServices.Commands
{
  using System.Windows.Forms;
  using Cyotek.Windows.Forms;

  /// <summary>
  /// Provides a command used to combine segments
  /// </summary>
  public class CombineSegmentsCommand : SlicrCommand
  {
    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="CombineSegmentsCommand" /> class.
    /// </summary>
    public CombineSegmentsCommand()
      : base("segments.combine")
    {
      this.SmallImageName = "combine.png";
      this.Text = "&Combine";
    }

    #endregion

    #region Overridden members

    /// <summary>
    /// Called when the command has been executed
    /// </summary>
    /// <param name="commandSource">The source that caused the command to be executed</param>
    /// <param name="arguments">An optional array of arguments specific to the command.</param>
    public override void Execute(Cyotek.ApplicationServices.CommandSource commandSource, params object[] arguments)
    {
      int originalCount;
      int finalCount;

      base.Execute(commandSource, arguments);

      // Combining cannot be undone, so nothing changes unless the user answers Yes.
      if (MessageWindow.Show("Are you sure? This action cannot be undone.", "Are you sure you want to combine the selected segments into a single segment?", "Combine Segments", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
      {
        // Counts are taken before and after so the summary can report how many segments existed
        // before and after combining, for example 5 into 1.
        originalCount = this.Project.Segments.Count;

        this.Project.Segments.Combine();

        finalCount = this.Project.Segments.Count;

        MessageWindow.Show("What Just Happened?", string.Format("{0} segments were combined into {1}.", originalCount, finalCount), "Combine Segments", MessageBoxButtons.OK, MessageBoxIcon.Information);
      }
    }
    #endregion
  }
}
