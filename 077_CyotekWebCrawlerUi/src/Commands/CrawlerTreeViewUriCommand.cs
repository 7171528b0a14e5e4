using System;
using System.Windows.Forms;
using Cyotek.ApplicationServices;
using Cyotek.Windows.Forms;
using TreeView = System.Windows.Forms.TreeView;

namespace Cyotek.Web.Crawler.Ui.Commands
{
  /// <summary>
  /// Represents a command that requires a <see cref="CrawlerTreeNode"/> to be executed. Subclasses must implement
  /// the <see cref="Execute(Uri)"/> method to provide the required functionality.
  /// </summary>
  public abstract class CrawlerTreeViewUriCommand : CrawlerTreeViewCommand
  {
    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="CrawlerTreeViewUriCommand" /> class.
    /// </summary>
    /// <param name="name">The name.</param>
    /// <param name="control">The control.</param>
    /// <param name="behaviour">The behavior.</param>
    protected CrawlerTreeViewUriCommand(string name, TreeView control, ContextBehaviours behaviour)
      : base(name, control, behaviour)
    {
    }

    #endregion

    #region Overridden Methods

    /// <summary>
    /// Indicates that this method is sealed, use the <see cref="Execute(Uri)" /> method
    /// instead. Executes the action of this command.
    /// </summary>
    /// <param name="node"></param>
    public sealed override void Execute(CrawlerTreeNode node)
    {
      Uri uri;

      // A null uri means the node could not be mapped back to an address, typically because
      // content was not saved with its url.
      uri = node.GetUri();

      if (uri != null)
      {
        // Subclasses only ever receive a non-null uri; the warning below handles the null case
        // instead.
        this.Execute(uri);
      }
      else
      {
        MessageWindow.Warn("Unable to determine node uri. Ensure output options are enabled that allow urls to be saved as content. See this command's user manual topic for a full list of options.", AssemblyHelpers.GetProductName());
      }
    }

    #endregion

    #region  Methods

    /// <summary>
    /// Executes the action of this command.
    /// </summary>
    /// <param name="uri">The uri.</param>
    public abstract void Execute(Uri uri);

    #endregion
  }
}
