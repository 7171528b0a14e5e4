using System.Linq;
using System.Windows.Forms;
using Cyotek.ApplicationServices;
using Cyotek.SitemapCreator.ApplicationServices;

namespace Cyotek.SitemapCreator.Client
{
  /// <summary>
  /// Crawls the project's site when needed and runs every enabled provider.
  /// </summary>
  [AutoLoad]
  public sealed class CreateSitemapsCommand : SitemapCreatorCommand
  {
    #region Constructors

    public CreateSitemapsCommand()
      : base("CreateSitemaps")
    {
      this.Text = "&Create Sitemaps";
      this.ToolTipText = "Crawl the website and create the sitemaps of the enabled providers";
      this.SmallImageName = "CreateSitemaps16.png";
    }

    #endregion

    #region Methods

    public override void Execute(CommandSource commandSource, params object[] arguments)
    {
      BuildResult[] results;

      base.Execute(commandSource, arguments);

      this.Application.StatusText = "Creating sitemaps...";
      Cursor.Current = Cursors.WaitCursor;

      try
      {
        this.Builder.DisableMissingProviders();
        results = this.Builder.CreateSitemaps().ToArray();
      }
      finally
      {
        // cleared when the sitemaps could not be made too (the error is shown by the command manager)
        this.Application.StatusText = string.Empty;
      }

      this.Application.IsDirty = true;

      this.Application.StatusText = string.Format("Created {0} of {1} sitemaps", results.Count(r => r.Success), results.Length);
    }

    #endregion
  }
}
