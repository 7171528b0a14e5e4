/*
 * Builds a tree-diagram site map from a crawler project's link map and colours its nodes by link
 * state. CreateDiagram sets up the diagram and its three named styles and makes a root node for
 * the project URI. CollectSiteMap then groups the links by host, keeping only HTTP(S) links whose
 * content type the Access flags admit. Each host with kept links gets a node under the root: the
 * base host first, then the other hosts in case-insensitive key order. PopulateDiagram later walks
 * an existing diagram and restyles every node whose tag is a link id against the project's current
 * link data.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using Cyotek.Windows.Forms.TreeDiagram;

namespace Cyotek.Web.Crawler.Ui
{
  internal static partial class SiteMapBuilder
  {
    #region Constants

    /// <summary>
    /// Depth at which a path chain stops: the node at this depth gets a marker child and the
    /// remaining paths of that host are dropped.
    /// </summary>
    private const int MAX_LEVELS = 200;

    #endregion

    #region Static Methods

    public static void PopulateDiagram(WebCrawlerProject project, TreeDiagram diagram)
    {
      // Restyles the nodes already in the diagram rather than rebuilding it, so new links in the
      // map do not appear until CreateDiagram runs again.
      Refresh(project, diagram.Root);
    }

    public static TreeDiagram CreateDiagram(WebCrawlerProject project, Access buildOptions)
    {
      TreeDiagram diagram;
      TreeDiagramNode root;

      diagram = new TreeDiagram();
      diagram.TreeLayout = TreeLayout.Downwards;
      diagram.AutoToolTipMode = AutoToolTipMode.Disabled;
      diagram.DefaultPadding = new Padding(3);
      diagram.DefaultOffset = new System.Drawing.Point(9, 9);
      diagram.MaximumNodeSize = new System.Drawing.Size(140, 0);

      SiteMapBuilder.SetupStyles(diagram);

      root = CreateRoot(project);
      // Nodes are collected before Root is assigned and Arrange is called, so the layout is
      // computed once over the full tree.
      SiteMapBuilder.CollectSiteMap(root, project, buildOptions);

      diagram.Root = root;
      diagram.Arrange();

      return diagram;
    }

    /// <summary>
    /// Hangs the host's path nodes under a new host node as a single chain, each node the child of
    /// the one before it, not as siblings. For example, paths "/b" and "/a" sort to host → "/a" →
    /// "/b".
    /// </summary>
    private static void AppendLink(TreeDiagramNode root, LinkInfoCollection links, string host, List<TreeDiagramNode> parents)
    {
      // An empty list adds nothing, so hosts whose links were all filtered out get no node under
      // the root.
      if (parents.Count > 0)
      {
        LinkInfo linkInfo;
        TreeDiagramNode node;
        TreeDiagramNode parent;
        int index;

        parents.Sort((a, b) => string.Compare(a.Text, b.Text, StringComparison.OrdinalIgnoreCase));

        // This may add a new link for the host to the project's link map; see CreateLink.
        linkInfo = CreateLink(links, host);

        node = new TreeDiagramNode
               {
                 Text = host
               };

        if (linkInfo != null)
        {
          node.Tag = linkInfo.Id;
        }

        node.State |= TreeDiagramNodeState.LoadChildren;

        parent = node;

        for (index = 0; index < parents.Count; index++)
        {
          TreeDiagramNode child;

          child = parents[index];

          parent.ChildNodes.Add(child);
          parent = child;

          // Once a chain node reaches MAX_LEVELS, a marker node goes under it and the loop stops,
          // leaving later paths out of the diagram.
          if (child.Depth == MAX_LEVELS)
          {
            parent.ChildNodes.Add(new TreeDiagramNode
                                  {
                                    Text = EmbeddedStringTable.LookupString(10874)
                                  });
            break;
          }
        }

        // The first path is always added before any break, so this holds whenever the list was
        // non-empty.
        if (node.HasChildren)
        {
          root.ChildNodes.Add(node);
        }
      }
    }

    private static void CollectSiteMap(TreeDiagramNode root, WebCrawlerProject project, Access buildOptions)
    {
      Uri uri;
      string host;

      uri = project.GetBaseUri();
      // A null or empty host leaves the root without children.
      host = uri != null ? uri.Host : null;

      if (!string.IsNullOrEmpty(host))
      {
        SortedDictionary<string, List<TreeDiagramNode>> bucket;
        LinkInfoCollection links;

        bucket = new SortedDictionary<string, List<TreeDiagramNode>>(StringComparer.OrdinalIgnoreCase);
        links = project.LinkMap;

        SiteMapBuilder.AppendForeignHosts(links, buildOptions, bucket);

        // The indexer needs a bucket for the base host. GetBucket runs before the IsAllowed
        // filter, so the bucket exists whenever any link in the map has that host, even if all its
        // links were filtered out.
        AppendLink(root, links, host, bucket[host]);

        foreach (KeyValuePair<string, List<TreeDiagramNode>> pair in bucket)
        {
          string key;

          key = pair.Key;

          // Keys that are empty, or equal to the base host under ordinal case-insensitive
          // comparison, are skipped; the base host was appended above.
          if (!string.IsNullOrEmpty(key))
          {
            if (!string.Equals(key, host, StringComparison.OrdinalIgnoreCase))
            {
              AppendLink(root, links, key, pair.Value);
            }
          }
        }
      }
    }

    /// <summary>
    /// Registers the style names that Refresh and CreateRoot assign: green for default, red for
    /// error, pale yellow for warning.
    /// </summary>
    private static void SetupStyles(TreeDiagram treeDiagram)
    {
      treeDiagram.Styles.Add(new ShapeStyle
                             {
                               Name = "default",
                               BackColor = Color.FromArgb(220, 255, 220)
                             });

      treeDiagram.Styles.Add(new ShapeStyle
                             {
                               Name = "error",
                               BackColor = Color.FromArgb(255, 220, 220)
                             });

      treeDiagram.Styles.Add(new ShapeStyle
                             {
                               Name = "warning",
                               BackColor = Color.FromArgb(255, 255, 230)
                             });
    }

    private static void AppendTreeNode(LinkInfo target, List<TreeDiagramNode> parents)
    {
      TreeDiagramNode linkTarget;

      linkTarget = new TreeDiagramNode
                   {
                       Text = target.Uri.AbsolutePath,
                       Tag = target.Id,
                       Locked = true
                   };

      parents.Add(linkTarget);
    }

    private static void AppendForeignHosts(LinkInfoCollection links, Access buildOptions, IDictionary<string, List<TreeDiagramNode>> bucket)
    {
      foreach (LinkInfo linkInfo in links)
      {
        List<TreeDiagramNode> parents;

        // The bucket is created before the filter, so every host in the map gets a key even when
        // none of its links pass.
        parents = SiteMapBuilder.GetBucket(linkInfo.Uri.Host, bucket);

        if (!SiteMapBuilder.IsAllowed(linkInfo, buildOptions))
        {
          continue;
        }

        AppendTreeNode(linkInfo, parents);
      }
    }

    private static TreeDiagramNode CreateRoot(WebCrawlerProject project)
    {
      TreeDiagramNode root;

      root = new TreeDiagramNode
      {
        Text = project.Uri,
        Offset = new System.Drawing.Point(16, 32),
        Tag = project.LinkMap[project.Uri].Id,
        StyleName = "default"
      };
      root.State |= TreeDiagramNodeState.LoadChildren;

      return root;
    }

    /// <summary>
    /// Looks up the host first as an http URI, then as https, and when neither is in the map, adds
    /// a new link for the last URI built. If the http URI is built but not found and the https one
    /// cannot be built, it returns null and adds nothing.
    /// </summary>
    private static LinkInfo CreateLink(LinkInfoCollection links, string url1)
    {
      Uri url2;
      LinkInfo linkInfo;

      url2 = UriHelpers.SafeCreateHttpUri(url1);
      linkInfo = null;

      if (url2 == null || !links.TryGetValue(url2, out linkInfo))
      {
        url2 = UriHelpers.SafeCreateHttpsUri(url1);

        if (url2 != null)
        {
          links.TryGetValue(url2, out linkInfo);
        }
      }

      if (linkInfo == null && url2 != null)
      {
        linkInfo = new LinkInfo(url2);

        links.Add(linkInfo);
      }

      return linkInfo;
    }

    private static string GetMessage(LinkInfo linkInfo)
    {
      StringBuilder builder;

      // The builder comes from StringBuilderCache and goes back to it via ToStringAndRelease, so
      // it must not be used after the return.
      builder = StringBuilderCache.Acquire(16);

      builder.Append("Url: ");
      builder.AppendLine(linkInfo.Uri.OriginalString);

      if (!string.IsNullOrEmpty(linkInfo.ContentType))
      {
        builder.Append("ContentType: ");
        builder.AppendLine(linkInfo.ContentType);
      }

      // The skip line takes the place of the document title; a title appears only for links that
      // were not skipped.
      if (SiteMapBuilder.IsSkipped(linkInfo.SkipReason))
      {
        builder.Append("Skipped: ");
        builder.Append(linkInfo.SkipReason.GetEnumDescription());
        builder.AppendLine(EmbeddedStringTable.LookupString(9781));
      }
      else if (!string.IsNullOrEmpty(linkInfo.DocumentTitle))
      {
        builder.Append("Document title: ");
        builder.AppendLine(linkInfo.DocumentTitle);
      }

      return StringBuilderCache.ToStringAndRelease(builder);
    }

    /// <summary>
    /// Returns true when the link is out of the crawl's scope: its host is not downloadable, it
    /// matches an exclude rule, or it exceeds an enabled depth or distance limit. For example, with
    /// ScanDepth enabled at 3, a link at Level 4 returns true.
    /// </summary>
    internal static bool ShouldScanLink(WebCrawlerProject project, LinkInfo linkInfo)
    {
      bool result;

      result = project.IsDownloadableHost(linkInfo.Uri);

      if (result)
      {
        result = !project.Rules.IsMatchFor(linkInfo.Uri, RuleOption.Exclude);

        if (result && project.ScanDepth.Enabled && linkInfo.Level > project.ScanDepth.Value)
        {
          result = false;
        }

        if (result && project.MaximumDistance.Enabled)
        {
          if (linkInfo.Distance > project.MaximumDistance.Value)
          {
            result = false;
          }
        }
      }

      // The result is negated, so true means the link is out of scope.
      return !result;
    }

    /// <summary>
    /// Scans the whole map for the first link whose outgoing links include this URI, and returns
    /// true only when that referrer is in scope. Only the first referrer found is checked.
    /// </summary>
    private static bool HasParents(WebCrawlerProject project, LinkInfo linkInfo)
    {
      bool hit;
      LinkInfo test;

      hit = false;
      test = linkInfo;

      foreach (LinkInfo link in project.LinkMap)
      {
        if (link.HasOutgoingLinks)
        {
          LinkInfo[] outgoingLinks;

          outgoingLinks = link.GetOutgoingLinks();

          if (System.Linq.Enumerable.Any(outgoingLinks, r => test.Uri.Equals(r.Uri)))
          {
            hit = !SiteMapBuilder.ShouldScanLink(project, link);

            break;
          }
        }
      }

      return hit;
    }

    /// <summary>
    /// Colours each node by the state of its link: failed links red, links not scanned yellow.
    /// </summary>
    private static void Refresh(WebCrawlerProject project, TreeDiagramNode node)
    {
      LinkInfo linkInfo;

      // Nodes without a link id tag, such as the depth-limit marker, keep their current style, but
      // their children are still visited.
      linkInfo = node.Tag is Sid id ? project.LinkMap[id] : null;

      if (linkInfo != null)
      {
        // An exception or an HTTP status of 400 or more takes priority over the scope checks, so a
        // failed link stays red even if it is out of scope.
        node.StyleName = linkInfo.Exception != null || (int)linkInfo.HttpStatus >= 400
          ? "error"
          : SiteMapBuilder.ShouldScanLink(project, linkInfo) || SiteMapBuilder.HasParents(project, linkInfo) ? "warning" : "default";
      }

      foreach (TreeDiagramNode child in node.ChildNodes)
      {
        SiteMapBuilder.Refresh(project, child);
      }
    }

    private static bool IsSkipped(SkipReason skipReason)
    {
      // Unknown and DoNotFollow are not treated as skips, so GetMessage prints no skip line for
      // them.
      return skipReason != SkipReason.Unknown && skipReason != SkipReason.DoNotFollow;
    }

    private static bool IsAllowed(LinkInfo linkInfo, Access buildOptions)
    {
      bool result;

      result = UriHelpers.IsHttpOrHttps(linkInfo.Uri);

      if (result)
      {
        // HTML links need the IncludeHtml flag and all other content types need
        // IncludeOtherMimeTypes; the flags are tested independently, so either or both may be set.
        result = MimeHelpers.IsHtml(linkInfo.ContentType) ? (buildOptions & Access.IncludeHtml) == Access.IncludeHtml : (buildOptions & Access.IncludeOtherMimeTypes) == Access.IncludeOtherMimeTypes;
      }

      return result;
    }

    #endregion

    private static List<TreeDiagramNode> GetBucket(string key, IDictionary<string, List<TreeDiagramNode>> bucket)
    {
      List<TreeDiagramNode> list;

      // Gets or creates the list for a key, so repeated calls for the same host share one list.
      if (!bucket.TryGetValue(key, out list))
      {
        list = new List<TreeDiagramNode>();

        bucket.Add(key, list);
      }

      return list;
    }
  }
}
