/*
 * Turns a crawled project's link map into a tree diagram and exposes it as a menu and toolbar
 * command. BuildTree stores the project, makes a root node from the base URI, then Walk recurses
 * through the non-redirect links that LinkInfoWalker yields, and AddNode turns each link into a
 * named child node. AddNode and IsDefaultDocument read the stored project, so BuildTree must run
 * first, and CreateNode reuses one crawler for every node. The command checks that a project with
 * a valid URI exists before opening the dialog. The add-in registers the command and places it
 * right after the map-clean entry.
 */
using System;
using System.ComponentModel.Design;
using System.Linq;
using System.Windows.Forms;
using Cyotek.ApplicationServices;
using Cyotek.Collections;
using Cyotek.IO;
using Cyotek.Windows.Forms;
using Cyotek.Web.Crawler;

namespace Cyotek.Addin.VisualLinkMap
{
  internal sealed class LinkMapBuilder
  {
    #region Fields

    /// <summary>
    /// Reused by every CreateNode call; SetUri resets it before FileName is read.
    /// </summary>
    private readonly LinkCrawler _crawler;
    /// <summary>
    /// Set by BuildTree and read while the tree is built.
    /// </summary>
    private WebCrawlerProject _project;

    #endregion

    #region Constructors

    public LinkMapBuilder()
    {
      this._crawler = new LinkCrawler();
    }

    #endregion

    #region Methods

    #region Public Methods

    /// <summary>
    /// Builds the whole tree; the root's Value is the base URI's original string and it has no
    /// Name.
    /// </summary>
    public Cyotek.Windows.Forms.TreeDiagram.TreeDiagramNode BuildTree(WebCrawlerProject project)
    {
      Cyotek.Windows.Forms.TreeDiagram.TreeDiagramNode root;

      this._project = project;
      Uri uri      = project.GetBaseUri();
      root         = this.CreateNode(uri.OriginalString, null);

      LinkInfoWalker walker = new LinkInfoWalker(project.LinkMap);
      this.Walk(walker, uri, root);

      return root;
    }

    #endregion

    #region Private Methods

    /// <summary>
    /// Returns the new child, or null when the link would repeat its parent or a sibling with the
    /// same name already exists.
    /// </summary>
    private Cyotek.Windows.Forms.TreeDiagram.TreeDiagramNode AddNode(Cyotek.Windows.Forms.TreeDiagram.TreeDiagramNode parent, Uri uri, string link)
    {
      Cyotek.Windows.Forms.TreeDiagram.TreeDiagramNode result;
      string name;
      string defaultDocument;
      string value;

      if ((this._project.DefaultDocuments.Any()) && (UriHelpers.IsUsingDefaultDocument(uri, this._project.DefaultDocuments)))
      {
        name            = this.IsDefaultDocument(uri);
        defaultDocument = this._project.DefaultDocuments.First();
      }
      else
      {
        name            = this.IsDefaultDocument(uri);
        defaultDocument = string.Empty;
      }

      // When the URI resolves to a default document, the first configured default document is
      // appended to the link, so a folder link and its default page compare as the same Value.
      value = link + defaultDocument;

      // This stops a page from becoming its own child through its default-document form and stops
      // duplicate siblings.
      if (!string.Equals(value, parent.Value) && !parent.ChildNodes.TryGetValue(name, out result))
      {
        result = this.CreateNode(value, name);
        parent.ChildNodes.Add(result);
      }
      else
      {
        result = null;
      }

      return result;
    }

    /// <summary>
    /// The label is the crawler's FileName with everything up to its last separator removed; a
    /// blank FileName falls back to the full text.
    /// </summary>
    private Cyotek.Windows.Forms.TreeDiagram.TreeDiagramNode CreateNode(string text, string name)
    {
      int    separatorIndex;
      string displayText;

      this._crawler.SetUri(text);
      displayText = this._crawler.FileName;

      if (!String.IsNullOrWhiteSpace(displayText))
      {
        separatorIndex = displayText.LastIndexOfAny(Path.DirectorySeparators);

        if (separatorIndex == displayText.Length)
        {
          separatorIndex = displayText.LastIndexOfAny(Path.DirectorySeparators, displayText.Length - 1);
        }

        // With no separator, the FileName is shown as it is.
        if (separatorIndex != -1)
        {
          displayText = displayText.Substring(separatorIndex + 1);
        }
      }

      if (string.IsNullOrWhiteSpace(displayText))
      {
        displayText = text;
      }

      return new Cyotek.Windows.Forms.TreeDiagram.TreeDiagramNode
             {
               Name = name,
               Text = displayText,
               Value = text
             };
    }

    /// <summary>
    /// Builds the node's name, which is the default document's name or the last path segment, plus
    /// any query string. For example, path "/docs/page.html" with query "?x=1" gives
    /// "page.html?x=1".
    /// </summary>
    private string IsDefaultDocument(Uri uri)
    {
      string text;

      if (_project.DefaultDocuments.Count > 0 && UriHelpers.IsUsingDefaultDocument(uri, _project.DefaultDocuments))
      {
        text = _project.DefaultDocuments[0];
      }
      else
      {
        string path      = uri.AbsolutePath;
        int    separator = path.LastIndexOf('/');

        // For a path ending in '/', this gives an empty segment.
        text = separator != -1 ? path.Substring(separator + 1) : path;
      }

      if (!string.IsNullOrEmpty(uri.Query))
      {
        text += uri.Query;
      }

      return text;
    }

    /// <summary>
    /// Leaves redirects out of the map.
    /// </summary>
    private bool LinkFilter(LinkInfo linkInfo)
    {
      return !linkInfo.IsRedirect;
    }

    /// <summary>
    /// Each child is added under the given node, and only children that report children of their
    /// own are walked again.
    /// </summary>
    private void Walk(LinkInfoWalker walker, Uri uri, Cyotek.Windows.Forms.TreeDiagram.TreeDiagramNode node)
    {
      foreach (LinkInfoWalkerItem walkerItem  in walker.WalkChildren(uri, LinkInfoWalkerOption.UseRecursion, LinkFilter))
      {
        Uri childUri = new Uri(walkerItem.Uri);
        Cyotek.Windows.Forms.TreeDiagram.TreeDiagramNode child = this.AddNode(node, childUri, walkerItem.Uri);

        if (walkerItem.HasChildren)
        {
          this.Walk(walker, childUri, child);
        }
      }
    }

    #endregion

    #endregion
  }

  public sealed class VisualLinkMapCommand : CommandBase
  {
    #region Constructors

    public VisualLinkMapCommand() :
      base("VisualLinkMapUiCommand")
    {
      this.ShortcutKeys = Keys.Control | Keys.M;
      this.Text         = Properties.Resources.VisualLinkMapFormMenu;
      this.SmallImageName = "ShowLinkMap";
    }

    #endregion

    #region Methods

    #region ICommand Members

    /// <summary>
    /// Warns when no project is registered or its URI is not valid; any exception from the dialog
    /// is shown in an exception dialog rather than passed up.
    /// </summary>
    public override void Execute(CommandSource commandSource, params object[] arguments)
    {
      // The base behaviour runs before the project is looked up.
      base.Execute(commandSource, arguments);

      WebCrawlerProject project = ServiceManager.Current.GetService<WebCrawlerProject>();

      if (project != null)
      {
        if (UriHelpers.IsValidUri(project.Uri))
        {
          try
          {
            // The using block disposes of the dialog even when Run throws.
            using (VisualLinkMapDialog dialog = new VisualLinkMapDialog(project))
            {
              dialog.Run();
            }
          }
          catch (Exception ex)
          {
            base.Application.ShowExceptionDialog(ex, Properties.Resources.VisualLinkMapFormCaption, Properties.Resources.VisualLinkMapFormText);
          }
        }
        else
        {
          MessageWindow.Warn(Properties.Resources.VisualLinkMapThereIsNoUriPresent, AssemblyHelpers.GetProductName());
        }
      }
      else
      {
        MessageWindow.Warn(Properties.Resources.VisualLinkMapThereIsNoProject, AssemblyHelpers.GetProductName());
      }
    }
    #endregion

    #endregion
  }

  public class VisualLinkMapAddin : AddinBase
  {
    #region Properties

    public override string Author
    {
      get
      {
        return "TalroRel";
      }
    }

    public override string AuthorUri
    {
      get
      {
        return "http://www.cyotek.com/";
      }
    }

    public override string Description
    {
      get
      {
        return Properties.Resources.VisualLinkMapAddinDescription;
      }
    }

    public override string Title
    {
      get
      {
        return Properties.Resources.VisualLinkMapAddinTitle;
      }
    }

    #endregion

    #region Methods

    #region Public Methods

    /// <summary>
    /// The command is registered and placed in the UI only when the startup mode includes the
    /// Initialize flag.
    /// </summary>
    public override void Initialize(ServiceContainer serviceContainer, StartupMode startupMode)
    {
      base.Initialize(serviceContainer, startupMode);

      if ((startupMode & StartupMode.Initialize) != 0)
      {
        ICommandManager commandManager = ServiceManager.Current.CommandManager;

        commandManager.Add(new VisualLinkMapCommand());

        // menu
        IMenu mapMenu = base.Application.MainMenu.MenuItems["Map"];
        // Adding one to the map-clean index places the new item directly after it.
        int  visualMapInsertionPoint = mapMenu.GetIndexOf(global::Cyotek.WebCopy.CommandIds.MapClean) + 1;

        // The same registered command instance, looked up by its type, backs both the menu item
        // and the toolbar button.
        mapMenu.InsertMenuItem(visualMapInsertionPoint, commandManager[typeof(VisualLinkMapCommand)]);

        // toolbar
        IToolbar mapToolbar = base.Application.Toolbars["MapToolbar"];
        int visualMapToolInsertionPoint = mapToolbar.GetIndexOf(global::Cyotek.WebCopy.CommandIds.MapClean) + 1;

        mapToolbar.InsertButton(visualMapToolInsertionPoint, commandManager[typeof(VisualLinkMapCommand)]);
      }
    }

    #endregion

    #endregion
  }
}
