/*
 * Abstract base for commands that act on a crawler tree view. The general Execute entry point
 * works out which CrawlerTreeNode is meant and hands it to an abstract node overload that
 * subclasses implement. It also exposes the current project from the service container and loads
 * images from the assembly of CrawlerCommand.
 */
using System;
using System.Reflection;
using System.Windows.Forms;
using Cyotek.ApplicationServices;
using Cyotek.ApplicationServices.Commands;
using Cyotek.Web.Crawler.Resources;

namespace Cyotek.Web.Crawler.Ui.Commands
{
  public abstract class CrawlerTreeViewCommand : TreeViewCommand
  {
    #region Constructors

    protected CrawlerTreeViewCommand(string name, TreeView control, ContextBehaviours behaviour)
      : base(name, control, behaviour)
    { }

    #endregion Constructors

    #region Properties

    public WebCrawlerProject Settings
    {
      get { return (WebCrawlerProject)this.ServiceContainer.GetService(typeof(WebCrawlerProject)); }
    }

    #endregion Properties

    /// <summary>
    /// Receives null when the tree has no selected node, because casting a null SelectedNode gives
    /// null.
    /// </summary>
    public abstract void Execute(CrawlerTreeNode node);

    /// <summary>
    /// With no arguments, the bound tree's selection is used. A CrawlerTreeNode argument is used as
    /// it is, and a TreeView argument supplies its own selection. Anything else throws
    /// ArgumentException, and only arguments[0] is inspected. A selected node of another type makes
    /// the cast throw InvalidCastException.
    /// </summary>
    public sealed override void Execute(CommandSource commandSource, params object[] arguments)
    {
      CrawlerTreeNode node;

      // Runs before the node is resolved, so it still happens when the arguments are then
      // rejected.
      base.Execute(commandSource, arguments);

      if (arguments.Length == 0)
      {
        node = (CrawlerTreeNode)this.TreeView.SelectedNode;
      }
      else if (arguments[0] is CrawlerTreeNode)
      {
        node = (CrawlerTreeNode)arguments[0];
      }
      else if (arguments[0] is TreeView)
      {
        node = (CrawlerTreeNode)((TreeView)arguments[0]).SelectedNode;
      }
      else
      {
        throw new ArgumentException(global::EmbeddedStringTable.LookupString(20769), global::EmbeddedStringTable.LookupString(20787));
      }

      this.Execute(node);
    }

    protected override Assembly ImageResourceAssembly
    {
      get { return Assembly.GetAssembly(typeof(CrawlerCommand)); }
    }
  }
}
