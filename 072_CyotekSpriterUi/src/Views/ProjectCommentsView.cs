/*
 * Keeps a multiline text box and the current project's Comments in step: a reload copies the
 * stored text in, and each edit writes it back.
 */
using System;

namespace Cyotek.Spriter.Ui.Views
{
  public partial class ProjectCommentsView : SpriterViewInterfaceBase
  {
    #region Constructors

    public ProjectCommentsView()
    {
      this.InitializeComponent();
    }

    #endregion

    #region Methods

    protected override void OnReloadRequested()
    {
      if (this.Project != null)
      {
        this._commentsTextBox.Text = this.Project.Comments;
      }
    }

    private void CommentsTextBox_TextChanged(object sender, EventArgs e)
    {
      // With no project loaded, typed text stays only in the box.
      if (this.Project != null)
      {
        this.Project.Comments = this._commentsTextBox.Text;
      }
    }

    #endregion
  }
}
