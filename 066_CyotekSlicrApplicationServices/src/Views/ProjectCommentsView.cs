using System;
using System.Windows.Forms;

namespace Cyotek.Slicr.ApplicationServices.Views
{
  /// <summary>
  /// Edits the comments of the active project.
  /// </summary>
  public class ProjectCommentsView : SlicrViewInterfaceBase
  {
    #region Constants

    public const string ViewName = "comments";

    #endregion

    #region Fields

    private readonly TextBox _commentsTextBox;

    #endregion

    #region Constructors

    public ProjectCommentsView()
    {
      _commentsTextBox = new TextBox { Dock = DockStyle.Fill, Multiline = true, AcceptsReturn = true, ScrollBars = ScrollBars.Vertical };
      _commentsTextBox.TextChanged += this.CommentsTextBoxTextChangedHandler;

      this.Controls.Add(_commentsTextBox);
    }

    #endregion

    #region Methods

    protected override void OnReloadRequested()
    {
      if (this.Project != null)
      {
        _commentsTextBox.Text = this.Project.Comments;
      }
    }

    private void CommentsTextBoxTextChangedHandler(object sender, EventArgs e)
    {
      // showing the comments puts them into the box; only a change of them is written back
      if (this.Project != null && (this.Project.Comments ?? string.Empty) != _commentsTextBox.Text)
      {
        this.Project.Comments = _commentsTextBox.Text;
      }
    }

    #endregion
  }
}
